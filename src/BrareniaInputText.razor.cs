/*
 * A free-text input that renders brarenia-input, with the Type parameter written as its type
 * attribute. On the first render, it waits for the script loader if needed, registers a .NET
 * reference through initBrareniaInput and then sends any InputProps. Script reports each edit
 * through OnUpdateValue, which stores the text and raises ValueChanged. Dispose releases the
 * reference.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;

namespace MireVel
{
    /// <summary>
    /// Renders a brarenia-input for free text and reports each change from script through
    /// ValueChanged.
    /// </summary>
    public class BrareniaInputText : ComponentBase, IDisposable
    {
        [Inject] private IJSRuntime JSRuntime { get; set; }

        [Parameter] public string Id { get; set; } = Guid.NewGuid().ToString();
        [Parameter] public string Name { get; set; } = "";
        [Parameter] public string Value { get; set; } = "";
        private eTypeOfInput DisplayType {get; set;}
        [Parameter] public string Placeholder { get; set; } = "";
        /// <summary>
        /// Written unchanged into the type attribute. Any string the element accepts can be passed,
        /// and "text" is the default.
        /// </summary>
        [Parameter] public string Type { get; set; } = "text"; // by default "text"
        [Parameter] public eTextAlign TextAlign { get; set; } = eTextAlign.right; // by default eTextAlign.right;
        [Parameter] public EventCallback<String> ValueChanged { get; set; }
        [Parameter] public Boolean Disabled { get; set; } = false;
        [Parameter] public string Warning { get; set; }
        [Parameter] public string Error { get; set; }
        [Parameter] public cInputProps? InputProps { get; set; }

        [JSInvokable]
        public Task<Boolean> OnUpdateValue(string updatedValue)
        {
            // There is no equality check here, unlike the number and checkbox inputs, so every
            // call raises ValueChanged, even when the text is the same.
            Value = updatedValue;
            // Not awaited, so true is returned before the handler finishes.
            ValueChanged.InvokeAsync(Value);
            return Task.FromResult(true);
        }

        private DotNetObjectReference<BrareniaInputText> dotNetHelper;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "brarenia-input");
            builder.AddAttribute(1, "id", Id);
            builder.AddAttribute(2, "name", Name);
            // The rendered value is whatever Value holds, including text stored by OnUpdateValue
            // before the parent re-renders.
            builder.AddAttribute(3, "value", Value);
            builder.AddAttribute(4, "type", Type);
            builder.AddAttribute(5, "text-align", TextAlign.ToString());
            // A false Disabled leaves the disabled attribute off the element.
            builder.AddAttribute(6, "disabled", Disabled);
            builder.AddAttribute(7, "placeholder", Placeholder);
            builder.AddAttribute(8, "warning", Warning);
            builder.AddAttribute(9, "error", Error);
            builder.CloseElement();
        }
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                // Must exist before initBrareniaInput, which receives it.
                dotNetHelper = DotNetObjectReference.Create(this);

                // On first render before the script loader has run, waits one second so
                // initBrareniaInput is available.
                if (!JsInteroptCreateJsScript.wasSet)
                    await Task.Delay(1000); // wait 1s for load all JS (this delay is only loaded 1 time, on startup)

                await JSRuntime.InvokeVoidAsync("initBrareniaInput", Id, dotNetHelper);

                // Must follow initBrareniaInput, which binds the element with this Id first.
                if (InputProps != null)
                    await JSRuntime.InvokeVoidAsync("setBrareniaInput", Id, InputProps);
            }
        }

        /// <summary>
        /// Serialized to script as is; unset members go out as false or 0.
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

        /// <summary>
        /// The null check covers disposal before the first render.
        /// </summary>
        public void Dispose() { dotNetHelper?.Dispose(); }
    }
}
