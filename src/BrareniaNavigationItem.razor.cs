/*
 * Renders one brarenia-nav-item element from its parameters, with any child content placed inside
 * it. A click invokes NavItemClicked with the current NavLink.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace MireVel;

/// <summary>
/// One item of brarenia-nav; a click reports the item's NavLink.
/// </summary>
public class BrareniaNavigationItem : ComponentBase
{
    [Parameter] public string Header { get; set; } = "";
    [Parameter] public bool Info { get; set; }
    [Parameter] public bool Empty { get; set; }
    [Parameter] public string NavLink { get; set; } = "";
    [Parameter] public EventCallback<string> NavItemClicked { get; set; }
    [Parameter] public RenderFragment ChildContent { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "brarenia-nav-item");
        builder.AddAttribute(1, "header", Header);
        // Blazor writes a true bool as a bare attribute and leaves a false one out, so Info and
        // Empty show up by presence alone.
        builder.AddAttribute(2, "info", Info);
        builder.AddAttribute(3, "empty", Empty);
        builder.AddAttribute(4, "nav-link", NavLink);
        // The lambda reads NavLink when the click fires, not when it is built, so it reports the
        // value from the latest render. With no handler bound, InvokeAsync completes without doing
        // anything.
        builder.AddAttribute(5, "onclick", new Func<Task>(() => NavItemClicked.InvokeAsync(NavLink)));
        builder.AddContent(6, ChildContent);
        builder.CloseElement();
    }
}
