/*
 * Renders a brarenia-header-new element and, after the first render, registers a .NET reference
 * with script so that script can call OnMenuClicked and OnProfileClicked. Those methods forward to
 * the MenuClicked and ProfileClicked callbacks. The logo and user photo are not element
 * attributes. They are sent by separate script calls after init, each together with CssStyle.
 * Dispose releases the reference.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;

namespace MireVel
{
    public class BrareniaHeader : ComponentBase, IDisposable
    {
        [Inject] private IJSRuntime JSRuntime { get; set; }

        [Parameter] public string Id { get; set; } = Guid.NewGuid().ToString();
        [Parameter] public string Header { get; set; } = "";
        [Parameter] public string UserInitials { get; set; } = "";
        [Parameter] public cImage? HeaderLogo { get; set; }
        [Parameter] public cImage? UserPhoto { get; set; }
        [Parameter] public string? CssStyle { get; set; }
        [Parameter] public EventCallback MenuClicked { get; set; }
        [Parameter] public EventCallback ProfileClicked { get; set; }

        /// <summary>
        /// Created on first render and handed to initBrareniaHeader; Dispose releases it.
        /// </summary>
        private DotNetObjectReference<BrareniaHeader> dotNetHelper;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "brarenia-header-new");
            builder.AddAttribute(1, "id", Id);
            builder.AddAttribute(2, "header", Header);
            builder.AddAttribute(3, "user-initials", UserInitials);
            builder.CloseElement();
        }

        [JSInvokable]
        public Task<Boolean> OnMenuClicked()
        {
            // The callback task is not awaited, so the true that is returned does not wait for the
            // handler to finish.
            MenuClicked.InvokeAsync();
            return Task.FromResult(true);
        }

        [JSInvokable]
        public Task<Boolean> OnProfileClicked()
        {
            ProfileClicked.InvokeAsync();
            return Task.FromResult(true);
        }


        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                dotNetHelper = DotNetObjectReference.Create(this);

                // Until the script loader reports it has run, waits one second so
                // initBrareniaHeader exists before it is called.
                if (!JsInteroptCreateJsScript.wasSet)
                    await Task.Delay(1000); // wait 1s for load all JS (this delay is only loaded 1 time, on startup)

                // Runs before the logo and photo calls, which address the same Id.
                await JSRuntime.InvokeVoidAsync("initBrareniaHeader", Id, dotNetHelper);

                // Each image call runs only when its parameter is set, and it receives CssStyle.
                if (HeaderLogo != null)
                    await JSRuntime.InvokeAsync<int>("setBrareniaHeaderLogo", Id, HeaderLogo, CssStyle);

                if (UserPhoto != null)
                    await JSRuntime.InvokeAsync<int>("setBrareniaHeaderUserPhoto", Id, UserPhoto, CssStyle);
            }
        }

        /// <summary>
        /// The null check covers disposal before the first render has created the reference.
        /// </summary>
        public void Dispose() { dotNetHelper?.Dispose(); }
    }
}
