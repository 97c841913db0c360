/*
 * Renders a custom brarenia-grid-item element whose size, offset and gutters attributes are plain
 * strings. The typed Size, Offset and Gutters parameters keep the object they receive and, in the
 * same setter, copy its Value text into a private string, so BuildRenderTree reads only strings.
 * The nested SizeAndOffset and Gutter classes build that text once, in their constructors, from a
 * grid type and a size enum.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace MireVel
{
    /// <summary>
    /// Renders a brarenia-grid-item element; size, offset and gutters are passed to it as attribute
    /// strings built from the typed parameters below.
    /// </summary>
    public class BrareniaGridItem : ComponentBase
    {

        // paso parametro Fn ya sea size o offset o gutter y me lo guardo internamente en string size/offset/gutter
        [Parameter] public SizeAndOffset Size { 
            get
            {
                return _size;
            }
            set
            {
                _size = value;
                // A null Size makes size null rather than "{ }", and Blazor then leaves the size
                // attribute off the element.
                size = value?.Value;
            }
        }
        [Parameter] public SizeAndOffset Offset {
            get
            {
                return _offset;
            }
            set
            {
                _offset = value;
                offset = value?.Value;
            }
        }
        [Parameter] public Gutter Gutters { 
            get
            {
                return _gutters;
            }
            set
            {
                _gutters = value;
                gutters = value?.Value;
            }
        }

        [Parameter] public RenderFragment ChildContent { get; set; }

        [Parameter] public string CssClass { get; set; } = "";

        [Parameter] public string Id { get; set; } = Guid.NewGuid().ToString();

        SizeAndOffset _size { get; set; }
        SizeAndOffset _offset { get; set; }
        Gutter _gutters { get; set; }

        /// <summary>
        /// "{ }" is the text an attribute carries until its matching parameter has been set.
        /// </summary>
        private string size { get; set; } = "{ }";
        private string offset { get; set; } = "{ }";
        private string gutters { get; set; } = "{ }";

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "brarenia-grid-item");
            builder.AddAttribute(1, "id", Id);
            builder.AddAttribute(2, "class", CssClass);
            builder.AddAttribute(3, "size", size);
            builder.AddAttribute(4, "offset", offset);
            builder.AddAttribute(5, "gutters", gutters);
            builder.AddContent(6, ChildContent);
            builder.CloseElement();
        }

        public class SizeAndOffset
        {
            public SizeAndOffset(eGridType gridType, eSize size)
            {
                // Doubled braces are literal braces and enum members print by name, so this gives
                // text shaped like { gridName: sizeName } with the size unquoted.
                Value = $"{{ {gridType}: {size} }}";
            }
            public string Value { get; private set; }
        }
        public class Gutter
        {
            public Gutter(eGridType gridType, eGuttersSize size)
            {
                // Unlike SizeAndOffset, the size name is wrapped in double quotes here, giving {
                // gridName: "sizeName" }.
                Value = $"{{ {gridType}: \"{size}\" }}";
            }
            public string Value { get; private set; }
        }
    }
}
