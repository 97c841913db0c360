/*
 * Renders a brarenia-box custom element whose attributes mirror the component's parameters, with
 * the header color passed as a lowercase name instead of the enum. The HeaderColor setter keeps
 * the enum and its attribute string in step, so the string is recomputed only when that parameter
 * is assigned. After the first render the box registers with script through initBrareniaBox,
 * passing its Id and a .NET reference through which script calls OnHelpClicked. Dispose releases
 * that reference.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;

namespace MireVel;

public class BrareniaBox : ComponentBase, IDisposable
{
    #region Properties / Parameters

    [Parameter]
    public ePadding Padding { get; set; }
    public enum ePadding
    {
        Default,
        Extra
    }

    eHeaderColor _headerColor { get; set; }
    /// <summary>
    /// This is the value written to header-color. It starts as "default" so a box whose HeaderColor
    /// is never assigned still renders that value.
    /// </summary>
    string headerColor { get; set; } = "default";
    [Parameter]
    public eHeaderColor HeaderColor
    {
        get => _headerColor;
        set
        {
            // The enum is stored before mapping, so the getter returns exactly what was set, even
            // a value the switch does not list.
            _headerColor = value;
            switch (value)
            {
                // Unlisted values, including the default, map to "default", as does an unset
                // HeaderColor.
                default:
                    headerColor = "default";
                    break;
                case eHeaderColor.Aquamarine:
                    headerColor = "aquamarine";
                    break;
                case eHeaderColor.Grey:
                    headerColor = "grey";
                    break;
                case eHeaderColor.LightBlue:
                    headerColor = "light-blue";
                    break;
                case eHeaderColor.Pink:
                    headerColor = "pink";
                    break;
            }
        }
    }

    [Parameter]
    public string CssClass { get; set; } = "";

    //Parameters
    [Parameter]
    public string Id { get; set; } = Guid.NewGuid().ToString();

    [Parameter]
    public string Header { get; set; } = "";

    [Parameter]
    public bool Collapsable { get; set; } = false;

    [Parameter]
    public bool Help { get; set; } = false;

    [Parameter]
    public EventCallback HelpClicked { get; set; }

    [Parameter]
    public bool Open { get; set; } = true;

    #endregion

    [Parameter]
    public RenderFragment ChildContent { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "brarenia-box");
        builder.AddAttribute(1, "id", Id);
        builder.AddAttribute(2, "header", Header);
        // Collapsable, Open and Help are bools, so Blazor renders each as a present attribute when
        // true and omits it when false.
        builder.AddAttribute(3, "collapsable", Collapsable);
        builder.AddAttribute(4, "open", Open);
        builder.AddAttribute(5, "help", Help);
        builder.AddAttribute(6, "padding", Padding);
        builder.AddAttribute(7, "header-color", headerColor);
        builder.AddAttribute(8, "class", CssClass);
        builder.AddContent(9, ChildContent);
        builder.CloseElement();
    }

    /// <summary>
    /// Script calls this when the help control is clicked. It starts HelpClicked and reports true
    /// without waiting for the handler.
    /// </summary>
    [JSInvokable]
    public Task<bool> OnHelpClicked()
    {
        HelpClicked.InvokeAsync();
        return Task.FromResult(true);
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            dotNetHelper = DotNetObjectReference.Create(this);
            // Without loaded script, waits a second before calling initBrareniaBox.
            if (!JsInteroptCreateJsScript.wasSet)
                await Task.Delay(1000);
            await JSRuntime.InvokeVoidAsync("initBrareniaBox", Id, dotNetHelper);
        }
    }
    #region Internal

    private DotNetObjectReference<BrareniaBox> dotNetHelper;
    public void Dispose() => dotNetHelper?.Dispose();

    [Inject]
    IJSRuntime JSRuntime { get; set; }

    #endregion


}
