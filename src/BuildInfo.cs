/// <summary>
/// Holds a static client version number and build target, with its string form.
/// </summary>
public class BuildInfo
{
    public static int CLIENT_VERSION = 6;

    public static BuildInfoTarget BUILD_TARGET;

    public static string BUILD_TARGET_STR { get { return BUILD_TARGET.ToString(); } }
}
