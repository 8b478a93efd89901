/*
 * Ranks log severity as an enum, valued 0 for Debug up to 3 for Error.
 */
namespace FasteningManager.Core.Logger
{
    // 日志等级
    public enum LogLevel
    {
        // 低 ——> 高
        Debug,
        Info,
        Warn,
        Error
    }
}
