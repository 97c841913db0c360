/*
 * Renders a line break followed by a brarenia-footer-new element with the text label and Id, and
 * forwards clicks to Clicked. When LogoImg is set, the first render also hands the Id, the logo
 * object and CssStyle to the script function setBrareniaFooter.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;

namespace MireVel;

public class BrareniaFooter : ComponentBase
{
    //Parameters
    [Parameter]
    public string Id { get; set; } = Guid.NewGuid().ToString();

    [Parameter]
    public EventCallback Clicked { get; set; }

    [Parameter]
    public string TextLabel { get; set; } = "";

    [Parameter]
    public string CssStyle { get; set; }
    [Parameter]
    public cImage LogoImg { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.AddMarkupContent(0, "<br>\n");
        builder.OpenElement(1, "brarenia-footer-new");
        builder.AddAttribute(2, "class", "text");
        builder.AddAttribute(3, "id", Id);
        builder.AddAttribute(4, "text-label", TextLabel);
        builder.AddAttribute(5, "onclick", new Func<Task>(() => Clicked.InvokeAsync()));
        builder.CloseElement();
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            // Without a logo no script call is made, so in that case CssStyle is never used.
            if (LogoImg != null)
                await JSRuntime.InvokeAsync<int>("setBrareniaFooter", Id, LogoImg, CssStyle);
        }
    }

    [Inject]
    IJSRuntime JSRuntime { get; set; }
}
