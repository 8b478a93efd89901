/*
 * Exception with only a message; ErrorTranslator returns that message unchanged, without a prefix.
 */
using System;

namespace FasteningManager.Core.Exceptions
{
    public class EmptyDataException : Exception
    {
        public EmptyDataException(string msg)
            : base(msg)
        { }
    }
}
