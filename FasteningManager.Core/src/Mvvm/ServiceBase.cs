using FasteningManager.Core.Logger;
using System;
using System.Runtime.CompilerServices;

namespace FasteningManager.Core.Mvvm
{
    /// <summary>
    /// Service層の基底クラス
    /// </summary>
    public class ServiceBase
    {
        protected ILogger logger;

        public ServiceBase(ILogger logger)
        {
            this.logger = logger;
        }


        /// <summary>
        /// ログ出力（Debug）
        /// </summary>
        /// <param name="message"></param>
        /// <param name="caller"></param>
        protected void LogDebug(string message, [CallerMemberName] string caller = "")
        {
            // CallerMemberName fills caller with the calling method's name unless passed
            // explicitly.
            logger.Log(message, LogLevel.Debug, caller);
        }


        /// <summary>
        /// ログ出力（Warn）
        /// </summary>
        /// <param name="message"></param>
        /// <param name="caller"></param>
        protected void LogWarn(string message, [CallerMemberName] string caller = "")
        {
            logger.Log(message, LogLevel.Warn, caller);
        }


        /// <summary>
        /// ログ出力（Error）
        /// </summary>
        /// <param name="message"></param>
        /// <param name="caller"></param>
        protected void LogError(string message, [CallerMemberName] string caller = "")
        {
            logger.Log(message, LogLevel.Error, caller);
        }


        /// <summary>
        /// ログ出力（Error）
        /// </summary>
        /// <param name="message"></param>
        /// <param name="exception"></param>
        /// <param name="caller"></param>
        protected void LogError(string message, Exception exception, [CallerMemberName] string caller = "")
        {
            // This overload also passes the exception, so its details go to the log along with the
            // message.
            logger.Log(message, exception, LogLevel.Error, caller);
        }


        /// <summary>
        /// ログ出力（Information）
        /// </summary>
        /// <param name="message"></param>
        /// <param name="caller"></param>
        protected void LogInfo(string message, [CallerMemberName] string caller = "")
        {
            logger.Log(message, LogLevel.Info, caller);
        }
    }
}
