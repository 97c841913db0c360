/*
 * Declares the table's parameters and their defaults. Once the component first renders, it loads
 * the table's script through JS interop, and SearchPropertyValue reads each cell's text from an
 * item by reflection.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;

namespace MireVel
{
    public partial class BrareniaDatatable2<TSelectedItem>
    {
        /// <summary>
        /// Each instance gets a fresh GUID unless the parent supplies an Id.
        /// </summary>
        [Parameter]
        public string Id { get; set; } = Guid.NewGuid().ToString();

        [Parameter]
        public int PageSize { get; set; } = 10;

        [Parameter]
        public int[] PageSizeList { get; set; } = new int[] { 10, 25, 50 };

        /// <summary>
        /// Paired with SelectedItemChanged, so a parent can bind SelectedItem two ways.
        /// </summary>
        [Parameter]
        public TSelectedItem SelectedItem { get; set; }

        [Parameter]
        public EventCallback<TSelectedItem> SelectedItemChanged { get; set; }


        [Parameter]
        public bool Pagination { get; set; } = true;

        [Parameter]
        public bool PageSizeMenu { get; set; } = true;

        [Parameter]
        public bool Selectable { get; set; } = true;

        [Parameter]
        public string? CssStyle { get; set; } = "";

        [Parameter]
        public object[]? Data { get; set; }

        [Parameter]
        public BrareniaDatatable.Column[] Columns { get; set; }

        //methods

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // Running only on the first render loads the script once per component instance.
            if (firstRender)
            {
                await JsInteroptCreateJsScript.LoadJS(JSRuntime);
            }
        }

        private string? SearchPropertyValue(BrareniaDatatable.Column col, object item)
        {
            var type = item.GetType();

            // Names match ignoring case, so key "name" finds property Name, and the first match
            // wins.
            var selectedProp = type.GetProperties().FirstOrDefault(prop => prop.Name.ToLower() == col.key.ToLower());

            // A missing property and a null value both give an empty cell.
            if (selectedProp == null)
                return "";

            var value = selectedProp.GetValue(item);
            if (value != null)
                return value.ToString();

            return "";

        }
        
        [Inject]
        private IJSRuntime JSRuntime { get; set; }


    }
}
