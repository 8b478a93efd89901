/*
 * Provides the date-range filter dialog used by the error-history page. The caller passes the
 * stored start and end as strings, the dialog exposes them as nullable dates for pickers, and on
 * OK it returns them as strings under Start and End. Opening pushes a marker onto DialogHost and
 * closing pops it, so the two stay paired. The isClosing flag lets only one close request be
 * raised, unless a failed range check clears it again.
 */
using FasteningManager.Core.Logger;
using FasteningManager.Core.Mvvm;
using FasteningManager.Resources;
using FasteningManager.Resources.Config;
using FasteningManager.Resources.DialogHost;
using FasteningManager.Resources.Properties;using FasteningManager.Services.Interfaces;
using Prism.Events;
using Prism.Services.Dialogs;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using System;
using System.Reactive.Linq;
using System.Windows.Markup;

namespace FasteningManager.Modules.WorkingHistory.ViewModels
{
    /// <summary>
    /// 作業履歴：異常履歴Viewクラス用のフィルター設定パラメータ
    /// </summary>
    public class FilterSettingParam
    {
        /// <summary>
        /// Raw strings taken from configuration. They are parsed with DateTime.TryParse when the
        /// dialog opens, so unparseable text shows as no date.
        /// </summary>
        public string Start { get; set; }
        public string End { get; set; }
    }

    /// <summary>
    /// 作業履歴：異常履歴Viewクラス用のフィルター設定ダイアログ
    /// </summary>
    public class ViewFilterSettingViewModel : RegionViewModelBase, IDialogAware
    {
        /// <summary>
        /// ダイアログのタイトル
        /// </summary>
        public string Title => string.Empty;

        /// <summary>
        /// 終了処理中フラグ
        /// </summary>
        private bool isClosing = false;

        /// <summary>
        /// ダイアログのリクエストクローズイベント
        /// </summary>
        public event Action<IDialogResult> RequestClose;

        /// <summary>
        /// OKボタンコマンド
        /// </summary>
        public ReactiveCommand ApplyCommand { get; set; }

        /// <summary>
        /// キャンセルボタンコマンド
        /// </summary>
        public ReactiveCommand CancelCommand { get; set; }

        /// <summary>
        /// 開始日ボタンのコマンド
        /// </summary>
        public ReactiveCommand SelectStartCommand { get; }

        /// <summary>
        /// ダイアログパラメータ
        /// </summary>
        private ReactiveProperty<FilterSettingParam> filterSettings { get; set; }

        /// <summary>
        /// 開始日
        /// </summary>
        public ReactiveProperty<DateTime?> Start { get; set; }

        /// <summary>
        /// 終了日
        /// </summary>
        public ReactiveProperty<DateTime?> End { get; set; }

        /// <summary>
        /// 日付選択言語
        /// </summary>
        public ReactiveProperty<XmlLanguage> DateLanguage { get; set; }

        /// <summary>
        /// Start and End are projections of filterSettings: each time the parameter object is
        /// replaced, both are parsed again. A null object, or null or invalid text, gives null.
        /// </summary>
        public ViewFilterSettingViewModel(
            IEventAggregator eventAggregator,
            IMaterialDesignDialogService dialogService,
            ILogger logger)
            : base(eventAggregator, dialogService, logger)
        {
            // ダイアログパラメータ
            this.filterSettings = new ReactiveProperty<FilterSettingParam>();
            this.Start = this.filterSettings.Select(x => DateTime.TryParse(x?.Start, out DateTime date) ? date : default(DateTime?)).ToReactiveProperty().AddTo(this.disposables);
            this.End = this.filterSettings.Select(x => DateTime.TryParse(x?.End, out DateTime date) ? date : default(DateTime?)).ToReactiveProperty().AddTo(this.disposables);

            // 表示言語
            var culture = ConfigService.GetCurrentXmlLanguage();
            // The date picker language follows the configured current culture, read once at
            // construction.
            this.DateLanguage = new ReactiveProperty<XmlLanguage>(culture).AddTo(this.disposables);

            // OKボタン
            this.ApplyCommand = new ReactiveCommand().WithSubscribe(this.ApplyFilterSetting).AddTo(this.disposables);

            // キャンセルボタン
            this.CancelCommand = new ReactiveCommand().WithSubscribe(this.CancelFilterSetting).AddTo(this.disposables);
        }

        /// <summary>
        /// ダイアログを閉じることが出来るかどうか
        /// </summary>
        /// <returns>ダイアログを常に閉じることが出来る状態</returns>
        public bool CanCloseDialog()
        {
            // Closing is never vetoed, so every RequestClose raised below ends the dialog.
            return true;
        }

        /// <summary>
        /// ダイアログが閉じられた時に呼び出される処理
        /// </summary>
        public void OnDialogClosed()
        {
            // ダイアログ表示フラグ制御：OFF
            DialogHost.Current.Pop();

            this.LogInfo($"[画面]終了");
        }

        /// <summary>
        /// ダイアログが表示された時に呼び出される処理
        /// </summary>
        /// <param name="parameters">パラメータ</param>
        public void OnDialogOpened(IDialogParameters parameters)
        {
            this.LogInfo("[画面]開始");

            // ダイアログ表示フラグ制御：ON
            DialogHost.Current.Push("FilterSetting");

            // The caller's range arrives under param0. When it is missing, filterSettings becomes
            // null and both dates clear.
            this.filterSettings.Value = parameters.TryGetValue("param0", out FilterSettingParam param) ? param : null;
        }

        /// <summary>
        /// OKボタンの処理
        /// </summary>
        private async void ApplyFilterSetting()
        {
            this.LogInfo("[押下]OKボタン");

            if (this.isClosing)
            {
                this.LogWarn("[押下]OKボタン：2重押下につきキャンセル");
                return;
            }

            this.isClosing = true;

            // A nullable date comparison is false when either side is null, so a range with an
            // open start or end passes. Only a start later than the end is rejected, and isClosing
            // is reset so the user can correct it and press OK again.
            if (this.Start.Value > this.End.Value)
            {
                // 開始日・終了日を正しく指定してください。
                await this.ShowInfo(string.Empty, Resources.Properties.Resources.FilterValidConfirmNg);
                this.isClosing = false;
                return;
            }

            // OKボタン押下
            DialogParameters param = new DialogParameters()
            {
                { "Start", this.Start.Value?.ToString() },
                { "End", this.End.Value?.ToString() },
            };

            // Dates go back as DateTime.ToString text in the current culture, or null when unset.
            // The error-history page parses that text and stores it as yyyy/MM/dd or as empty.
            this.RequestClose?.Invoke(new DialogResult(ButtonResult.OK, param));
        }

        /// <summary>
        /// キャンセルボタンの処理
        /// </summary>
        private void CancelFilterSetting()
        {
            this.LogInfo("[押下]キャンセルボタン");

            if (this.isClosing)
            {
                this.LogWarn("[押下]キャンセルボタン：2重押下につきキャンセル");
                return;
            }

            this.isClosing = true;
            // Cancel returns no parameters, so the caller keeps its stored range unchanged.
            this.RequestClose?.Invoke(new DialogResult(ButtonResult.Cancel));
        }
    }
}
