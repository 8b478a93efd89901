/*
 * Shows the service's registered receivers and the receivers found by a network search as two
 * projected lists, and drives search, edit, add and delete. A search feeds progress into
 * SearchProgress, and a nonzero value blocks a new search. Register and Add open the
 * ViewReceiverEdit dialog. Register passes an existing allocation; Add passes a found receiver's
 * detail with either the id of the slot already holding its serial or RecvId 0. Delete removes a
 * receiver through the service, offers a forced delete on failure, and clears that receiver's
 * sequence data. Register, Delete and Add share the isOpened flag, so a press is ignored while
 * another is running.
 */
using FasteningManager.Core;
using FasteningManager.Core.Events;
using FasteningManager.Core.Logger;
using FasteningManager.Core.Mvvm;
using FasteningManager.DataModels.DTOs;
using FasteningManager.Resources.DialogHost;
using FasteningManager.Services.Interfaces;
using MaterialDesignThemes.Wpf;
using Prism.Events;
using Prism.Regions;
using Prism.Services.Dialogs;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using System;
using System.Linq;
using System.Net;
using System.Reactive.Linq;

namespace FasteningManager.Modules.Option.ViewModels
{
    using Resources = FasteningManager.Resources.Properties.Resources;

    /// <summary>
    /// 受信機管理のビューモデル
    /// </summary>
    public class ViewReceiverManagerViewModel : RegionViewModelBase
    {

        #region フィールド

        /// <summary>
        /// 受信機サービス
        /// </summary>
        private readonly IRecvSettingService receiverService;

        /// <summary>
        /// 締結シーケンス管理サービス
        /// </summary>
        private readonly ICollectSequenceManagerService sequenceManagerService;

        /// <summary>
        /// ダイアログが開かれているか
        /// </summary>
        private bool isOpened;

        #endregion

        #region プロパティ

        /// <summary>
        /// 受信機探索 
        /// </summary>
        public ReactiveCommand SearchCommand { get; set; }

        /// <summary>
        /// 登録コマンド
        /// </summary>
        public ReactiveCommand<string> RegisterCommand { get; }

        /// <summary>
        /// 削除コマンド
        /// </summary>
        public ReactiveCommand<string> DeleteCommand { get; }

        /// <summary>
        /// 追加コマンド
        /// </summary>
        public ReactiveCommand<IPAddress> AddCommand { get; }

        /// <summary>
        /// 登録済み受信機一覧
        /// </summary>
        public ReadOnlyReactiveCollection<ReceiverMngListData> LocalReceivers { get; }

        /// <summary>
        /// 探索した受信機一覧
        /// </summary>
        public ReadOnlyReactiveCollection<ReceiverLiveListData> SearchedReceivers { get; }

        /// <summary>
        /// 受信機を探索中か
        /// </summary>
        public ReactiveProperty<bool> IsSearching { get; }

        /// <summary>
        /// 受信機探索の進捗
        /// </summary>
        public ReactiveProperty<double> SearchProgress { get; }

        /// <summary>
        /// 受信機探索ステータステキスト
        /// </summary>
        public ReactiveProperty<string> SearchStatusText { get; }

        /// <summary>
        /// 検索ステータスのアイコン
        /// </summary>
        public ReactiveProperty<bool> SearchingIconVisible { get; }

        /// <summary>
        /// 検索結果ステータスのアイコン
        /// </summary>
        public ReactiveProperty<bool> SearchCompleteIconVisible { get; }

        /// <summary>
        /// 受信機探索完了のスナックバー
        /// </summary>
        public ReactiveProperty<SnackbarMessageQueue> SearchCompleteQueue { get; }

        #endregion

        #region コンストラクタ

        /// <summary>
        /// ビューモデルを生成します
        /// </summary>
        /// <param name="eventAggregator">集約イベント</param>
        /// <param name="receiverService">受信機サービス</param>
        /// <param name="sequenceManagerService">締結シーケンス管理サービス</param>
        /// <param name="dialogService">ダイアログサービス</param>
        /// <param name="logger">ロガー</param>
        public ViewReceiverManagerViewModel(IEventAggregator eventAggregator, IRecvSettingService receiverService, ICollectSequenceManagerService sequenceManagerService, IMaterialDesignDialogService dialogService, ILogger logger)
            : base(eventAggregator, dialogService, logger)
        {
            this.receiverService = receiverService;
            this.sequenceManagerService = sequenceManagerService;

            var target_lc = receiverService.LocalReceiverList;
            var target_lv = receiverService.LiveReceiverList;
            // Each registered allocation becomes a row whose RecvNo is the RcvMngColMngReceiver
            // label followed by RecvId; for RecvId 3 that is the label then "3". Both projections
            // follow additions and removals in the service collections.
            this.LocalReceivers = target_lc.ToReadOnlyReactiveCollection(x => new ReceiverMngListData{ RecvNo = string.Format("{0}{1}", Resources.RcvMngColMngReceiver, x.RecvId), RecvName = x.Detail.RecvName, ModelName = x.Detail.ModelName,
                Uri = x.Detail.Uri, Serial = x.Detail.Serial, IP = x.Detail.IpAddr, LoginId = x.Detail.UserId }).AddTo(this.disposables);
            this.SearchedReceivers = target_lv.ToReadOnlyReactiveCollection(x => new ReceiverLiveListData { RecvName = x.RecvName, ModelName = x.ModelName,
                Uri = x.Uri, Serial = x.Serial, IP = x.IpAddr, LoginId = x.UserId }).AddTo(this.disposables);
            this.IsSearching = new ReactiveProperty<bool>().AddTo(this.disposables);
            this.SearchProgress = new ReactiveProperty<double>().AddTo(this.disposables);
            this.SearchStatusText = new ReactiveProperty<string>().AddTo(this.disposables);
            this.SearchingIconVisible = new ReactiveProperty<bool>().AddTo(this.disposables);
            this.SearchCompleteIconVisible = new ReactiveProperty<bool>().AddTo(this.disposables);
            // One queue instance is created here and receives the completion message of each
            // search.
            this.SearchCompleteQueue = new ReactiveProperty<SnackbarMessageQueue>(new SnackbarMessageQueue()).AddTo(this.disposables);
            this.SearchCommand = new ReactiveCommand().WithSubscribe(SearchReceivers).AddTo(this.disposables);
            this.RegisterCommand = new ReactiveCommand<string>().WithSubscribe(Register).AddTo(this.disposables);
            this.DeleteCommand = new ReactiveCommand<string>().WithSubscribe(Delete).AddTo(this.disposables);
            this.AddCommand = new ReactiveCommand<IPAddress>().WithSubscribe(Add).AddTo(this.disposables);
            // Refreshes requested elsewhere through this event reload the registered list; the
            // subscription is removed in OnNavigatedFrom.
            this.eventAggregator.GetEvent<RefreshLocalReceiversEvent>().Subscribe(RefreshLocalReceivers);
        }

        #endregion

        #region メソッド

        /// <summary>
        /// 受信機に遷移した時の処理
        /// </summary>
        /// <param name="navigationContext">ナビゲーションコンテキスト</param>
        public override void OnNavigatedTo(NavigationContext navigationContext)
        {
            LogInfo("[画面]表示", nameof(OnNavigatedTo));
            base.OnNavigatedTo(navigationContext);
            // Entering the view discards earlier search results and reloads the registered
            // receivers before showing them.
            receiverService.ClearLiveReceivers();
            receiverService.RefreshLocalReceivers();
            eventAggregator.GetEvent<DbWatchVisibleEvent>().Publish(false);
        }

        /// <summary>
        /// 受信機に遷移する前の処理
        /// </summary>
        /// <param name="navigationContext">ナビゲーションコンテキスト</param>
        public override void OnNavigatedFrom(NavigationContext navigationContext)
        {
            LogInfo("[画面]終了", nameof(OnNavigatedFrom));
            // Unsubscribes first, so a refresh event published after leaving no longer reaches
            // this instance.
            this.eventAggregator.GetEvent<RefreshLocalReceiversEvent>().Unsubscribe(RefreshLocalReceivers);
            base.OnNavigatedFrom(navigationContext);
        }

        /// <summary>
        /// 登録済み受信機を更新する
        /// </summary>
        private void RefreshLocalReceivers()
        {
            receiverService.RefreshLocalReceivers();
            // The status text is rewritten only after a search has started, that is, while it is
            // non-empty. The text matches IsSearching at that moment.
            if (!string.IsNullOrEmpty(SearchStatusText.Value))
            {
                SearchStatusText.Value = IsSearching.Value ? Resources.RcvMngLblLiveSearching : Resources.RcvMngLblLiveSearchCompleted;
            }
        }

        /// <summary>
        /// 受信機の探索
        /// </summary>
        private async void SearchReceivers()
        {
            LogInfo("[押下]受信機探索ボタン", nameof(SearchReceivers));
            // A nonzero SearchProgress means a search is still running. The finally block resets
            // it to 0 so the next search can start.
            if (SearchProgress.Value > 0)
            {
                return;
            }
            // Clears earlier live results, switches the icons to searching and sets the status
            // text before the search begins.
            receiverService.ClearLiveReceivers();
            SearchingIconVisible.Value = true;
            SearchCompleteIconVisible.Value = false;
            SearchStatusText.Value = Resources.RcvMngLblLiveSearching;
            string msg = Resources.RcvMngLiveComplete;
            try
            {
                IsSearching.Value = true;
                // The service reports progress through this callback, which writes straight into
                // SearchProgress.
                await receiverService.SearchLiveReceiversAsync(x => SearchProgress.Value = x);
                // The snackbar is filled only after success. On an exception, msg switches to the
                // failure text and is only logged.
                SearchCompleteQueue.Value.Enqueue(msg);
            }
            catch (Exception)
            {
                msg = Resources.RcvMngLiveFailed;
            }
            finally
            {
                // Runs on success and failure alike, restoring the idle state, the completed icon
                // and the completed text.
                IsSearching.Value = false;
                SearchProgress.Value = 0;
                LogWarn("[スナックバー]" + msg, nameof(SearchReceivers));
                SearchingIconVisible.Value = false;
                SearchCompleteIconVisible.Value = true;
                SearchStatusText.Value = Resources.RcvMngLblLiveSearchCompleted;
            }
        }

        /// <summary>
        /// 登録
        /// </summary>
        /// <param name="recvNoStr">受信機番号文字列</param>
        private async void Register(string recvNoStr)
        {
            LogInfo("[押下]登録ボタン", nameof(Register));
            if (this.isOpened)
            {
                LogWarn("[押下]登録ボタン：2重押下につきキャンセル", nameof(Register));
                return;
            }
            this.isOpened = true;
            // First needs a registered entry with the id obtained from recvNoStr; without one, it
            // throws.
            var alloc = receiverService.LocalReceiverList.First(x => x.RecvId == recvNoStr.GetRecvNo());
            await ShowSubDialog("ViewReceiverEdit", alloc);
            // The dialog's result is ignored here; the list is reloaded whatever the user chose.
            receiverService.RefreshLocalReceivers();
            this.isOpened = false;
        }

        /// <summary>
        /// 削除
        /// </summary>
        /// <param name="recvNoStr">受信機番号文字列</param>
        private async void Delete(string recvNoStr)
        {
            LogInfo("[押下]削除ボタン", nameof(Delete));
            if (this.isOpened)
            {
                LogWarn("[押下]削除ボタン：2重押下につきキャンセル", nameof(Delete));
                return;
            }
            this.isOpened = true;
            ButtonResult ret = await ShowQuestion(string.Empty, Resources.RcvMngDeleteQuestion);
            if (ButtonResult.OK != ret)
            {
                this.isOpened = false;
                return;
            }
            // The service returns true when the delete succeeded.
            bool deleted = await ShowWaiting(receiverService.DeleteLocalReceiver(recvNoStr.GetRecvNo()));
            if (!deleted)
            {
                // After a failed delete, a second question offers a forced delete. Any answer but
                // OK ends here and keeps the entry.
                ret = await ShowQuestion(string.Empty, Resources.RcvMngDeleteFailed);
                if (ButtonResult.OK != ret)
                {
                    LogInfo("[削除]終了", nameof(Delete));
                    this.isOpened = false;
                    return;
                }
                receiverService.DeleteLocalReceiverForce(recvNoStr.GetRecvNo());
            }
            // Runs after a normal or forced delete: the receiver's sequence data is cleared and
            // the list is reloaded.
            sequenceManagerService.Clear(recvNoStr.GetRecvNo());
            receiverService.RefreshLocalReceivers();
            await ShowInfo(string.Empty, Resources.RcvMngDeleteComplete);
            LogInfo("[削除]終了", nameof(Delete));
            this.isOpened = false;
        }

        /// <summary>
        /// 追加
        /// </summary>
        /// <param name="addr">IPアドレス</param>
        private async void Add(IPAddress addr)
        {
            LogInfo("[押下]追加ボタン", nameof(Add));
            if (this.isOpened)
            {
                LogWarn("[押下]追加ボタン：2重押下につきキャンセル", nameof(Add));
                return;
            }
            this.isOpened = true;
            // The found receiver is matched by its address string; First throws if none matches.
            ReceiverDetail live = receiverService.LiveReceiverList.First(x => x.IpAddr.ToString() == addr.ToString());
            ReceiverAllocation alloc = new ReceiverAllocation() { RecvId = 0, Detail = live };
            // A registered entry with the same serial passes its id on, and the slot and IP checks
            // below are skipped.
            var last = receiverService.LocalReceiverList.FirstOrDefault(x => x.Detail.Serial == live.Serial);
            if (last != null)
            {
                //登録済み受信機のシリアルを発見したら、そのまま引き継がれる
                alloc.RecvId = last.RecvId;
            }
            else
            {
                // alloc.RecvId is still 0 from its initializer, so this check runs on every path
                // without a serial match.
                if (alloc.RecvId == 0)
                {
                    // All is true when every slot already has a serial, and also when there are no
                    // entries. Either way nothing can be added: for example, slots with serials
                    // "A" and "B" give RcvMngAddNoMore.
                    if (receiverService.LocalReceiverList.All(x => !string.IsNullOrEmpty(x.Detail.Serial)))
                    {
                        await ShowInfo(string.Empty, Resources.RcvMngAddNoMore);
                        this.isOpened = false;
                        return;
                    }
                }
                // An address already used by a registered receiver is refused before the dialog
                // opens.
                if (receiverService.LocalReceiverList.Any(x => x.Detail.IpAddr.ToString() == live.IpAddr.ToString()))
                {
                    ShowInfo(string.Empty, Resources.RcvRegIpExist);
                    this.isOpened = false;
                    return;
                }
            }
            // With RecvId 0, the editor assigns the first slot without a serial. The same live
            // object is passed as Detail, so the editor's changes land in it.
            IDialogResult ret = await ShowSubDialog("ViewReceiverEdit", alloc);
            if (ret.Result == ButtonResult.OK)
            {
                // Only on OK is that detail removed from the search results; Cancel or Abort
                // leaves it listed.
                receiverService.LiveReceiverList.Remove(live);
            }
            receiverService.RefreshLocalReceivers();
            this.isOpened = false;
        }

        #endregion

    }

}
