// Stand-in for MaterialDesignThemes.Wpf.DialogHost (MaterialDesignThemes is not served here): shows a dialog over its content.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace MaterialDesignThemes.Wpf
{
    /// <summary>
    /// Shows its Content, and while a dialog is open, the dialog's content centred on a dimmed
    /// layer on top of it. Hosts are found by Identifier while they are loaded.
    /// </summary>
    public class DialogHost : ContentControl
    {
        private static readonly List<DialogHost> loadedHosts = new List<DialogHost>();

        public static readonly DependencyProperty IdentifierProperty =
            DependencyProperty.Register(nameof(Identifier), typeof(object), typeof(DialogHost));

        public static readonly DependencyProperty DialogContentProperty =
            DependencyProperty.Register(nameof(DialogContent), typeof(object), typeof(DialogHost));

        private static readonly DependencyPropertyKey IsOpenPropertyKey =
            DependencyProperty.RegisterReadOnly(nameof(IsOpen), typeof(bool), typeof(DialogHost), new PropertyMetadata(false));

        public static readonly DependencyProperty IsOpenProperty = IsOpenPropertyKey.DependencyProperty;

        private DialogSession session;
        private DialogClosingEventHandler closingHandler;
        private TaskCompletionSource<object> result;

        static DialogHost()
        {
            // Content below, the dialog on a dimmed layer above it that shows only while open.
            var root = new FrameworkElementFactory(typeof(Grid));
            root.AppendChild(new FrameworkElementFactory(typeof(ContentPresenter)));

            var layer = new FrameworkElementFactory(typeof(Border));
            layer.SetValue(Border.BackgroundProperty, new SolidColorBrush(Color.FromArgb(0x80, 0, 0, 0)));
            layer.SetBinding(VisibilityProperty, new Binding(nameof(IsOpen))
            {
                RelativeSource = RelativeSource.TemplatedParent,
                Converter = new BooleanToVisibilityConverter(),
            });

            var card = new FrameworkElementFactory(typeof(Border));
            card.SetValue(Border.BackgroundProperty, Brushes.White);
            card.SetValue(HorizontalAlignmentProperty, HorizontalAlignment.Center);
            card.SetValue(VerticalAlignmentProperty, VerticalAlignment.Center);

            var dialog = new FrameworkElementFactory(typeof(ContentPresenter));
            dialog.SetBinding(ContentPresenter.ContentProperty, new Binding(nameof(DialogContent))
            {
                RelativeSource = RelativeSource.TemplatedParent,
            });

            card.AppendChild(dialog);
            layer.AppendChild(card);
            root.AppendChild(layer);

            TemplateProperty.OverrideMetadata(typeof(DialogHost),
                new FrameworkPropertyMetadata(new ControlTemplate(typeof(DialogHost)) { VisualTree = root }));
        }

        public DialogHost()
        {
            Loaded += (s, e) =>
            {
                if (!loadedHosts.Contains(this)) loadedHosts.Add(this);
            };
            Unloaded += (s, e) => loadedHosts.Remove(this);
        }

        public object Identifier
        {
            get => GetValue(IdentifierProperty);
            set => SetValue(IdentifierProperty, value);
        }

        public object DialogContent
        {
            get => GetValue(DialogContentProperty);
            set => SetValue(DialogContentProperty, value);
        }

        public bool IsOpen
        {
            get => (bool)GetValue(IsOpenProperty);
            private set => SetValue(IsOpenPropertyKey, value);
        }

        /// <summary>
        /// Shows content in the loaded host of that identifier; the task ends with the parameter
        /// given to Close. No such host, or a host already open, faults the task with
        /// InvalidOperationException.
        /// </summary>
        public static async Task<object> Show(object content, object dialogIdentifier,
            DialogOpenedEventHandler openedEventHandler, DialogClosingEventHandler closingEventHandler)
        {
            var host = Find(dialogIdentifier);
            if (host.IsOpen)
                throw new InvalidOperationException($"DialogHost \"{dialogIdentifier}\" is already open.");

            host.session = new DialogSession(content);
            host.closingHandler = closingEventHandler;
            host.result = new TaskCompletionSource<object>();
            host.DialogContent = content;
            host.IsOpen = true;

            openedEventHandler?.Invoke(host, new DialogOpenedEventArgs(host.session));

            return await host.result.Task;
        }

        public static void Close(object dialogIdentifier)
        {
            Close(dialogIdentifier, null);
        }

        /// <summary>
        /// Closes the open dialog of that host unless its closing handler cancels; a host with no
        /// open dialog is left as it is.
        /// </summary>
        public static void Close(object dialogIdentifier, object parameter)
        {
            var host = Find(dialogIdentifier);
            if (!host.IsOpen) return;

            var args = new DialogClosingEventArgs(host.session, parameter);
            host.closingHandler?.Invoke(host, args);
            if (args.IsCancelled) return;

            var result = host.result;
            host.session = null;
            host.closingHandler = null;
            host.result = null;
            host.DialogContent = null;
            host.IsOpen = false;

            result.SetResult(parameter);
        }

        private static DialogHost Find(object dialogIdentifier)
        {
            var hosts = loadedHosts.Where(x => Equals(x.Identifier, dialogIdentifier)).ToList();
            if (hosts.Count != 1)
                throw new InvalidOperationException($"{hosts.Count} loaded DialogHost(s) have the identifier \"{dialogIdentifier}\".");

            return hosts[0];
        }
    }
}
