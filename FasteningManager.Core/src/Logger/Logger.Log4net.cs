/*
 * Sets up log4net once per process, writing to a file beside the executable. Each Log call goes to
 * the matching level, with the caller's name in front of the message.
 */
using System;
using System.IO;
using log4net;
using log4net.Appender;
using log4net.Config;
using log4net.Layout;

namespace FasteningManager.Core.Logger
{
    public partial class Logger
    {
        /// <summary>
        /// ログファイル（実行ファイルと同じフォルダ）
        /// </summary>
        public static readonly string LogFile = Path.Combine(AppContext.BaseDirectory, "FasteningManager.log");

        /// <summary>
        /// Static initialisers run in textual order, so LogFile is already set when CreateLog reads
        /// it. Declaring this field above LogFile would leave the appender without a path.
        /// </summary>
        private static readonly ILog log = CreateLog();

        private static ILog CreateLog()
        {
            var layout = new PatternLayout("%date [%thread] %-5level %message%newline");
            layout.ActivateOptions();
            // MinimalLock opens the file only for each write, so others can read or append to the
            // log between writes.
            var appender = new FileAppender { File = LogFile, AppendToFile = true, Layout = layout, LockingModel = new FileAppender.MinimalLock() };
            appender.ActivateOptions();
            BasicConfigurator.Configure(LogManager.GetRepository(typeof(Logger).Assembly), appender);
            return LogManager.GetLogger(typeof(Logger));
        }

        /// <summary>
        /// ログを出力する
        /// </summary>
        private void Log(LogLevel logLevel, string message, Exception exception, string caller)
        {
            var text = $"[{caller}] {message}";
            switch (logLevel)
            {
                case LogLevel.Debug: log.Debug(text, exception); break;
                case LogLevel.Info: log.Info(text, exception); break;
                case LogLevel.Warn: log.Warn(text, exception); break;
                // Any level other than Debug, Info or Warn is logged as Error.
                default: log.Error(text, exception); break;
            }
        }
    }
}
