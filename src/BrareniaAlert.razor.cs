/*
 * Renders a brarenia-alert custom element from its parameters, with the child content inside.
 * After the first render it hands its Id and a .NET object reference to the script function
 * initBrareniaModal, so script can later call OnCloseClicked on this instance. The reference is
 * created on first render and released in Dispose. If the shared script flag is not yet set at
 * that point, the call waits one second first.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;

namespace MireVel;

public class BrareniaAlert : ComponentBase, IDisposable
{
    //Parameters
    [Parameter]
    public string CssClass { get; set; } = "";
    [Parameter]
    public string Id { get; set; } = Guid.NewGuid().ToString();
    [Parameter]
    public bool Visible { get; set; } = false;
    [Parameter]
    public eView View { get; set; } = eView.info;
    [Parameter]
    public RenderFragment ChildContent { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "brarenia-alert");
        builder.AddAttribute(1, "id", Id);
        // Visible is a bool, so Blazor writes the visible attribute only when it is true and
        // leaves it out when false.
        builder.AddAttribute(2, "visible", Visible);
        builder.AddAttribute(3, "view", View);
        builder.AddAttribute(4, "class", CssClass);
        builder.AddContent(5, ChildContent);
        builder.CloseElement();
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            dotNetHelper = DotNetObjectReference.Create(this);
            if (!JsInteroptCreateJsScript.wasSet)
                await Task.Delay(1000);
            await JSRuntime.InvokeVoidAsync("initBrareniaModal", Id, dotNetHelper);
        }
    }

    /// <summary>
    /// Script calls this when the alert's close control is used. It starts ClosedClicked and
    /// answers true at once, without waiting for the handler to finish.
    /// </summary>
    [JSInvokable]
    public Task<bool> OnCloseClicked()
    {
        ClosedClicked.InvokeAsync();
        return Task.FromResult(true);
    }
    [Parameter]
    public EventCallback ClosedClicked { get; set; }

    #region Internal

    private DotNetObjectReference<BrareniaAlert> dotNetHelper;
    public void Dispose() => dotNetHelper?.Dispose();

    [Inject]
    IJSRuntime JSRuntime { get; set; }

    #endregion

}
