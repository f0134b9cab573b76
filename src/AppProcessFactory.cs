/// <summary>
/// Picks the AppProcessor subclass for PlatformManager's current platform (Editor, Android or IOS).
/// Any other platform gets the base AppProcessor, whose login steps are empty. Each call builds a
/// new instance.
/// </summary>
public class AppProcessFactory
{
    public static AppProcessor GetAppProcessor()
    {
        AppProcessor process = null;
        switch (PlatformManager.Instance.Platform)
        {
            case Platform.Editor:
                process = new EditorAppProcessor();
                break;
            case Platform.Android:
                process = new AndroidAppProcessor();
                break;
            case Platform.IOS:
                process = new IOSAppProcessor();
                break;
        }

        if (process == null) process = new AppProcessor();
        return process;
    }
}
