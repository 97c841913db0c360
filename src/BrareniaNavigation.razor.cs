/*
 * Renders brarenia-nav with one BrareniaNavigationItem child component for each BrareniaNavItem in
 * Items. Each child receives its header, info, empty and link values as parameters. Its
 * ChildContent is an icon: an img built from Image, or an i element carrying CssClass when there
 * is no Image. Clicks come back through a callback bound to OnNavItemClicked, which forwards the
 * link to NavItemClicked.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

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

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "brarenia-nav");
            builder.AddAttribute(1, "id", Id);
            builder.AddAttribute(2, "compact", Compact);

            // Items must be set, because a null list throws here during rendering. An empty list
            // renders a bare brarenia-nav.
            foreach (var item in Items)
            {
                builder.OpenComponent<BrareniaNavigationItem>(3);
                builder.AddComponentParameter(4, "Header", item.Header);
                builder.AddComponentParameter(5, "Info", item.Info);
                builder.AddComponentParameter(6, "Empty", item.Empty);
                // The item's NavigationLink becomes the child's NavLink, and that is the string
                // OnNavItemClicked later receives.
                builder.AddComponentParameter(7, "NavLink", item.NavigationLink);
                // A new callback bound to this component is created on every render, for every
                // item.
                builder.AddComponentParameter(8, "NavItemClicked", EventCallback.Factory.Create<string>(this, OnNavItemClicked));
                builder.AddAttribute(9, "ChildContent", (RenderFragment)(childBuilder =>
                {
                    // Image takes precedence: an item with both Image and CssClass renders only
                    // the img, and its CssClass is not used.
                    if (item.Image != null)
                    {
                        childBuilder.OpenElement(10, "img");
                        childBuilder.AddAttribute(11, "class", "icon");
                        childBuilder.AddAttribute(12, "src", item.Image.src);
                        childBuilder.AddAttribute(13, "alt", item.Image.alt);
                        childBuilder.CloseElement();
                    }
                    else
                    {
                        childBuilder.OpenElement(14, "i");
                        childBuilder.AddAttribute(15, "class", item.CssClass);
                        childBuilder.CloseElement();
                    }
                }));
                builder.CloseComponent();
            }
            builder.CloseElement();
        }


        /// <summary>
        /// Forwards the link without awaiting the handler, then returns true.
        /// </summary>
        public Task<Boolean> OnNavItemClicked(string navLink)
        {
            NavItemClicked.InvokeAsync(navLink);
            return Task.FromResult(true);
        }

        /// <summary>
        /// Plain item data read once per render. Header, CssClass and NavigationLink default to
        /// empty strings, and Image defaults to null, which selects the i icon.
        /// </summary>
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
