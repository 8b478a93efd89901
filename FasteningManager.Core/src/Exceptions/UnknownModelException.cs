/*
 * The message is a resource text, a colon and the model name; ErrorTranslator shows it without a
 * prefix.
 */
using Prism.Services.Dialogs;
using System;

namespace FasteningManager.Core.Exceptions
{
    public class UnknownModelException : Exception
    {
        public UnknownModelException(string modelName)
            : base(Resources.Properties.Resources.AnlzTimelineNotSupportModelType + ":" + modelName)
        { }
    }
}
