/*
 * Turns an exception into a message string. The exact types EmptyDataException,
 * UnknownModelException and NotSupportedException yield their own message. Any other type gets a
 * prefix, either the given default or a resource text, followed by a full-width colon and its
 * message.
 */
using FasteningManager.Resources.Properties;
using System;
using System.Linq;

namespace FasteningManager.Core.Exceptions
{
    public static class ErrorTranslator
    {
        /// <summary>
        /// Matching compares GetType for equality, so a subclass of NotSupportedException takes the
        /// prefixed path.
        /// </summary>
        public static string GetErrorMessage(Exception ex, string defaultMsg = "") =>
            new[]
            {
                new { Type = typeof(EmptyDataException), Proc = new Func<Exception, string>(x => x.Message) }
                , new { Type = typeof(UnknownModelException), Proc = new Func<Exception, string>(x => x.Message) }
                , new { Type = typeof(NotSupportedException), Proc = new Func<Exception, string>(x => x.Message) }
            }.FirstOrDefault(x => x.Type == ex.GetType())?.Proc(ex) ??
                (string.IsNullOrEmpty(defaultMsg) ? Resources.Properties.Resources.CmnExceptionUnexpectedError : defaultMsg) + "：" + ex.Message;
    }
}
