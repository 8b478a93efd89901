// Stand-in for MaterialDesignThemes.Wpf.DialogHost (MaterialDesignThemes is not served here): shows a dialog over its content.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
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

        /// <summary>Shows the host's own DialogContent as its dialog.</summary>
        public static readonly RoutedCommand OpenDialogCommand = new RoutedCommand();

        /// <summary>Closes the open dialog of the host it reaches, with the command parameter.</summary>
        public static readonly RoutedCommand CloseDialogCommand = new RoutedCommand();

        /// <summary>Raised for every dialog shown in this host.</summary>
        public event DialogOpenedEventHandler DialogOpened;

        /// <summary>Raised for every dialog of this host that is about to close.</summary>
        public event DialogClosingEventHandler DialogClosing;

        private object declaredContent;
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
            CommandBindings.Add(new CommandBinding(OpenDialogCommand,
                async (s, e) => await Open(DialogContent, null, null), (s, e) => e.CanExecute = !IsOpen));
            // A closed host lets the command go on up to the open host around it.
            CommandBindings.Add(new CommandBinding(CloseDialogCommand,
                (s, e) => CloseCore(e.Parameter), (s, e) => e.CanExecute = IsOpen));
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
            return await Find(dialogIdentifier).Open(content, openedEventHandler, closingEventHandler);
        }

        private async Task<object> Open(object content,
            DialogOpenedEventHandler openedEventHandler, DialogClosingEventHandler closingEventHandler)
        {
            if (IsOpen)
                throw new InvalidOperationException($"DialogHost \"{Identifier}\" is already open.");

            declaredContent = DialogContent;
            session = new DialogSession(content);
            closingHandler = closingEventHandler;
            result = new TaskCompletionSource<object>();
            DialogContent = content;
            IsOpen = true;

            var args = new DialogOpenedEventArgs(session);
            openedEventHandler?.Invoke(this, args);
            DialogOpened?.Invoke(this, args);

            return await result.Task;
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
            Find(dialogIdentifier).CloseCore(parameter);
        }

        private void CloseCore(object parameter)
        {
            if (!IsOpen) return;

            var args = new DialogClosingEventArgs(session, parameter);
            closingHandler?.Invoke(this, args);
            DialogClosing?.Invoke(this, args);
            if (args.IsCancelled) return;

            var done = result;
            session = null;
            closingHandler = null;
            result = null;
            DialogContent = declaredContent;
            IsOpen = false;

            done.SetResult(parameter);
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
