/*
 * Writes the component as a single brarenia-datatable element whose attributes carry its paging
 * and selection parameters. A click on that element only writes a trace line with the mouse
 * event's Detail.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;

namespace MireVel
{
    public partial class BrareniaDatatable : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "brarenia-datatable");
            builder.AddAttribute(1, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, e =>
                System.Diagnostics.Trace.WriteLine("Hallo DataTableOnClick " + e.Detail.ToString())));
            builder.AddAttribute(2, "id", Id);
            builder.AddAttribute(3, "pageSize", PageSize);
            builder.AddAttribute(4, "pagination", Pagination);
            builder.AddAttribute(5, "pageSizeMenu", PageSizeMenu);
            builder.AddAttribute(6, "selectable", Selectable);
            // rowSelected is given the literal text "OnRowSelected", not a callback, so script
            // receives only that name.
            builder.AddAttribute(7, "rowSelected", "OnRowSelected");
            builder.CloseElement();
        }
    }
}
