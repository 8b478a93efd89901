using System.Runtime.CompilerServices;

namespace FasteningManager.Core.Logger
{
    /// <summary>
    /// Logging contract with two overloads, one taking an exception.
    /// </summary>
    public interface ILogger
    {
        /// <summary>
        /// 记录日志
        /// </summary>
        /// <param name="message">日志内容。</param>
        /// <param name="logLevel">日志等级</param>
        /// <param name="caller">日志调用着。</param>
        void Log(string message, LogLevel logLevel, [CallerMemberName] string caller = "");
        /// <summary>
        /// 记录日志
        /// </summary>
        /// <param name="message">日志内容。</param>
        /// <param name="exception">异常内容</param>
        /// <param name="logLevel">日志等级</param>
        /// <param name="caller">日志调用着。</param>
        void Log(string message, System.Exception exception, LogLevel logLevel, [CallerMemberName] string caller = "");
    }
}
