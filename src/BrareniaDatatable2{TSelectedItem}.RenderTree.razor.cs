/*
 * Renders the table as custom elements: a root element with the configuration parameters as
 * attributes, then one header row with a cell per column label, then one row per data item with a
 * cell per column. Clicking a row stores that item as SelectedItem and raises SelectedItemChanged,
 * and the next render marks the matching row through its selected attribute.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;

namespace MireVel
{
    public partial class BrareniaDatatable2<TSelectedItem> : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "brarenia-datatable");
            // Clicks anywhere in the table only write a trace line with the event's Detail value.
            builder.AddAttribute(1, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, e =>
                System.Diagnostics.Trace.WriteLine("DataTableOnClick " + e.Detail.ToString())));
            builder.AddAttribute(2, "id", Id);
            builder.AddAttribute(3, "pageSize", PageSize);
            builder.AddAttribute(4, "pagination", Pagination);
            builder.AddAttribute(5, "pageSizeMenu", PageSizeMenu);
            builder.AddAttribute(6, "selectable", Selectable);
            builder.AddAttribute(7, "rowSelected", "OnRowSelected");
            builder.AddAttribute(8, "style", CssStyle);

            builder.OpenElement(9, "brarenia-datatable-header-row");
            foreach (var column in Columns)
            {
                builder.OpenElement(10, "brarenia-datatable-header-cell");
                builder.AddContent(11, column.label);
                builder.CloseElement();
            }
            builder.CloseElement();

            // A null Data renders just the header row.
            foreach (var item in Data ?? Array.Empty<object>())
            {
                builder.OpenElement(12, "brarenia-datatable-row");
                builder.AddAttribute(13, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, e =>
                {
                    SelectedItem = (TSelectedItem)item;
                    return SelectedItemChanged.InvokeAsync(SelectedItem);
                }));
                // Uses the type's default equality. Every item must be a TSelectedItem, or this
                // cast throws while rendering.
                builder.AddAttribute(14, "selected", EqualityComparer<TSelectedItem>.Default.Equals((TSelectedItem)item, SelectedItem));
                foreach (var column in Columns)
                {
                    builder.OpenElement(15, "brarenia-datatable-cell");
                    // Cell text comes from the item property whose name matches the column key.
                    builder.AddContent(16, SearchPropertyValue(column, item));
                    builder.CloseElement();
                }
                builder.CloseElement();
            }
            builder.CloseElement();
        }
    }
}
