/*
 * Passes the table's Id, row data, column definitions and page size choices to the script function
 * setBrareniaDatatable after every render, not only the first. Column describes one column by its
 * key, label and type, and is handed to script in that shape.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;

namespace MireVel
{
    public partial class BrareniaDatatable
    {
        [Parameter]
        public string Id { get; set; } = Guid.NewGuid().ToString();

        [Parameter]
        public int PageSize { get; set; } = 10;

        [Parameter]
        public int[] PageSizeList { get; set; } = new int[] { 10, 25, 50 };

        [Parameter]
        public bool Pagination { get; set; } = true;

        [Parameter]
        public bool PageSizeMenu { get; set; } = true;

        [Parameter]
        public bool Selectable { get; set; } = true;


        [Parameter]
        public object[] Data { get; set; }

        [Parameter]
        public Column[] Columns { get; set; }

        public class Column
        {
            public String key { get; set; }
            public String label { get; set; }

            public string Type { get; set; }
        }

         
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            try
            {
                // Of the paging parameters, only PageSizeList goes into this call. PageSize,
                // Pagination, PageSizeMenu and Selectable are not passed here.
                await JSRuntime.InvokeVoidAsync("setBrareniaDatatable", Id, Data, Columns, this.PageSizeList);

            }
            catch (Exception e)
            {
                // Any failure of the script call is reported only as this trace message, with its
                // cause, and never rethrown to the caller.
                System.Diagnostics.Trace.TraceError("Please call MireVel.Init.StartUp() on Startup like MainLayout.razor: " + e);
            }

        }

        [Inject]
        private IJSRuntime JSRuntime { get; set; }


    }
}
