// Stand-in for MaterialDesignThemes.Wpf's dialog session and event types (MaterialDesignThemes is not served here).
using System;

namespace MaterialDesignThemes.Wpf
{
    public delegate void DialogOpenedEventHandler(object sender, DialogOpenedEventArgs eventArgs);

    public delegate void DialogClosingEventHandler(object sender, DialogClosingEventArgs eventArgs);

    /// <summary>The dialog on show in a host.</summary>
    public class DialogSession
    {
        public DialogSession(object content)
        {
            Content = content;
        }

        public object Content { get; }
    }

    public class DialogOpenedEventArgs : EventArgs
    {
        public DialogOpenedEventArgs(DialogSession session)
        {
            Session = session;
        }

        public DialogSession Session { get; }
    }

    public class DialogClosingEventArgs : EventArgs
    {
        public DialogClosingEventArgs(DialogSession session, object parameter)
        {
            Session = session;
            Parameter = parameter;
        }

        public DialogSession Session { get; }

        /// <summary>The value given to DialogHost.Close.</summary>
        public object Parameter { get; }

        public bool IsCancelled { get; private set; }

        /// <summary>Keeps the dialog open.</summary>
        public void Cancel()
        {
            IsCancelled = true;
        }
    }
}
