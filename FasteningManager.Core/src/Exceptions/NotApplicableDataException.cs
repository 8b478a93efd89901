/*
 * Exception with only a message; ErrorTranslator gives it the generic prefixed message.
 */
using System;

namespace FasteningManager.Core.Exceptions
{
    public class NotApplicableDataException : Exception
    {
        public NotApplicableDataException(string msg)
            : base(msg)
        { }
    }
}
