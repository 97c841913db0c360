/*
 * Renders a brarenia-button custom element that carries the styling, state and type parameters as
 * attributes, with the child content inside. Clicks are forwarded to OnClicked unless Disabled is
 * set. The variant and width enums are passed as enum values.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;


namespace MireVel;

public class BrareniaButton : ComponentBase
{
    #region Parameters
    [Parameter]
    public eWidth Width { get; set; }

    [Parameter]
    public eVariant Variant { get; set; }

    [Parameter]
    public string CssClass { get; set; } = "";
    [Parameter]
    public bool Disabled { get; set; } = false;
    [Parameter]
    public bool Loading { get; set; } = false;
    [Parameter]
    public string Type { get; set; }
    [Parameter]
    public EventCallback OnClicked { get; set; }
    [Parameter]
    public RenderFragment ChildContent { get; set; }
    #endregion

    public enum eVariant
    {
        primary,
        secondary,
        icon
    }

    public enum eWidth
    {
        Default,
        content,
        wide
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "brarenia-button");
        builder.AddAttribute(1, "class", CssClass);
        builder.AddAttribute(2, "disabled", Disabled);
        builder.AddAttribute(3, "loading", Loading);
        builder.AddAttribute(4, "variant", Variant);
        builder.AddAttribute(5, "width", Width);
        builder.AddAttribute(6, "type", Type);
        builder.AddAttribute(7, "onclick", new Func<Task>(() =>
        {
            // Disabled is read when the click happens, not when rendering, so its latest value
            // decides. Loading is not checked here and does not block the callback.
            if (!Disabled)
                return OnClicked.InvokeAsync();
            return Task.CompletedTask;
        }));
        builder.AddContent(8, ChildContent);
        builder.CloseElement();
    }
}
