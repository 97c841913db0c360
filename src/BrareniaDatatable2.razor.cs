namespace MireVel;

using System;
using System.Threading.Tasks;
using System.Diagnostics;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using System.Linq;
using System.Reflection;

/// <summary>
/// Renders records as custom elements, one cell per column per record.
/// </summary>
public class BrareniaDatatable2 : ComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "brarenia-datatable");
        builder.AddAttribute(1, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, e =>
        {
            Trace.WriteLine("DataTableOnClick " + e.Detail.ToString());
        }
        ));
        builder.AddAttribute(2, "id", Id);
        builder.AddAttribute(3, "pageSize", PageSize);
        builder.AddAttribute(4, "pagination", Pagination);
        builder.AddAttribute(5, "pageSizeMenu", PageSizeMenu);
        builder.AddAttribute(6, "selectable", Selectable);
        builder.AddAttribute(7, "rowSelected", "OnRowSelected");

        builder.OpenElement(8, "brarenia-datatable-header-row");
        // Throws if Columns or Data is null, since both are iterated without a check; each header
        // cell keeps the order of Columns, which the data cells repeat.
        foreach (var col in Columns)
        {
            builder.OpenElement(9, "brarenia-datatable-header-cell");
            builder.AddContent(10, col.label);

            builder.CloseElement();
        }

        builder.CloseElement();


        foreach (var item in Data)
        {
            builder.OpenElement(11, "brarenia-datatable-row");
            builder.AddAttribute(12, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, e =>
            {
                // Captures this row's own item; the change is local to the component and is not
                // reported back through any callback, so a parent re-render can overwrite it.
                SelectedItem = item;
            }));

            // Reference equality unless the record type overrides ==; a row matches only when it
            // holds the same instance as SelectedItem, so an equal copy passed in stays
            // unselected.
            builder.AddAttribute(13, "selected", item == SelectedItem);
            foreach (var col in Columns)
            {
                builder.OpenElement(14, "brarenia-datatable-cell");
                builder.AddContent(15, SearchPropertyValue(col, item));

                builder.CloseElement();
            }
            builder.CloseElement();
        }

        builder.CloseElement();

    }

    [Parameter]
    public object SelectedItem    { get; set; }

    [Parameter]
    public object[] Data { get; set; }

    [Parameter]
    public BrareniaDatatable.Column[] Columns { get; set; }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // Runs only once, after the first render, so the script loads a single time per component
        // instance even though later renders also call this method.
        if (firstRender)
        {
            await JsInteroptCreateJsScript.LoadJS(JSRuntime);
        }
    }


    /// <summary>
    /// Gets the value of the item's property that matches the column key.
    /// </summary>
    /// <param name="col">The HTML table column. </param>
    /// <param name="item">The object. </param>
    /// <returns>The string value of the property. </returns>
    private string SearchPropertyValue(BrareniaDatatable.Column col, object item)
    {
        var type = item.GetType();
        // Matches the column key against public properties only, ignoring case; fields are never
        // read. A key that matches no property yields an empty cell rather than an error.
        var selectedProp = type.GetProperties().FirstOrDefault(prop => prop.Name.ToLower() == col.key.ToLower());
        if (selectedProp == null)
        {
            return "";
        }

        // A null property value renders as an empty string, the same as a missing property.
        var val = selectedProp.GetValue(item);
        if (val != null)
        {
            return val.ToString();
        }

        return "";
    }

    [Inject]
    private IJSRuntime JSRuntime { get; set; }

    [Parameter]
    public string Id { get; set; } = Guid.NewGuid().ToString();

    [Parameter]
    public int PageSize { get; set; } = 10;

    [Parameter]
    public int[] PageSizeList { get; set; } = new int[] { 10, 25, 50 };

    /// <summary>
    /// Gets or sets a flag to indicate whether pagination exists or not.
    /// </summary>
    [Parameter]
    public bool Pagination { get; set; } = true;

    /// <summary>
    /// Gets or sets a flag to indicate whether the page size menu is shown or not.
    /// </summary>
    [Parameter]
    public bool PageSizeMenu { get; set; } = true;

    /// <summary>
    /// Gets or sets a flag to indicate whether rows can be selected or not.
    /// </summary>
    [Parameter]
    public bool Selectable { get; set; } = true;
}
