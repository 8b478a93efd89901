/*
 * Runs a data collection through IDataCollectService inside a dialog and shows its progress. On
 * opening, it pushes a DialogHost entry, picks a progress format from the requested collection
 * kinds, takes the maximum from the service and then awaits the collection on the UI dispatcher.
 * Each progress callback updates Value and Progress. When the collection returns or throws,
 * RequestClose is raised with Yes or No and a "CollectResult" message, and closing pops the
 * DialogHost entry. Cancel only asks the service to stop, so the dialog still closes through the
 * collection's own result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using FasteningManager.Core.Logger;
using FasteningManager.Core.Mvvm;
using FasteningManager.DataModels;
using FasteningManager.Resources.DialogHost;
using FasteningManager.Resources.Properties;
using FasteningManager.Services.Interfaces;
using Prism.Events;
using Prism.Ioc;
using Prism.Regions;
using Prism.Services.Dialogs;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;

namespace FasteningManager.Modules.WorkingHistory.ViewModels
{
    public class ViewDataCollectViewModel : RegionViewModelBase,IDialogAware
    {
        private readonly IDataCollectService dataCollectService;

        public string Title => String.Empty;
        public event Action<IDialogResult> RequestClose;

        public ReactiveCommand CancelCommand { get; set; }

        public ReactiveProperty<string> Format { get; set; }
        public ReactiveProperty<int> Maximum { get; set; }
        public ReactiveProperty<int> Value { get; set; }
        public ReactiveProperty<string> Progress { get; set; }


        public ViewDataCollectViewModel(IEventAggregator eventAggregator,IDataCollectService dataCollectService, IMaterialDesignDialogService dialogService, ILogger logger) : base(eventAggregator, dialogService, logger)
        {
            this.dataCollectService = dataCollectService;

            Format = new ReactiveProperty<string>().AddTo(disposables);
            Maximum = new ReactiveProperty<int>(0).AddTo(disposables);
            Value = new ReactiveProperty<int>(0).AddTo(disposables);
            Progress = new ReactiveProperty<string>().AddTo(disposables);

            CancelCommand = new ReactiveCommand().WithSubscribe(CancelDataCollect).AddTo(disposables);

        }

        public bool CanCloseDialog()
        {
            return true;
        }

        public void OnDialogClosed()
        {
            DialogHost.Current.Pop();
            LogInfo("[画面]終了");
        }

        public async void OnDialogOpened(IDialogParameters parameters)
        {
            LogInfo("[画面]開始");

            DialogHost.Current.Push("DataCollect");

            // The collection kinds arrive under the "param0" key as a List<DataCollectKind>.
            var collectKinds = parameters.TryGetValue<List<DataCollectKind>>("param0", out var param) ? param : null;
            if (collectKinds.Any(x => x.Equals(DataCollectKind.TighteningHistory)))
                Format.Value = Resources.Properties.Resources.CollectionProgressTools;
            // When both kinds are requested, this check runs last, so the controllers format
            // replaces the tools format.
            if (collectKinds.Any(x => x.Equals(DataCollectKind.ActionLog)))
                Format.Value = Resources.Properties.Resources.CollectionProgressControllers;

            // Falls back to a plain count when no known kind was requested, so Value 3 and Maximum
            // 10 show "3/10".
            if (Format.Value == null)
                Format.Value = "{0}/{1}";

            Maximum.Value = dataCollectService.GetMaximum(collectKinds);
            Value.Value = 0;
            // Shows the starting state, "0" out of the maximum, before any callback arrives.
            Progress.Value = string.Format(Format.Value, Value.Value, Maximum.Value);

            // The collection and its error handling both run inside the dispatcher lambda, so an
            // exception from StartDataCollect is caught here and not in the caller.
            await Application.Current.Dispatcher.InvokeAsync(async () =>
            {
                // データ収集
                try
                {
                    await StartDataCollect(collectKinds);
                }
                catch (Exception ex)
                {
                    // A failure thrown by the collection closes the dialog as a failed run.
                    LogError("[画面]データ取得失敗", ex);
                    RequestClose?.Invoke(new DialogResult(ButtonResult.No, new DialogParameters { { "CollectResult", Resources.Properties.Resources.CollectionNg } }));
                }
            });
        }

        private async Task StartDataCollect(List<DataCollectKind> collectKinds)
        {
            // The callback gets the current count x and rebuilds the progress text from it,
            // keeping Maximum as set on opening.
            var resultDataCollect = await dataCollectService.WindowAsync((x) => 
            { 
                Value.Value = x;
                Progress.Value = string.Format(Format.Value ,Value.Value, Maximum.Value);
            }, collectKinds);

            LogInfo($"[画面]データ取得終了");

            ButtonResult dialogResult;

            // Only Success counts as Yes, so a cancelled or failed run both close with No.
            if (resultDataCollect == DataCollectResult.Success)
                dialogResult = ButtonResult.Yes;
            else
                dialogResult = ButtonResult.No;

            LogInfo($"[画面] 処理を終了します");
            // Success maps to the complete message, NoProcessing to the cancel message and any
            // other result to the failure message.
            var message = resultDataCollect == DataCollectResult.Success ? Resources.Properties.Resources.CollectionComplete
                        : resultDataCollect == DataCollectResult.NoProcessing ? Resources.Properties.Resources.CollectionCancel : Resources.Properties.Resources.CollectionNg;
            RequestClose?.Invoke(new DialogResult(dialogResult, new DialogParameters { { "CollectResult", message } }));
        }


        private void CancelDataCollect()
        {
            LogInfo($"[押下]キャンセルボタン");
            // The returned task is not awaited, so the command returns at once and the dialog
            // closes only when WindowAsync finishes.
            dataCollectService.CancelAsync();
        }
    }
}
