// Stand-in for MaterialDesignThemes.Wpf.SnackbarMessageQueue (MaterialDesignThemes is not served here): messages waiting for a Snackbar.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Threading;

namespace MaterialDesignThemes.Wpf
{
    /// <summary>
    /// Holds messages until a Snackbar shows them, one after another, each for a few seconds.
    /// Enqueue may be called from any thread.
    /// </summary>
    public class SnackbarMessageQueue : IDisposable
    {
        private static readonly TimeSpan ShowTime = TimeSpan.FromSeconds(3);

        private readonly Queue<object> messages = new Queue<object>();
        private Snackbar snackbar;
        private DispatcherTimer timer;

        public void Enqueue(object content)
        {
            lock (messages)
            {
                messages.Enqueue(content);
            }
            snackbar?.Dispatcher.BeginInvoke(new Action(ShowNext));
        }

        internal void Attach(Snackbar target)
        {
            Detach();
            snackbar = target;
            timer = new DispatcherTimer(DispatcherPriority.Normal, target.Dispatcher) { Interval = ShowTime };
            timer.Tick += (s, e) =>
            {
                timer.Stop();
                ShowNext();
            };
            ShowNext();
        }

        internal void Detach()
        {
            timer?.Stop();
            if (snackbar != null)
            {
                snackbar.Visibility = Visibility.Collapsed;
                snackbar.Content = null;
            }
            snackbar = null;
            timer = null;
        }

        public void Dispose()
        {
            lock (messages)
            {
                messages.Clear();
            }
            Detach();
        }

        // Runs on the snackbar's thread: shows the next message unless one is on show, and hides
        // the snackbar when none is left.
        private void ShowNext()
        {
            if (snackbar == null || timer.IsEnabled) return;

            object next;
            lock (messages)
            {
                if (messages.Count == 0)
                {
                    snackbar.Visibility = Visibility.Collapsed;
                    snackbar.Content = null;
                    return;
                }
                next = messages.Dequeue();
            }

            snackbar.Content = next;
            snackbar.Visibility = Visibility.Visible;
            timer.Start();
        }
    }
}
