/*
 * Renders a brarenia-checkbox whose state flags are attributes and whose ChildContent is placed
 * inside it. On the first render, a .NET reference is registered with script, and script later
 * calls OnUpdateValue with the new checked state. OnUpdateValue stores the state and raises
 * CheckedChanged only when that state differs from Checked. Optional InputProps are sent to script
 * after init, and Dispose releases the reference.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;

namespace MireVel
{
    /// <summary>
    /// Renders a brarenia-checkbox and passes the checked state back from script to the page
    /// through CheckedChanged.
    /// </summary>
    public class BrareniaInputCheckbox : ComponentBase, IDisposable
    {
        [Inject] private IJSRuntime JSRuntime { get; set; }

        [Parameter] public string Id { get; set; } = Guid.NewGuid().ToString();
        [Parameter] public string Name { get; set; } = "";
        [Parameter] public bool Checked { get; set; } = false;
        [Parameter] public eTextAlign LabelPosition { get; set; } = eTextAlign.right;
        [Parameter] public bool Disabled { get; set; } = false;
        [Parameter] public bool Warning { get; set; } = false;
        [Parameter] public bool Error { get; set; } = false;

        [Parameter] public RenderFragment ChildContent { get; set; }

        [Parameter] public cInputProps? InputProps { get; set; }

        [Parameter] public EventCallback<Boolean> CheckedChanged { get; set; }

        /// <summary>
        /// Created on first render for script callbacks and released in Dispose.
        /// </summary>
        private DotNetObjectReference<BrareniaInputCheckbox> dotNetHelper;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "brarenia-checkbox");
            builder.AddAttribute(1, "id", Id);
            builder.AddAttribute(2, "name", Name);
            // For elements, Blazor writes a true bool attribute without a value and omits a false
            // one, so checked, disabled, warning and error are present only when true.
            builder.AddAttribute(3, "checked", Checked);
            builder.AddAttribute(4, "label-position", LabelPosition);
            builder.AddAttribute(5, "disabled", Disabled);
            builder.AddAttribute(6, "warning", Warning);
            builder.AddAttribute(7, "error", Error);
            builder.AddContent(8, ChildContent);
            builder.CloseElement();
        }

        [JSInvokable]
        public Task<Boolean> OnUpdateValue(bool updatedValue)
        {
            // Compares the reported value with Checked. If Checked is true and script reports
            // true, nothing is raised. If script reports false, Checked becomes false and
            // CheckedChanged receives false.
            if (Checked != updatedValue)
            {
                // Updated here so that the next call from script compares against the new state
                // before the parent binds it back.
                Checked = updatedValue;
                // The callback is not awaited, so the method returns true at once.
                CheckedChanged.InvokeAsync(updatedValue);
            }
            return Task.FromResult(true);
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                dotNetHelper = DotNetObjectReference.Create(this);
                // Unlike the header and text input, this does not wait for the script loader, so
                // initBrareniaInputCheckbox must already be loaded.
                await JSRuntime.InvokeVoidAsync("initBrareniaInputCheckbox", Id, dotNetHelper);

                // Sent only after init. When InputProps is null, no call is made.
                if (InputProps != null)
                    await JSRuntime.InvokeVoidAsync("setBrareniaInput", Id, InputProps);
            }
        }

        /// <summary>
        /// Serialized to script as is, so any member left unset goes out as false or 0.
        /// </summary>
        public class cInputProps
        {
            public Boolean Autofocus { get; set; }
            public int Height { get; set; }
            public int Max { get; set; }
            public int Maxlength { get; set; }
            public int Min { get; set; }
            public int Minlength { get; set; }
            public Boolean Readonly { get; set; }
            public Boolean Required { get; set; }
            public int Step { get; set; }
            public int Width { get; set; }
        }

        public void Dispose() { dotNetHelper?.Dispose(); }
    }
}
