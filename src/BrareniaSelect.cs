namespace MireVel;

public static class BrareniaSelect
{
    /// <summary>
    /// One option of a brarenia-select, handed to script by setBrareniaSelect.
    /// </summary>
    public class cItems
    {
        public string Text { get; set; } = "";
        public string Value { get; set; } = "";
    }
}
