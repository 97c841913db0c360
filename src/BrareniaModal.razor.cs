/*
 * Renders brarenia-modal with open, fullscreen, animation and ribbon attributes around
 * ChildContent. On the first render, it awaits the shared script loader, waits another 1.5 seconds
 * if the loader's flag is still unset, and then calls initBrareniaModal with a .NET reference.
 * Script reports close clicks through OnCloseClicked, which raises ClosedClicked. Open itself is
 * not changed here, so the parent supplies the next Open value.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;

namespace MireVel
{
    /// <summary>
    /// Renders brarenia-modal; open state comes from the Open parameter and close clicks are
    /// reported through ClosedClicked.
    /// </summary>
    public class BrareniaModal : ComponentBase, IDisposable
    {

        [Inject] private IJSRuntime JSRuntime { get; set; }

        [Parameter] public string Id { get; set; } = Guid.NewGuid().ToString();
        [Parameter] public string Name { get; set; } = "";
        [Parameter] public Boolean Open { get; set; } = false;
        [Parameter] public Boolean Fullscreen { get; set; } = false;
        [Parameter] public string CssClass { get; set; } = "";
        [Parameter] public string? Ribbon { get; set; }
        [Parameter] public eAnimation Animation { get; set; } = eAnimation.slide; // eAnimation.slide | eAnimation.fade | eAnimation.scale 

        [Parameter] public RenderFragment ChildContent { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "brarenia-modal");
            builder.AddAttribute(1, "id", Id);
            builder.AddAttribute(2, "name", Name);
            builder.AddAttribute(3, "class", CssClass);
            // A false Open omits the open attribute, while a true one writes it without a value.
            builder.AddAttribute(4, "open", Open);
            builder.AddAttribute(5, "fullscreen", Fullscreen);
            builder.AddAttribute(6, "animation", Animation);
            builder.AddAttribute(7, "ribbon", Ribbon);
            builder.AddContent(8, ChildContent);
            builder.CloseElement();
        }

        private DotNetObjectReference<BrareniaModal> dotNetHelper;

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                // Awaited before init, so the loader has finished its own work before
                // initBrareniaModal is called.
                await JsInteroptCreateJsScript.LoadJS(JSRuntime);

                dotNetHelper = DotNetObjectReference.Create(this);

                // The fallback wait here is 1500 ms, longer than the 1000 ms used by the header
                // and inputs.
                if (!JsInteroptCreateJsScript.wasSet)
                    await Task.Delay(1500);

                await JSRuntime.InvokeVoidAsync("initBrareniaModal", Id, dotNetHelper);
            }
        }

        [JSInvokable]
        public Task<Boolean> OnCloseClicked()
        {
            // Not awaited, so true is returned to script straight away.
            ClosedClicked.InvokeAsync();
            return Task.FromResult(true);
        }

        [Parameter] public EventCallback ClosedClicked { get; set; }
        /// <summary>
        /// The null check covers disposal before the first render.
        /// </summary>
        public void Dispose() { dotNetHelper?.Dispose(); }
    }
}
