/*
 * Lists log outputs and severity levels; eLogBackend.MAX is 3, the backend count.
 */
namespace NetworkLibrary
{
    public enum eLogBackend
    {
        FILE = 0,
        CONSOLE, // ConsoleLogger, UnityConsoleLogger
        DEBUG,

        MAX
    }
    
    public enum eLogType
    {
        NORMAL = 0,
        WARNING,
        ERROR
    }
}
