/*
 * Edits one receiver allocation in a Prism dialog. The constructor derives IpAddress and User from
 * ReceiverAlloc and writes each edit back into that allocation's Detail. Password lives only in
 * this view model. OnDialogOpened replaces ReceiverAlloc with the passed allocation, which
 * re-seeds the fields, and gives a zero RecvId the first registered slot without a serial.
 * Register asks for confirmation, sends the id, detail and password to the service under a waiting
 * dialog, reports the outcome and closes with OK or Abort. The isClosing flag is shared by
 * Register and Close, so a second press is ignored once closing has begun.
 */
using FasteningManager.Core.Logger;
using FasteningManager.Core.Mvvm;
using FasteningManager.DataModels.DTOs;
using FasteningManager.Resources.DialogHost;
using FasteningManager.Services.Interfaces;
using Prism.Events;
using Prism.Services.Dialogs;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Net;
using System.Reactive.Linq;

namespace FasteningManager.Modules.Option.ViewModels
{
    using Resources = FasteningManager.Resources.Properties.Resources;

    /// <summary>
    /// 受信機編集のビューモデル
    /// </summary>
    public class ViewReceiverEditViewModel : RegionViewModelBase, IDialogAware
    {

        #region フィールド

        /// <summary>
        /// 受信機サービス
        /// </summary>
        private readonly IRecvSettingService receiverService;

        /// <summary>
        /// 画面を終了しているか
        /// </summary>
        private bool isClosing;

        #endregion

        #region プロパティ

        /// <summary>
        /// タイトル
        /// </summary>
        public string Title => string.Empty;

        /// <summary>
        /// 画面終了のリクエストイベント
        /// </summary>
        public event Action<IDialogResult> RequestClose;

        /// <summary>
        /// 登録
        /// </summary>
        public ReactiveCommand RegisterCommand { get; }

        /// <summary>
        /// 閉じる
        /// </summary>
        public ReactiveCommand CloseCommand { get; }

        /// <summary>
        /// 受信機
        /// </summary>
        public ReactiveProperty<ReceiverAllocation> ReceiverAlloc { get; }

        /// <summary>
        /// IPアドレス編集の可否
        /// </summary>
        public ReadOnlyReactivePropertySlim<bool> IsEnabledIpEdit { get; }

        /// <summary>
        /// IPアドレス
        /// </summary>
        [RegularExpression(@"^(([1-9]?[0-9]|1[0-9]{2}|2[0-4][0-9]|25[0-5])\.){3}([1-9]?[0-9]|1[0-9]{2}|2[0-4][0-9]|25[0-5])$", ErrorMessageResourceName = nameof(Resources.RcvRegIpValidFmtNg), ErrorMessageResourceType = typeof(Resources))]
        public ReactiveProperty<string> IpAddress { get; }

        /// <summary>
        /// アカウント名
        /// </summary>
        [RegularExpression(@"^((?!.*root)[0-9a-zA-Z]+)|([0-9a-zA-Z]+root[0-9a-zA-Z]*)|(root[0-9a-zA-Z]+)$", ErrorMessageResourceName = nameof(Resources.RcvRegUserValidFmtNg), ErrorMessageResourceType = typeof(Resources))]
        public ReactiveProperty<string> User { get; }

        /// <summary>
        /// パスワード
        /// </summary>
        [RegularExpression(@"^((?=.*[a-z])(?=.*[A-Z])(?=.*[0-9])|(?=.*[a-z])(?=.*[A-Z])(?=.*[~!@#$%\^&*()_+\\|}{\]\[<>.,/?`])|(?=.*[a-z])(?=.*[0-9])(?=.*[~!@#$%\^&*()_+\\|}{\]\[<>.,/?`])|(?=.*[A-Z])(?=.*[0-9])(?=.*[~!@#$%\^&*()_+\\|}{\]\[<>.,/?`]))([a-zA-Z0-9~!@#$%\^&*()_+\\|}{\]\[<>.,/?`]){8,}$", ErrorMessageResourceName = nameof(Resources.PassAuthValidFmtNg), ErrorMessageResourceType = typeof(Resources))]
        public ReactiveProperty<string> Password { get; }

        #endregion

        #region コンストラクタ

        /// <summary>
        /// ビューモデルを生成します
        /// </summary>
        /// <param name="eventAggregator">集約イベント</param>
        /// <param name="receiverService">受信機サービス</param>
        /// <param name="dialogService">ダイアログサービス</param>
        /// <param name="logger">ロガー</param>
        public ViewReceiverEditViewModel(IEventAggregator eventAggregator, IRecvSettingService receiverService, IMaterialDesignDialogService dialogService, ILogger logger)
             : base(eventAggregator, dialogService, logger)
        {
            this.receiverService = receiverService;

            this.ReceiverAlloc = new ReactiveProperty<ReceiverAllocation>(new ReceiverAllocation()).AddTo(this.disposables);
            // The IP field is editable only while the allocation still holds IPAddress.None, so a
            // receiver that already has an address keeps it.
            this.IsEnabledIpEdit = this.ReceiverAlloc.Select(x => x.Detail.IpAddr == IPAddress.None).ToReadOnlyReactivePropertySlim(false).AddTo(this.disposables);
            this.IpAddress = this.ReceiverAlloc.Select(x => x.Detail.IpAddr == IPAddress.None ? string.Empty : x.Detail.IpAddr.ToString()).ToReactiveProperty<string>().SetValidateAttribute(() => this.IpAddress).SetValidateNotifyError(x =>
            {
                // The duplicate check runs only while editing is enabled, because a locked address
                // belongs to an entry already in LocalReceiverList and would match itself.
                // Addresses are compared as strings.
                return !this.IsEnabledIpEdit.Value || !receiverService.LocalReceiverList.Any(y => y.Detail.IpAddr.ToString() == x) ? null : Resources.RcvRegIpExist;
            }).AddTo(this.disposables);
            // Each change is written back into the current Detail. Text that does not parse,
            // including empty text, stores IPAddress.None.
            this.IpAddress.Subscribe(x => ReceiverAlloc.Value.Detail.IpAddr = IPAddress.TryParse(x, out IPAddress ip) ? ip : IPAddress.None).AddTo(this.disposables);
            // User mirrors Detail.UserId and is checked against the alphanumeric pattern on the
            // property. The next line writes every edit back.
            this.User = this.ReceiverAlloc.Select(x => x.Detail.UserId).ToReactiveProperty<string>().SetValidateAttribute(() => this.User).AddTo(this.disposables);
            this.User.Subscribe(x => ReceiverAlloc.Value.Detail.UserId = x).AddTo(this.disposables);
            // Password starts empty and is never read from the allocation. Its pattern needs at
            // least 8 letters, digits or listed symbols, drawn from at least three of the classes
            // lower case, upper case, digit and symbol. For example, "abcDEF12" passes and
            // "abcdefgh" fails.
            this.Password = new ReactiveProperty<string>().SetValidateAttribute(() => this.Password).AddTo(this.disposables);
            // Six flags are combined: each field being empty and each field having errors. The
            // command is enabled only when all six are false, so it stays disabled until a
            // password is typed.
            this.RegisterCommand = new[] { this.IpAddress.Select(x => string.IsNullOrEmpty(x)), this.User.Select(x => string.IsNullOrEmpty(x)), this.Password.Select(x => string.IsNullOrEmpty(x)), this.IpAddress.ObserveHasErrors, this.User.ObserveHasErrors, this.Password.ObserveHasErrors }.CombineLatestValuesAreAllFalse().ToReactiveCommand().WithSubscribe(this.Register).AddTo(this.disposables);
            this.CloseCommand = new ReactiveCommand().WithSubscribe(this.Close).AddTo(this.disposables);
        }

        #endregion

        #region メソッド

        /// <summary>
        /// ダイアログを終了できるかどうかを判断する
        /// </summary>
        public bool CanCloseDialog()
        {
            // Closing is never refused here; repeated presses are guarded by isClosing instead.
            return true;
        }

        /// <summary>
        /// ダイアログを終了する場合に呼ばれる
        /// </summary>
        public void OnDialogClosed()
        {
            // Pops the "ReceiverEdit" entry pushed in OnDialogOpened, so the two calls must stay
            // paired.
            DialogHost.Current.Pop();
            LogInfo("[画面]終了", nameof(OnDialogClosed));
        }

        /// <summary>
        /// ダイアログを開く時に呼ばれる
        /// </summary>
        /// <param name="parameters">ダイアログのパラメータ</param>
        public void OnDialogOpened(IDialogParameters parameters)
        {
            LogInfo("[画面]開始", nameof(OnDialogOpened));
            DialogHost.Current.Push("ReceiverEdit");
            // Assigning a new value re-runs the Select chains from the constructor, so IpAddress,
            // User and IsEnabledIpEdit now reflect the passed allocation.
            this.ReceiverAlloc.Value = parameters.TryGetValue("param0", out ReceiverAllocation alloc) ? alloc : null;
            // RecvId 0 marks an allocation not yet tied to a slot. It takes the first registered
            // entry whose Serial is empty: with entries 1 ("A"), 2 ("") and 3 (""), it becomes 2.
            // If there is no such entry, it stays 0.
            if (this.ReceiverAlloc.Value.RecvId == 0)
            {
                var last = receiverService.LocalReceiverList.FirstOrDefault(x => string.IsNullOrEmpty(x.Detail.Serial));
                this.ReceiverAlloc.Value.RecvId = last != null ? last.RecvId : 0;
            }
        }

        /// <summary>
        /// 登録
        /// </summary>
        private async void Register()
        {
            LogInfo("[押下]登録ボタン", nameof(Register));
            if (this.isClosing)
            {
                LogWarn("[押下]OKボタン：2重押下につきキャンセル", nameof(Register));
                return;
            }
            // The flag is set before any await, so a press during the confirmation is ignored.
            this.isClosing = true;
            var result = await ShowQuestion(string.Empty, Resources.RcvRegConnectQuestion);
            if (ButtonResult.OK != result)
            {
                // Declining clears the flag so the user can try again.
                this.isClosing = false;
                return;
            }
            // The service returns true when registration succeeded. ShowWaiting keeps a waiting
            // dialog up while that task runs.
            bool updated = await ShowWaiting(receiverService.RegisterLocalReceiver(this.ReceiverAlloc.Value.RecvId, this.ReceiverAlloc.Value.Detail, this.Password.Value));
            // When the wait was aborted, the method returns without a message or RequestClose, and
            // isClosing stays true.
            if (DialogHost.isAbort)
            {
                return;
            }
            await ShowInfo(string.Empty, updated ? Resources.RcvRegConnectComplete : Resources.RcvRegConnectFailed);
            // OK on success and Abort on failure. The manager's Add drops the searched receiver
            // only on OK.
            this.RequestClose?.Invoke(new DialogResult(updated ? ButtonResult.OK : ButtonResult.Abort));
        }

        /// <summary>
        /// 閉じる
        /// </summary>
        private void Close()
        {
            LogInfo("[押下]閉じるボタン", nameof(Close));
            if (this.isClosing)
            {
                LogWarn("[押下]閉じるボタン：2重押下につきキャンセル", nameof(Close));
                return;
            }
            // Sharing isClosing with Register means Close is ignored while a registration is in
            // progress.
            this.isClosing = true;
            this.RequestClose?.Invoke(new DialogResult(ButtonResult.Cancel));
        }

        #endregion

    }

}
