/*
 * Shows Prism dialog views inside Material Design DialogHost controls and returns their results
 * asynchronously. Every public Show method builds a DialogParameters set and passes it to
 * ShowDialogInternal. That method resolves the view and its IDialogAware view model, gives the
 * view its own region manager, wires the open and close events, and awaits DialogHost.Show. While
 * a dialog on a host is being awaited, that host's flag is true so IsDialogShow can report it. The
 * message-box helpers all go through ShowCommonDialog with a fixed icon and button set.
 */
using MaterialDesignThemes.Wpf;
using Prism.Events;
using Prism.Ioc;
using Prism.Mvvm;
using Prism.Regions;
using Prism.Services.Dialogs;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

using Properties = FasteningManager.Resources.Properties.Resources;

namespace FasteningManager.Services
{
    using Interfaces;

    public class MaterialDesignDialogService : DialogService, IMaterialDesignDialogService
    {
        private readonly IEventAggregator eventAggregator;
        private readonly IContainerExtension containerExtension;
        private readonly IRegionManager regionManager;

        /// <summary>
        /// A host name with no entry reports false instead of throwing.
        /// </summary>
        public bool IsDialogShow(string dialogHostName)
        {
            if (this.showDialogs.TryGetValue(dialogHostName, out bool flag) == false)
            {
                return false;
            }

            return flag;
        }

        /// <summary>
        /// Open flags keyed by dialog host name; ShowDialogInternal adds or overwrites the entry
        /// for its host, setting it true before showing and false in its finally block.
        /// </summary>
        private Dictionary<string, bool> showDialogs { get; set; }

        public MaterialDesignDialogService(IContainerExtension containerExtension, 
                                           IEventAggregator eventAggregator,
                                           IRegionManager regionManager) 
            : base(containerExtension)
        {
            this.eventAggregator    = eventAggregator;
            this.containerExtension = containerExtension;
            this.regionManager      = regionManager;

            this.showDialogs = typeof(DialogHostNames)
                .GetFields()
                .OfType<string>()
                .ToDictionary(x => x, x => false);
        }

        public async Task<IDialogResult> ShowSubDialog(string name, string host = "RootHost", params object[] parameters)
        {
            // Extra arguments are passed by position under generated keys: for arguments ("A", 5)
            // the view model receives param0 = "A" and param1 = 5, alongside DialogHostName.
            var p = new DialogParameters();
            p.Add("DialogHostName", host);

            foreach(var (Idx, Val) in parameters.Select((x, i) => (i, x)))
            {
                p.Add($"param{Idx}", Val);
            }

            return (IDialogResult) await ShowDialogInternal(name, p, host);
        }

        public async Task<ButtonResult> ShowCommonDialog(string title, string message, 
            string host = "RootHost", 
            MsgboxIconType icon = MsgboxIconType.msgboxIconTypeNone, 
            MsgboxButtonType button = MsgboxButtonType.OK, 
            params string[] buttonTexts)
        {
            var p = new DialogParameters()
            {
                { "IconKind", icon    },
                { "Button"  , button  },
                { "Subject" , title   },
                { "Message" , message },
            };

            // Button captions fall back to the resource defaults one by one: with buttonTexts
            // {"Save", "Discard"}, OkText is Save, CancelText is Discard and NgText stays the
            // CmnQuestionDlgBtnNo resource; a null array uses all three defaults.
            p.Add("OkText",     buttonTexts?.Count() > 0 ? buttonTexts?[0] : Properties.CmnQuestionDlgBtnOk);
            p.Add("CancelText", buttonTexts?.Count() > 1 ? buttonTexts?[1] : Properties.CmnQuestionDlgBtnCancel);
            p.Add("NgText",     buttonTexts?.Count() > 2 ? buttonTexts?[2] : Properties.CmnQuestionDlgBtnNo);

            // A null close result, such as a close through CloseDialog, is reported as OK.
            return (ButtonResult)(await ShowDialogInternal("ViewCommonDialog", p, host) ?? ButtonResult.OK);
        }

        public async Task<ButtonResult> ShowError(string title, string message, string host = "RootHost")
        {
            return await ShowCommonDialog(
                title, message, host,
                MsgboxIconType.msgboxIconTypeError,
                MsgboxButtonType.OK);
        }

        public async Task<ButtonResult> ShowInfo(string title, string message, string host = "RootHost")
        {
            return await ShowCommonDialog(
                title, message, host,
                MsgboxIconType.msgboxIconTypeNone,
                MsgboxButtonType.OK);
        }

        public async Task<ButtonResult> ShowQuestion(string title, string message, string host = "RootHost", 
            MsgboxButtonType button = MsgboxButtonType.YesNoCancel, params string[] buttonTexts)
        {
            return await ShowCommonDialog(
                title, message, host,
                MsgboxIconType.msgboxIconTypeQuestion,
                button,
                buttonTexts);
        }

        public async Task<ButtonResult> ShowWarning(string title, string message, string host = "RootHost")
        {
            return await ShowCommonDialog(
                title, message, host,
                MsgboxIconType.msgboxIconTypeWarning,
                MsgboxButtonType.OK);
        }

        public async Task<IDialogResult> ShowWaiting(string title, string message, string annotation, MsgboxButtonType button = default, 
            string host = "RootHost")
        {
            var p = new DialogParameters
            {
                { "DialogHostName", host },
                { "Button"        , button },
                { "Subject"       , title },
                { "Message"       , message },
                { "Annotation"    , annotation }
            };

            // A failed DialogHost.Show reaches here as an AggregateException from the
            // continuation's t.Result; if any inner exception is an InvalidOperationException, the
            // result is Abort instead of an exception, and any other failure is rethrown.
            try
            {
                return (IDialogResult)(await ShowDialogInternal("ViewWaitingDialog", p, host) ?? new DialogResult(ButtonResult.OK));
            }
            catch(AggregateException e)
            {
                if(e.InnerExceptions.Where(x => x is InvalidOperationException).Count() > 0)
                {
                    return new DialogResult(ButtonResult.Abort);
                }

                throw;
            }
        }

        public async Task ShowRebootDialog()
        {
            var p = new DialogParameters
            {
                { "IconKind", MsgboxIconType.msgboxIconTypeError },
                { "Button"  , MsgboxButtonType.OK },
                { "Subject" , string.Empty },
                { "Message" , Properties.LicenceDlgReboot },

                { "OkText", Properties.CmnQuestionDlgBtnOk }
            };

            // Takes no host argument and opens on the host returned by Peek on DialogHost.Current;
            // only OkText is supplied as a caption.
            await ShowDialogInternal("ViewCommonDialog", p, FasteningManager.Resources.DialogHost.DialogHost.Current.Peek());
        }

        public void CloseDialog(string host)
        {
            // Closes without a result parameter, so ShowCommonDialog reports such a close as OK
            // and ShowWaiting as a DialogResult of OK.
            MaterialDesignThemes.Wpf.DialogHost.Close(host);
        }

        private async Task<object> ShowDialogInternal(string name, IDialogParameters parameter, string host,
            DialogOpenedEventHandler openedCallback = null,
            DialogClosingEventHandler closingCallback = null)
        {
            showDialogs[host] = true;

            if (parameter is null)
            {
                parameter = new DialogParameters();
            }

            var (view, viewModel) = this.ResolveViewAndViewModel(name);

            // Each dialog gets a new child region manager attached to its view, and the view model
            // receives it as the SubRegionManager parameter.
            var subRegionManager = this.regionManager.CreateRegionManager();

            RegionManager.SetRegionManager(view, subRegionManager);
            RegionManager.UpdateRegions();

            parameter.Add("SubRegionManager", subRegionManager);

            var (openedHandler, closingHandler) = this.ConfigureDialogEvents(host,
                parameter, subRegionManager, view, viewModel,
                openedCallback, closingCallback);

            try
            {
                // The continuation calls OnDialogClosed even when Show faulted; t.Result then
                // returns the close parameter or rethrows the fault wrapped in an
                // AggregateException.
                return await MaterialDesignThemes.Wpf.DialogHost.Show(view, host, openedHandler, closingHandler)
                    .ContinueWith(t =>
                    {
                        viewModel.OnDialogClosed();
                        return t.Result;
                    });
            }
            finally
            {
                showDialogs[host] = false;
            }
        }

        private (FrameworkElement View, IDialogAware Vmodel) ResolveViewAndViewModel(string name)
        {
            // The dialog is resolved by its registered name; the result must be a FrameworkElement
            // because its DataContext and Loaded event are used later.
            if (containerExtension.Resolve<object>(name) is not FrameworkElement view)
                throw new NullReferenceException("A dialog's content must be a FrameworkElement");

            // Autowiring runs before DataContext is read, so a view with no explicit view model
            // can still pass the IDialogAware check.
            AutowireViewModel(view);

            if (view.DataContext is not IDialogAware viewModel)
                throw new NullReferenceException("A dialog's ViewModel must implement the IDialogAware interface");

            return (view, viewModel);
        }

        private (DialogOpenedEventHandler OpenedHandler, DialogClosingEventHandler ClosingHandler) ConfigureDialogEvents(string host,
            IDialogParameters parameter, IRegionManager subRegionManager, FrameworkElement view, IDialogAware viewModel,
            DialogOpenedEventHandler openedCallback,
            DialogClosingEventHandler closingCallback)
        {
            // The IDialogResult the view model sends through RequestClose becomes the close
            // parameter, which is the value ShowDialogInternal returns.
            Action<IDialogResult> requestCloseHandler = null;
            requestCloseHandler = (s) =>
            {
                MaterialDesignThemes.Wpf.DialogHost.Close(host, s);
            };

            RoutedEventHandler loadedHandler = null;
            // RequestClose is subscribed only after the view has loaded, and the Loaded handler
            // removes itself so that it runs once.
            loadedHandler = (s, e) =>
            {
                view.Loaded -= loadedHandler;
                viewModel.RequestClose += requestCloseHandler;
            };

            view.Loaded += loadedHandler;

            DialogOpenedEventHandler openedHandler = (s, e) =>
            {
                viewModel.OnDialogOpened(parameter);
                openedCallback?.Invoke(s, e);
            };

            DialogClosingEventHandler closingHandler = (s, e) =>
            {
                // A view model that refuses to close cancels the close and the dialog stays open;
                // otherwise every region in the dialog's region manager navigates to ViewBlank
                // before the caller's closing callback runs.
                if (!viewModel.CanCloseDialog())
                {
                    e.Cancel();
                    return;
                }
                foreach (var region in subRegionManager.Regions)
                {
                    region.RequestNavigate("ViewBlank");
                }

                closingCallback?.Invoke(s, e);
            };

            return (openedHandler, closingHandler);
        }

        private void AutowireViewModel(object viewOrViewModel)
        {
            // Only views with no DataContext and no AutoWireViewModel value are switched to
            // autowiring, so an explicit false is left as it is.
            if (viewOrViewModel is FrameworkElement element && element.DataContext == null)
            {
                if (ViewModelLocator.GetAutoWireViewModel(element) == null)
                {
                    ViewModelLocator.SetAutoWireViewModel(element, true);
                }
            }
        }
    }
}
