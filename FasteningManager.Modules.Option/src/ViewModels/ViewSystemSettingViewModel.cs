/*
 * Backs the system settings dialog, which edits language, torque unit and waveform saving.
 * OnDialogOpened pushes the "SystemSetting" dialog host entry and loads current values from the
 * language and config services, and OnDialogClosed pops it again. The apply command asks for
 * confirmation, then writes torque unit, waveform setting and culture, publishes refresh events
 * and requests close with OK. The cancel command requests close with Cancel. Both commands share
 * the isClosing flag, so a second press while a close is underway is ignored.
 */
using FasteningManager.Core.Logger;
using FasteningManager.Core.Misc;
using FasteningManager.Core.Mvvm;
using FasteningManager.DataModels.DTOs.Defines;
using FasteningManager.Resources.Config;
using FasteningManager.Resources.DialogHost;
using FasteningManager.Resources.Lang;
using FasteningManager.Resources.Properties;
using FasteningManager.Services.Interfaces;
using Prism.Events;
using Prism.Services.Dialogs;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using System;
using FasteningManager.Core.Events;

namespace FasteningManager.Modules.Option.ViewModels
{
    /// <summary>
    /// システム設定 :: MVVM
    /// </summary>
    public class ViewSystemSettingViewModel : RegionViewModelBase, IDialogAware
    {
        // 閉じる状態フラグ
        private bool isClosing;

        // タイトル
        public string Title => string.Empty;

        /// <summary>
        /// Raised with OK after a successful apply, or with Cancel from the cancel command; the
        /// null-conditional calls make it a no-op when nothing has subscribed.
        /// </summary>
        public event Action<IDialogResult> RequestClose;

        // プロパティー
        public ReactiveProperty<LanguageType> Language { get; set; }
        public ReactiveProperty<TorqueUnitType> TorqueUnit { get; set; }
        public ReactiveProperty<WaveSaveType> WaveSave { get; set; }

        // コマンド
        public ReactiveCommand ApplyCommand { get; }
        public ReactiveCommand CancelCommand { get; }

        /// <summary>
        /// コンストラクター
        /// </summary>
        /// <param name="eventAggregator">PrismのEvent</param>
        /// <param name="dialogService">汎用ダイアログサービス</param>
        /// <param name="logger">ロガー</param>
        public ViewSystemSettingViewModel(IEventAggregator eventAggregator, IMaterialDesignDialogService dialogService, ILogger logger) : base(eventAggregator, dialogService, logger)
        {
            // Properties and commands are added to disposables so they are released together with
            // the base view model.
            Language = new ReactiveProperty<LanguageType>().AddTo(disposables);
            TorqueUnit = new ReactiveProperty<TorqueUnitType>().AddTo(disposables);
            WaveSave = new ReactiveProperty<WaveSaveType>().AddTo(disposables);

            ApplyCommand = new ReactiveCommand().WithSubscribe(SetSystemSetting).AddTo(disposables);
            CancelCommand = new ReactiveCommand().WithSubscribe(Cancel).AddTo(disposables);
        }

        /// <summary>
        /// ダイアログを閉じれるかどうかを実装します
        /// </summary>
        /// <returns>ダイアログを閉じてよい場合は true、そうでない場合は false。</returns>
        /// <remarks>
        /// ユーザーがダイアログを閉じようとするとダイアログ サービスはこのメソッドを呼び出し、ダイアログ インスタンスによって提供された <paramref name="parameters"/> を渡します。
        /// ダイアログを閉じるべきではないルールや状態を実装したい場合は、このメソッドはロジックを追加する必要が発生します。
        /// </remarks>
        public bool CanCloseDialog()
        {
            // Closing is never vetoed here; double presses are filtered by isClosing in the
            // command handlers instead.
            return true;
        }

        /// <summary>
        /// ダイアログを閉じます。
        /// ダイアログが閉じた直後に発生する処理を実装します
        /// </summary>
        public void OnDialogClosed()
        {
            // Pops the entry pushed in OnDialogOpened, keeping the host's push and pop calls
            // paired.
            DialogHost.Current.Pop();
            LogInfo("[画面]終了");
        }

        /// <summary>
        /// ダイアログを開きます。
        /// ダイアログが開かれるときに発生する処理を実装します
        /// </summary>
        /// <param name="parameters">ダイアログに渡した引数</param>
        /// <remarks>
        /// パラメーターは、ダイアログの呼び出し方法に基づいて、オーサリングされたグローバル変数で配列され、アクセスされます。
        /// ダイアログを開くときに <see cref="ViewModel"/> は情報を受け取ります。
        /// </remarks>
        public void OnDialogOpened(IDialogParameters parameters)
        {
            LogInfo("[画面]開始");

            DialogHost.Current.Push("SystemSetting");

            // Only a culture name exactly equal to "en" selects English; "en-US", a null service
            // or a null culture all select Japanese.
            Language.Value = LanguageService.Current?.Culture?.Name == "en" ? LanguageType.English : LanguageType.Japanese;
            // A missing or unparsable config value falls back to Nm (and Yes below).
            // Enum.TryParse also accepts numeric strings, even ones matching no defined member.
            TorqueUnit.Value = Enum.TryParse<TorqueUnitType>(ConfigService.Current["TorqueUnit"], out var torqueUnit) ? torqueUnit : TorqueUnitType.Nm;
            // Reads the same "WaveformSave" key that SetSystemSetting writes back with ToString,
            // so a saved member name round-trips through Enum.TryParse.
            WaveSave.Value = Enum.TryParse<WaveSaveType>(ConfigService.Current["WaveformSave"], out var waveSave) ? waveSave : WaveSaveType.Yes;
        }

        /// <summary>
        /// [非同期]システム設定
        /// </summary>
        private async void SetSystemSetting()
        {
            LogInfo("[押下]登録ボタン");
            // The flag is set before awaiting the confirmation, so an Apply or Cancel pressed
            // while the question dialog is showing is dropped.
            if (isClosing)
            {
                LogWarn("[押下]登録ボタン：2重押下につきキャンセル");
                return;
            }
            isClosing = true;

            var result = await ShowQuestion(string.Empty, FasteningManager.Resources.Properties.Resources.SysSettingDlgQuestion);
            // Any answer other than OK clears the flag so the user can press Apply or Cancel
            // again.
            if (result != ButtonResult.OK)
            {
                LogInfo("[登録]キャンセル");
                isClosing = false;
                return;
            }

            // Steps run in order without rollback: if a later step throws, the earlier settings
            // stay applied and the error path is taken.
            try
            {
                // トルク単位　設定値保存 ＆　変更イベント発行
                TorqueUnitService.Current.ChangeTorqueUnit(TorqueUnit.Value);

                // 波形保存　設定値保存
                ConfigService.Current["WaveformSave"] = WaveSave.Value.ToString();

                // 言語設定
                LanguageService.Current.ChangeCulture(Language.Value == LanguageType.English ? "en" : "ja");

                // The events are published only after the completion message is dismissed, and the
                // close request comes last.
                await ShowInfo(string.Empty, FasteningManager.Resources.Properties.Resources.SysSettingDlgComplete);
                // 初回起動時から履歴画面以外を開いた場合、次回履歴画面等を開いた時にグラフ描画エラーが発生するため履歴画面のグラフ更新を行います。
                eventAggregator.GetEvent<RefreshLatestGraphEvent>().Publish();

                // LOGから直接取れる数値のユニット表示を変換する。
                eventAggregator.GetEvent<DbWatchEvent>().Publish();

                // ダイアログを閉じる
                RequestClose?.Invoke(new DialogResult(ButtonResult.OK));
            }
            catch (Exception ex)
            {
                LogError("[登録]システム設定更新失敗", ex);
                await ShowInfo(string.Empty, FasteningManager.Resources.Properties.Resources.SysSettingDlgNg);
                // Clearing the flag after a failure lets the user retry; after a success it stays
                // set because the dialog is closing.
                isClosing = false;
            }
        }

        /// <summary>
        /// キャンセル
        /// </summary>
        private void Cancel()
        {
            LogInfo("[押下]キャンセルボタン");
            if (isClosing)
            {
                LogWarn("[押下]キャンセルボタン：2重押下につきキャンセル");
                return;
            }
            // The flag is not cleared here, since the close request ends the dialog.
            isClosing = true;

            // ダイアログを閉じる
            RequestClose?.Invoke(new DialogResult(ButtonResult.Cancel));
        }
    }
}
