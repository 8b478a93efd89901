using log4net;
using log4net.Config;
using System.Runtime.CompilerServices;

namespace FasteningManager.Core.Logger
{
    public partial class Logger : ILogger
    {
        /// <summary>
        /// 例外を含まないログを出力する
        /// </summary>
        /// <param name="message">ログメッセージ</param>
        /// <param name="logLevel">ログレベル</param>
        /// <param name="caller">呼び出し元メンバー名</param>
        public void Log(string message, LogLevel logLevel, [CallerMemberName] string caller = "") => Log(logLevel, message, null, caller);

        /// <summary>
        /// 例外を含んだログを出力する
        /// </summary>
        /// <param name="message">ログメッセージ</param>
        /// <param name="exception">例外</param>
        /// <param name="logLevel">ログレベル</param>
        /// <param name="caller">呼び出し元メンバー名</param>
        public void Log(string message, System.Exception exception, LogLevel logLevel, [CallerMemberName] string caller = "") => Log(logLevel, message, exception, caller);
    }
}
