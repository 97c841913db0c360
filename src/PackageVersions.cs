/// <summary>
/// Holds two name-to-version maps, one for dependencies and one for dev dependencies.
/// </summary>
public class PackageVersions
{
    public Dictionary<string, string> Dependencies { get; set; }
    public Dictionary<string, string> DevDependencies { get; set; }
}
