using System.Globalization;

namespace MireVel;

// The enums the components' parameters use. Most are written to their element by name, so a
// member's name is the attribute value.

public enum eView
{
    info,
    success,
    warning,
    error
}

public enum eHeaderColor
{
    Default,
    Aquamarine,
    Grey,
    LightBlue,
    Pink
}

public enum eDistribution
{
    Default,
    Left,
    Right,
    Center,
    SpaceBetween,
    SpaceAround,
    SpaceEvenly
}

public enum eAlignment
{
    start,
    center,
    end,
    stretch
}

public enum eDirection
{
    row,
    column
}

public enum eTextAlign
{
    left,
    right
}

public enum eTypeOfInput
{
    text,
    number
}

public enum eAnimation
{
    slide,
    fade,
    scale
}

public enum eGridType
{
    xs,
    sm,
    md,
    lg,
    xl
}

public enum eGuttersSize
{
    sm,
    md,
    lg
}

/// <summary>
/// A grid item's size or offset in columns; written as its number, so 6 gives "{ md: 6 }".
/// </summary>
public readonly record struct eSize(int Columns)
{
    public static implicit operator eSize(int columns) => new(columns);
    public override string ToString() => Columns.ToString(CultureInfo.InvariantCulture);
}
