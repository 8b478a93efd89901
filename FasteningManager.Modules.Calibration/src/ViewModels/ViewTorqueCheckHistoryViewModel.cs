/*
 * Backs the torque check history dialog for the receive and tool numbers passed in param0 and
 * param1. On opening it loads a TorqueCheck paging grid into a sub region, announces the selection
 * over the event aggregator and subscribes to the grid's reset and check-change events.
 * OnDialogClosed undoes each of these steps. Checked rows arrive as events and are copied into
 * checkedIdList, whose emptiness drives IsRowChecked and so whether DeleteCommand can run. Delete
 * passes a copy of the checked rows to the service and then asks the grid to recount.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;

using Prism.Events;
using Prism.Services.Dialogs;

using Reactive.Bindings;
using Reactive.Bindings.Extensions;

using FasteningManager.Core.Events;
using FasteningManager.Core.Logger;
using FasteningManager.Core.Mvvm;
using FasteningManager.DataModels.DTOs;
using FasteningManager.DataModels.DTOs.Defines;
using FasteningManager.Resources.DialogHost;
using FasteningManager.Services.Interfaces;

namespace FasteningManager.Modules.Calibration.ViewModels
{
    public class ViewTorqueCheckHistoryViewModel : SubDialogViewModelBase
    {
        private readonly IEventAggregator eventAggregator;
        private readonly ITorqueCheckService torqueCheckService;

        /// <summary>
        /// 行チェックフラグ
        /// </summary>
        public ReactiveProperty<bool> IsRowChecked { get; set; }

        /// <summary>
        /// 現在のチェック済みデータ
        /// </summary>
        private ObservableCollection<PageGridCheckedInfo> checkedIdList { get; set; }

        /// <summary>
        /// 削除コマンド
        /// </summary>
        public ReactiveCommand DeleteCommand { get; }

        /// <summary>
        /// OKコマンド
        /// </summary>
        public ReactiveCommand OkCommand { get; }

        /// <summary>
        /// Wires the checked-row list to IsRowChecked and then to DeleteCommand; the subscriptions
        /// end with disposables.
        /// </summary>
        public ViewTorqueCheckHistoryViewModel(
            IEventAggregator eventAggregator,
            ITorqueCheckService torqueCheckService,
            IMaterialDesignDialogService dialogService,
            ILogger logger) : base(dialogService, logger)
        {
            this.eventAggregator = eventAggregator;
            this.torqueCheckService = torqueCheckService;

            // 初期化
            checkedIdList = new ObservableCollection<PageGridCheckedInfo>();
            // Emits checkedIdList.Any() on each collection change. Without an initial value it
            // reads false until the first change, and DeleteCommand can run only while it is true.
            IsRowChecked = checkedIdList.CollectionChangedAsObservable().Select(_ => checkedIdList.Any()).ToReactiveProperty().AddTo(disposables);

            // 削除
            DeleteCommand = IsRowChecked.ToReactiveCommand()
                .WithSubscribe(() => Delete())
                .AddTo(disposables);

            // OK
            OkCommand = new ReactiveCommand()
                .WithSubscribe(() => Close(ButtonResult.OK))
                .AddTo(disposables);
        }

        public override void OnDialogOpened(IDialogParameters parameters)
        {
            // The host entry pushed below is popped in OnDialogClosed, and the grid loaded next is
            // the TorqueCheck type that the reset filter below matches.
            base.OnDialogOpened(parameters);

            // ホーム画面のダイアログ非表示
            DialogHost.Current.Push("TorqueCheckHistory");

            // グリッド表示
            NavigateViewOnSubRegion($"TorqueCheckGridRegion:PagingDataGrid?PageDataGridData={PageDataGridType.TorqueCheck}");

            // 引数取得
            if (!parameters.TryGetValue<int>("param0", out int recv))
            {
                Close();
            }

            if (!parameters.TryGetValue<int>("param1", out int tool))
            {
                Close();
            }

            // IsSelect true announces the open dialog's receive and tool numbers; OnDialogClosed
            // publishes TorqueCheckOpendStopEvent as its counterpart.
            var trg = new TorqueCheckOpenStatus
            {
                ChangeStatus = new SideBarChangedParameter
                {
                    RecvNo = recv,
                    ToolNo = tool,
                    IsSelect = true,
                }
            };
            // サイドバー通知
            eventAggregator.GetEvent<TorqueCheckOpendEvent>().Publish(trg);

            // グリッドからのダウンロード完了通知
            eventAggregator.GetEvent<PagingDataGridResetEvent>().Subscribe(PagingDataGridReset, x => x?.GridType == PageDataGridType.TorqueCheck);
            // Both subscriptions are removed in OnDialogClosed. The reset handler only receives
            // resets whose GridType is TorqueCheck.
            eventAggregator.GetEvent<PagingDataGridCheckChangedEvent>().Subscribe(PagingDataGridCheckChanged);    // 行チェック変更
        }

        /// <summary>
        /// Reverses OnDialogOpened: it pops the host entry, publishes the stop event and
        /// unsubscribes both grid handlers.
        /// </summary>
        public override void OnDialogClosed()
        {
            // ダイアログ表示
            DialogHost.Current.Pop();
            eventAggregator.GetEvent<TorqueCheckOpendStopEvent>().Publish();

            // グリッドからのダウンロード完了通知
            eventAggregator.GetEvent<PagingDataGridResetEvent>().Unsubscribe(PagingDataGridReset);
            eventAggregator.GetEvent<PagingDataGridCheckChangedEvent>().Unsubscribe(PagingDataGridCheckChanged);    // 行チェック変更

            LogInfo("[画面]終了", nameof(OnDialogClosed));

            base.OnDialogClosed();
        }

        /// <summary>
        /// ページグリッドリセット通知
        /// </summary>
        /// <param name="param">更新情報</param>
        private void PagingDataGridReset(PagingDataGridResetParameter param)
        {
            // チェック解除
            IsRowChecked.Value = false;
        }

        /// <summary>
        /// 行選択変更ハンドル
        /// </summary>
        /// <param name="checkedList">チェック済みデータ</param>
        private void PagingDataGridCheckChanged(System.Collections.Generic.IEnumerable<PageGridCheckedInfo> checkedList)
        {
            // The list is replaced with the event's contents rather than merged; the change
            // notifications recompute IsRowChecked from the resulting list.
            checkedIdList.Clear();
            checkedIdList.AddRange(checkedList);
        }

        /// <summary>
        /// 削除ボタン押下
        /// </summary>
        private async void Delete()
        {
            // Cancelling the question returns before any data changes.
            LogInfo("[押下]データ削除ボタン", nameof(Delete));

            // 確認ダイアログ
            ButtonResult ret = await ShowQuestion(string.Empty, FasteningManager.Resources.Properties.Resources.DeleteQuestion);

            if (ret != ButtonResult.OK)
            {
                LogInfo("[削除]キャンセル(確認)", nameof(Delete));
                return;
            }

            // ちらつき防止
            await Task.Delay(100);

            bool isDelete = false;
            try
            {
                LogInfo("[削除]開始", nameof(Delete));

                // 削除
                torqueCheckService.Delete(checkedIdList.ToList());
                // ToList hands the service a copy, so check changes during the call do not alter
                // what it receives. If Delete throws, isDelete stays false.
                isDelete = true;

                LogInfo("[削除]終了", nameof(Delete));
            }
            catch (Exception ex)
            {
                // After success and failure alike, the TorqueCheck grid is asked to recount and
                // the result message is shown.
                LogError("[削除]失敗", ex, nameof(Delete));
            }

            // 件数再取得
            eventAggregator.GetEvent<PagingDataGridTotalRefreshEvent>().Publish(PageDataGridType.TorqueCheck);

            // メッセージ表示
            await ShowInfo(string.Empty, isDelete ? FasteningManager.Resources.Properties.Resources.DeleteComplete : FasteningManager.Resources.Properties.Resources.DeleteNg);
        }
    }
}
