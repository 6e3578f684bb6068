/// <summary>
/// Where compressed asset bundles are downloaded from.
/// </summary>
public static class Paths
{
    public static string loadPath = "file://" + System.IO.Path.Combine(System.AppContext.BaseDirectory, "Bundles") + "/";
}
