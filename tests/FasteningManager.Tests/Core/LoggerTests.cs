/*
 * Checks that a Warn entry with an exception is written to the log file in the program's base
 * directory, with the padded level, the caller in brackets, the message and the exception.
 */
using System;
using System.IO;
using FasteningManager.Core.Logger;
using Xunit;

namespace FasteningManager.Tests.Core
{
    public class LoggerTests
    {
        [Fact]
        public void Log_WritesLevelCallerMessageAndException_ToTheFileBesideTheProgram()
        {
            // A fresh Guid as the message, so text left in the shared log file by earlier runs
            // can't satisfy the Contains checks.
            var message = Guid.NewGuid().ToString();

            new Logger().Log(message, new InvalidOperationException("boom"), LogLevel.Warn, "Caller");

            // GetDirectoryName drops the trailing separator that BaseDirectory keeps, so it is
            // added back before comparing.
            Assert.Equal(AppContext.BaseDirectory, Path.GetDirectoryName(Logger.LogFile) + Path.DirectorySeparatorChar);
            var text = File.ReadAllText(Logger.LogFile);
            Assert.Contains($"WARN  [Caller] {message}", text);
            Assert.Contains("InvalidOperationException: boom", text);
        }
    }
}
