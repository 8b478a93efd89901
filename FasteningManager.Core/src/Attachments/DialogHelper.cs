/*
 * Lets a view set a window's DialogResult through an attached bool? property, typically bound from
 * a view model: each change to a non-null value is copied to Window.DialogResult, which in WPF
 * closes a window shown with ShowDialog.
 */
using System.Windows;

namespace FasteningManager.Core.Attachments;

public class DialogHelper
{
    public static readonly DependencyProperty DialogResultProperty =
        DependencyProperty.RegisterAttached("DialogResult", typeof(bool?),
            typeof(DialogHelper), new PropertyMetadata(false,
                new PropertyChangedCallback(DialogResultPropertyChanged)));

    public static bool? GetDialogResult(DependencyObject obj)
    {
        return (bool?)obj.GetValue(DialogResultProperty);
    }

    public static void SetDialogResult(DependencyObject obj, bool? value)
    {
        obj.SetValue(DialogResultProperty, value);
    }

    private static void DialogResultPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
    {
        if (sender is not Window window)
        {
            return;
        }

        // Changes to null are ignored, leaving the window open.
        if (e.NewValue == null)
        {
            return;
        }

        window.DialogResult = (bool?)e.NewValue;
    }
}
