/*
 * A generic number input that writes its value out as invariant-culture text and gets text back
 * from script. On render, sValue formats Value into the value attribute. Script calls
 * OnUpdateValue with the edited text, and the sValue setter parses it with BindConverter. When
 * parsing succeeds, the CurrentValue setter assigns Value and raises ValueChanged only if the
 * parsed value differs. Text that fails to parse is dropped, so Value stays as it was. The type
 * attribute always comes from the private DisplayType, and InputProps are sent to script after
 * init.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace MireVel
{
    public partial class BrareniaInputNumber<TValue> : ComponentBase, IDisposable
    {
        [Inject] private IJSRuntime JSRuntime { get; set; }

        [Parameter] public string Id { get; set; } = Guid.NewGuid().ToString();
        [Parameter] public string Name { get; set; } = "";
        /// <summary>
        /// Private, so markup cannot set it; the type attribute is "number".
        /// </summary>
        private eTypeOfInput DisplayType { get; set; } = eTypeOfInput.number; // by default eTypeOfInput.number

        /// <summary>
        /// Connects TValue to the text exchanged with the element: the getter formats and the
        /// setter parses.
        /// </summary>
        private string sValue
        {
            get { return FormatValueAsString(Value); }
            set
            {
                // The error message is discarded. Text such as "abc" leaves Value unchanged and
                // raises no event.
                if (TryParseValueFromString(value, out var result, out var validationErrorMessage))
                {
                    CurrentValue = result;
                }
            }
        }

        [Parameter] public TValue Value { get; set; }

        protected TValue CurrentValue
        {
            get => Value;
            set
            {
                // Uses the default comparer for TValue. If Value is 5 and script sends "5",
                // nothing is raised.
                var hasChanged = !EqualityComparer<TValue>.Default.Equals(value, Value);
                if (hasChanged)
                {
                    Value = value;
                    // The returned task is discarded, so the setter does not wait for the parent
                    // handler.
                    _ = ValueChanged.InvokeAsync(Value);
                }
            }
        }

        [Parameter] public EventCallback<TValue> ValueChanged { get; set; }

        [JSInvokable]
        public Task<Boolean> OnUpdateValue(string updatedValue)
        {
            // Routes the text through the sValue setter, so parsing and change detection both
            // apply.
            sValue = updatedValue;
            return Task.FromResult(true);
        }

        [Parameter] public TValue Placeholder { get; set; }
        [Parameter] public eTextAlign TextAlign { get; set; } = eTextAlign.right; // by default eTextAlign.right;
        [Parameter] public Boolean Disabled { get; set; } = false;
        [Parameter] public string Warning { get; set; }
        [Parameter] public string Error { get; set; }
        [Parameter] public cInputProps? InputProps { get; set; }

        private DotNetObjectReference<BrareniaInputNumber<TValue>> dotNetHelper;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "brarenia-input");
            builder.AddAttribute(1, "id", Id);
            builder.AddAttribute(2, "name", Name);
            // Formatted again on every render. A null Value formats as an empty string.
            builder.AddAttribute(3, "value", sValue);
            builder.AddAttribute(4, "type", DisplayType.ToString());
            builder.AddAttribute(5, "text-align", TextAlign.ToString());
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
                // Created on first render so that script can call OnUpdateValue; released in
                // Dispose.
                dotNetHelper = DotNetObjectReference.Create(this);
                // No wait for the script loader is done here, unlike the text input, so
                // initBrareniaInput must already be defined.
                await JSRuntime.InvokeVoidAsync("initBrareniaInput", Id, dotNetHelper);

                if (InputProps != null)
                    await JSRuntime.InvokeVoidAsync("setBrareniaInput", Id, InputProps);
            }
        }

        protected bool TryParseValueFromString(string? value, [MaybeNullWhen(false)] out TValue result, [NotNullWhen(false)] out string? validationErrorMessage)
        {

            // With the invariant culture, "." is the decimal separator whatever the user's
            // culture, so "2.5" parses to 2.5 for a decimal TValue.
            if (BindConverter.TryConvertTo(value, CultureInfo.InvariantCulture, out result))
            {
                validationErrorMessage = null;
                return true;
            }
            else
            {
                validationErrorMessage = string.Format(CultureInfo.InvariantCulture, "Error while parsing value at BrareniaInputNumber Component");
                return false;
            }
        }

        /// <summary>
        /// Value as invariant-culture text, the counterpart of TryParseValueFromString.
        /// </summary>
        protected string? FormatValueAsString(TValue? value) => Convert.ToString(value, CultureInfo.InvariantCulture);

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
