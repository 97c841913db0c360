/*
 * Renders a brarenia-grid element whose attributes carry the layout settings, with the child
 * content inside. The Distribution setter turns its enum into a hyphenated attribute string, while
 * Alignment and Direction are passed as enum values.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace MireVel;

public class BrareniaGrid : ComponentBase
{
    #region Properties / Parameters

    eDistribution _distribution { get; set; }
    /// <summary>
    /// Starts null. Blazor omits an attribute whose string value is null, so the distribution
    /// attribute stays off the element until a non-Default distribution is assigned.
    /// </summary>
    string distribution { get; set; }

    [Parameter]
    public eDistribution Distribution
    {
        get => _distribution;
        set
        {
            _distribution = value;
            switch (value)
            {
                // Default assigns nothing and keeps whatever string is already stored, which is
                // null until another value has been set.
                case eDistribution.Default:
                    break;
                case eDistribution.Left:
                    distribution = "left";
                    break;
                case eDistribution.Right:
                    distribution = "right";
                    break;
                case eDistribution.Center:
                    distribution = "center";
                    break;
                case eDistribution.SpaceBetween:
                    // Multi-word members map to hyphenated names, for example SpaceBetween becomes
                    // space-between.
                    distribution = "space-between";
                    break;
                case eDistribution.SpaceAround:
                    distribution = "space-around";
                    break;
                case eDistribution.SpaceEvenly:
                    distribution = "space-evenly";
                    break;
            }
        }
    }

    [Parameter]
    public eAlignment Alignment { get; set; }

    [Parameter]
    public eDirection Direction { get; set; }


    //Parameters
    [Parameter]
    public string CssClass { get; set; } = "";
    [Parameter]
    public string Id { get; set; } = Guid.NewGuid().ToString();
    [Parameter]
    public string Style { get; set; } = "";

    [Parameter]
    public RenderFragment ChildContent { get; set; }



    #endregion

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "brarenia-grid");
        builder.AddAttribute(1, "id", Id);
        builder.AddAttribute(2, "class", CssClass);
        builder.AddAttribute(3, "distribution", distribution);
        builder.AddAttribute(4, "alignment", Alignment);
        builder.AddAttribute(5, "direction", Direction);
        builder.AddAttribute(6, "style", Style);
        builder.AddContent(7, ChildContent);
        builder.CloseElement();
    }
}
