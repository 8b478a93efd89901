// Stand-in for MaterialDesignThemes.Wpf.Snackbar (MaterialDesignThemes is not served here): shows the messages of its MessageQueue.
using System.Windows;
using System.Windows.Controls;

namespace MaterialDesignThemes.Wpf
{
    /// <summary>
    /// Hidden while it has nothing to show; shows each message of MessageQueue as its Content in
    /// turn.
    /// </summary>
    public class Snackbar : ContentControl
    {
        public static readonly DependencyProperty MessageQueueProperty =
            DependencyProperty.Register(nameof(MessageQueue), typeof(SnackbarMessageQueue), typeof(Snackbar),
                new PropertyMetadata(null, (d, e) =>
                {
                    (e.OldValue as SnackbarMessageQueue)?.Detach();
                    (e.NewValue as SnackbarMessageQueue)?.Attach((Snackbar)d);
                }));

        public Snackbar()
        {
            Visibility = Visibility.Collapsed;
        }

        public SnackbarMessageQueue MessageQueue
        {
            get => (SnackbarMessageQueue)GetValue(MessageQueueProperty);
            set => SetValue(MessageQueueProperty, value);
        }
    }
}
