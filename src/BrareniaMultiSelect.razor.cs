/*
 * A multi-select that renders brarenia-select with multiselect fixed to "true" and initializes it
 * through initBrareniaInput, the same script entry the text and number inputs use. Its options are
 * not markup. They are sent through setBrareniaSelect after init, and again whenever Items is
 * replaced. Script reports the selection through OnUpdateValue, which stores it in Value and
 * raises ValueChanged on every call.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;

namespace MireVel
{
    /// <summary>
    /// Renders brarenia-select with multiselect always "true"; options come from Items through
    /// script, not from markup.
    /// </summary>
    public class BrareniaMultiSelect : ComponentBase, IDisposable
    {
        [Inject] private IJSRuntime JSRuntime { get; set; }

        [Parameter] public string Id { get; set; } = Guid.NewGuid().ToString();
        [Parameter] public string Name { get; set; } = "";
        [Parameter] public object Value { get; set; }
        [Parameter] public string Placeholder { get; set; }
        [Parameter] public Boolean Disabled { get; set; } = false;
        [Parameter] public string Warning { get; set; }
        [Parameter] public string Error { get; set; }
        [Parameter] public BrareniaSelect.cItems[] Items { get; set; }
        [Parameter] public EventCallback<object> ValueChanged { get; set; }

        [JSInvokable]
        public Task<Boolean> OnUpdateValue(object updatedValue)
        {
            Value = updatedValue;
            ValueChanged.InvokeAsync(Value);
            return Task.FromResult(true);
        }

        private DotNetObjectReference<BrareniaMultiSelect> dotNetHelper;
        /// <summary>
        /// Holds the last array sent to script. The check uses reference equality, so changing
        /// entries inside the same array does not resend them, while assigning a new array does.
        /// </summary>
        private BrareniaSelect.cItems[] sentItems;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "brarenia-select");
            builder.AddAttribute(1, "id", Id);
            builder.AddAttribute(2, "name", Name);
            // Value is passed as an object attribute, not as formatted text.
            builder.AddAttribute(3, "value", Value);
            builder.AddAttribute(4, "disabled", Disabled);
            builder.AddAttribute(5, "placeholder", Placeholder);
            builder.AddAttribute(6, "multiselect", "true");
            builder.AddAttribute(7, "warning", Warning);
            builder.AddAttribute(8, "error", Error);
            builder.CloseElement();
        }
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                // Created on first render for script callbacks and released in Dispose.
                dotNetHelper = DotNetObjectReference.Create(this);

                // The wait happens only while the loader flag is unset, and only on the first
                // render.
                if (!JsInteroptCreateJsScript.wasSet)
                    await Task.Delay(1000); // wait 1s for load all JS (this delay is only loaded 1 time, on startup)

                await JSRuntime.InvokeVoidAsync("initBrareniaInput", Id, dotNetHelper);
            }

            // Options are sent after init, again whenever Items is set to another list; with null
            // Items the list stays empty.
            if (Items != null && Items != sentItems)
            {
                sentItems = Items;
                await JSRuntime.InvokeVoidAsync("setBrareniaSelect", Id, Items);
            }
        }
        public void Dispose() { dotNetHelper?.Dispose(); }
    }
}
