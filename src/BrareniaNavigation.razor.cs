using Microsoft.AspNetCore.Components;
using System.Net.Http.Json;

namespace MireVel
{
    /// <summary>
    /// Renders brarenia-nav with one navigation item component per entry in Items.
    /// </summary>
    public class BrareniaNavigation : ComponentBase
    {
        [Parameter] public string Id { get; set; } = Guid.NewGuid().ToString();
        [Parameter] public bool Compact { get; set; } = false;
        [Parameter] public List<BrareniaNavItem> Items { get; set; }
        [Parameter] public RenderFragment ChildContent { get; set; }
        [Parameter] public EventCallback<string> NavItemClicked { get; set; }

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "brarenia-nav");
            __builder.AddAttribute(1, "id", Id);
            __builder.AddAttribute(2, "compact", Compact);

            // Items must be set; a null list throws here while rendering.
            foreach (var item in Items)
            {
                __builder.OpenComponent<BrareniaNavigationItem>(3);
                __builder.AddComponentParameter(4, "Header", item.Header);
                __builder.AddComponentParameter(5, "Info", item.Info);
                __builder.AddComponentParameter(6, "Empty", item.Empty);
                __builder.AddComponentParameter(7, "NavLink", item.NavigationLink);
                // Every item shares this handler, so the page tells items apart only by the
                // NavLink string passed back.
                __builder.AddComponentParameter(8, "NavItemClicked", EventCallback.Factory.Create<string>(this, OnNavItemClicked));
                __builder.AddAttribute(9, "ChildContent", (RenderFragment)(__builder2 =>
                {
                    // An image takes priority; the CssClass icon is used only when Image is null.
                    if (item.Image != null)
                    {
                        __builder2.OpenElement(10, "img");
                        __builder2.AddAttribute(11, "class", "icon");
                        __builder2.AddAttribute(12, "src", item.Image.src);
                        __builder2.AddAttribute(13, "alt", item.Image.alt);
                        __builder2.CloseElement();
                    }
                    else
                    {
                        __builder2.OpenElement(14, "i");
                        __builder2.AddAttribute(15, "class", item.CssClass);
                        __builder2.CloseElement();
                    }
                }));
                __builder.CloseComponent();
            }
            __builder.CloseElement();
        }


        /// <summary>
        /// Not awaited; returns true at once whatever the page handler does.
        /// </summary>
        public Task<Boolean> OnNavItemClicked(string navLink)
        {
            NavItemClicked.InvokeAsync(navLink);
            return Task.FromResult(true);
        }

        public class BrareniaNavItem
        {
            public string Header { get; set; } = "";
            public string CssClass { get; set; } = "";
            public Boolean Info { get; set; }
            public Boolean Empty { get; set; }
            public string NavigationLink { get; set; } = "";
            public cImage? Image { get; set; }
        }
    }
}
