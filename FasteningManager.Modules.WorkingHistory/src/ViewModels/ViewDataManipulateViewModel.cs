/*
 * Runs one delete or CSV-output operation on checked rows of the tightening or error-log history
 * while a wait dialog with a Cancel button is shown. OnDialogOpened reads the screen type,
 * command, checked rows, output file and CSV format from the dialog parameters. It picks the
 * matching service call through SelectExecuteInfo and stores it in ExecuteManipulate.
 * ActualManipulate then runs that stored action on a worker thread and closes the dialog with OK
 * on success or Abort on failure. A missing row list, or a type and command pair with no match,
 * closes the dialog with Abort after an info message.
 */
using Prism.Events;
using Prism.Services.Dialogs;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using FasteningManager.Core.Logger;
using FasteningManager.Core.Mvvm;
using FasteningManager.DataModels.DTOs;
using FasteningManager.DataModels.DTOs.Defines;
using FasteningManager.Resources.DialogHost;
using FasteningManager.Resources.Properties;
using FasteningManager.Services.Interfaces;

namespace FasteningManager.Modules.WorkingHistory.ViewModels
{
    /// <summary>
    /// 結果履歴操作ダイアログモデルクラス
    /// </summary>
    public class ViewDataManipulateViewModel : RegionViewModelBase, IDialogAware
    {
        private readonly ITtngHistoryService ttngHistoryService;
        private readonly IErrorHistoryService errorHistoryService;
        /// <summary>
        /// Service call chosen in OnDialogOpened; it must be assigned before ActualManipulate
        /// invokes it.
        /// </summary>
        private Action ExecuteManipulate;

        public string Title => string.Empty;

        public event Action<IDialogResult> RequestClose;

        /// <summary>キャンセルコマンド</summary>
        public ReactiveCommand CancelCommand { get; set; }
        /// <summary>ボタン種別</summary>
        public ReactiveProperty<MsgboxButtonType> ButtonType { get; set; }
        /// <summary>件名</summary>
        public ReactiveProperty<string> Subject { get; set; }
        /// <summary>内容</summary>
        public ReactiveProperty<string> Message { get; set; }
        /// <summary>備考</summary>
        public ReactiveProperty<string> Annotation { get; set; }
        /// <summary>OkButtonのテキスト</summary>
        public ReactiveProperty<string> OkButtonText { get; set; }
        /// <summary>NgButtonのテキスト</summary>
        public ReactiveProperty<string> NgButtonText { get; set; }
        /// <summary>CancelButtonのテキスト</summary>
        public ReactiveProperty<string> CancelButtonText { get; set; }

        public ReactiveProperty<double> ProgressValue { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="eventAggregator"></param>
        /// <param name="dialogService"></param>
        /// <param name="logger"></param>
        public ViewDataManipulateViewModel(
            IEventAggregator eventAggregator,
            ITtngHistoryService ttngHistoryService,
            IErrorHistoryService errorHistoryService,
            IMaterialDesignDialogService dialogService,
            ILogger logger)
            : base(eventAggregator, dialogService, logger)
        {
            this.ttngHistoryService = ttngHistoryService;
            this.errorHistoryService = errorHistoryService;

            // Each reactive property and command is registered in the disposables collection
            // inherited from the base class.
            ButtonType = new ReactiveProperty<MsgboxButtonType>().AddTo(disposables);
            Subject = new ReactiveProperty<string>().AddTo(disposables);
            Message = new ReactiveProperty<string>().AddTo(disposables);
            Annotation = new ReactiveProperty<string>().AddTo(disposables);
            OkButtonText = new ReactiveProperty<string>().AddTo(disposables);
            NgButtonText = new ReactiveProperty<string>().AddTo(disposables);
            CancelButtonText = new ReactiveProperty<string>().AddTo(disposables);
            ProgressValue = new ReactiveProperty<double>(0, ReactivePropertyMode.Default).AddTo(disposables);

            CancelCommand = new ReactiveCommand().WithSubscribe(CancelDataManipulate).AddTo(disposables);
        }

        public bool CanCloseDialog() => true;

        ///<summary>ダイアログを開く際に呼ばれる</summary>
        public async void OnDialogOpened(IDialogParameters parameters)
        {
            LogInfo($"[画面]開始");

            // Pushed here and popped in OnDialogClosed, so each open has a matching Pop.
            DialogHost.Current.Push("DataManipulate");

            // The dialog starts as a wait message with only a Cancel button, before any parameter
            // is checked.
            ButtonType.Value = MsgboxButtonType.Cancel;
            Message.Value = Resources.Properties.Resources.CmnWaitDlgMsgWaiting;
            CancelButtonText.Value = Resources.Properties.Resources.CmnQuestionDlgBtnCancel;

            // Missing param0, param1, param3 or param4 fall back to the enum default or an empty
            // file name; only param2, the checked rows, is required.
            var type = parameters.TryGetValue("param0", out PageDataGridType tmpType) ? tmpType : default(PageDataGridType);
            var command = parameters.TryGetValue("param1", out PageDataGridCommand tmpCommand) ? tmpCommand : default(PageDataGridCommand);
            // Without the checked-row list nothing can run, so an info message is shown and the
            // dialog closes with Abort before any service is touched.
            if (!parameters.TryGetValue("param2", out IEnumerable<PageGridCheckedInfo> checkedIdList))
            {
                await ShowInfo(string.Empty, Resources.Properties.Resources.DeleteNg);
                RequestClose?.Invoke(new DialogResult(ButtonResult.Abort));
                return;
            }
            var file = parameters.TryGetValue<string>("param3", out string tmpFile) ? tmpFile : string.Empty;
            var csvFormat = parameters.TryGetValue("param4", out CsvFormat tmpFormat) ? tmpFormat : default(CsvFormat);

            LogWarn($"[画面]パラメータ [{type},{command},{(checkedIdList?.Count())},{file}]");

            // Null means the type and command pair matches no entry in the table, for example a
            // command value other than Delete or Output.
            var executeInfo = SelectExecuteInfo(type, command, checkedIdList, file, csvFormat);

            if (executeInfo == null)
            {
                await ShowInfo(string.Empty, Resources.Properties.Resources.DeleteNg);
                RequestClose?.Invoke(new DialogResult(ButtonResult.Abort));
                LogWarn($"[画面]中断:処理内容選択不可");
                return;
            }

            // Keeps the chosen action in a field that ActualManipulate reads later.
            ExecuteManipulate = executeInfo.ExceuteCommand;
            // ActualManipulate starts on the UI dispatcher; inside it, the operation itself moves
            // to the thread pool and the dialog closes once that work ends.
            await Application.Current.Dispatcher.InvokeAsync(new Action(() => { ActualManipulate(type, command); }));
        }

        ///<summary>ダイアログを閉じる際に呼ばれる</summary>
        public void OnDialogClosed()
        {
            DialogHost.Current.Pop();

            LogInfo($"[画面]終了");
        }

        /// <summary>
        /// 実処理
        /// </summary>
        /// <param name="type"></param>
        /// <param name="command"></param>
        /// <returns></returns>
        private async Task ActualManipulate(PageDataGridType type, PageDataGridCommand command)
        {
            LogInfo($"[{(command == PageDataGridCommand.Delete ? "削除" : "CSV出力")}]開始 [{type}]");

            // Waits one second before the operation starts, so the wait dialog stays up at least
            // that long.
            await Task.Delay(1000);

            // Stays false unless ExecuteManipulate returns without throwing.
            var result = false;

            // The service call runs on a thread-pool thread; the lambda captures result, which is
            // read only after this await completes.
            await Task.Run(() =>
            {
                try
                {
                    ExecuteManipulate();

                    result = true;

                    LogInfo($"[{(command == PageDataGridCommand.Delete ? "削除" : "CSV出力")}]終了 [{type}]");
                }
                catch (Exception e)
                {
                    // The exception is logged and not rethrown; result remains false, so the
                    // dialog closes with Abort.
                    LogError($"[{(command == PageDataGridCommand.Delete ? "削除" : "CSV出力")}]失敗 [{type}]", e);
                }
            });

            // OK reports success to the caller; Abort reports a failed operation.
            RequestClose?.Invoke(new DialogResult(result ? ButtonResult.OK : ButtonResult.Abort));
        }

        /// <summary>
        /// キャンセルコマンド実行
        /// </summary>
        private void CancelDataManipulate()
        {
            LogInfo("[押下]キャンセルボタン");
        }

        /// <summary>
        /// 処理内容選択
        /// </summary>
        private ManipulateInfo SelectExecuteInfo(PageDataGridType type, PageDataGridCommand command, IEnumerable<PageGridCheckedInfo> checkedIdList, string file, CsvFormat csvFormat)
        {
            // Each lambda captures the arguments but calls its service only when invoked, and the
            // checked list is copied with ToList at that moment; a null list is passed on as null.
            ManipulateInfo[] infos =
            {
                new ManipulateInfo(PageDataGridType.Tightening, PageDataGridCommand.Delete, () => ttngHistoryService.Delete(checkedIdList?.ToList())),
                new ManipulateInfo(PageDataGridType.Tightening, PageDataGridCommand.Output, () => ttngHistoryService.Output(file, checkedIdList?.ToList(), csvFormat)),
                new ManipulateInfo(PageDataGridType.ErrorLog, PageDataGridCommand.Delete, () => errorHistoryService.Delete(checkedIdList?.ToList())),
                new ManipulateInfo(PageDataGridType.ErrorLog, PageDataGridCommand.Output, () => errorHistoryService.Output(file, checkedIdList?.ToList(), csvFormat))
            };
            // Returns the entry that matches both type and command, or null; for example ErrorLog
            // with Output yields the fourth entry, which calls errorHistoryService.Output(file,
            // list, csvFormat).
            return infos.Where(x => x.Type == type).FirstOrDefault(x => x.Command == command);
        }

        /// <summary>処理内容情報クラス</summary>
        private sealed class ManipulateInfo
        {
            /// <summary>
            /// Pairs a screen type and command with the action to run; the constructor only stores
            /// them and runs nothing.
            /// </summary>
            public ManipulateInfo(PageDataGridType type, PageDataGridCommand command, Action exceuteCommand)
            {
                Type = type;
                Command = command;
                ExceuteCommand = exceuteCommand;
            }

            /// <summary>画面種別</summary>
            public PageDataGridType Type { get; }
            /// <summary>操作種別</summary>
            public PageDataGridCommand Command { get; }
            /// <summary>実行処理</summary>
            public Action ExceuteCommand { get; }
        }
    }
}
