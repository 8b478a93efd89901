/*
 * Lets the user pick a CSV format in a dialog and returns the choice to whoever opened it, through
 * Prism's RequestClose event. Format starts at PerioudAndComma. ApplyCommand closes with OK and
 * puts the chosen value under the key "format". CancelCommand closes with Cancel and no
 * parameters. One isClosing flag is shared by both buttons, so only the first press of either one
 * raises RequestClose, and later presses are logged and ignored. OnDialogOpened pushes an overlay
 * onto DialogHost.Current and OnDialogClosed pops it, so the two calls must stay paired.
 */
using System;

using Prism.Events;
using Prism.Services.Dialogs;

using Reactive.Bindings;
using Reactive.Bindings.Extensions;

using FasteningManager.DataModels.DTOs.Defines;
using FasteningManager.Services.Interfaces;
using FasteningManager.Core.Logger;
using FasteningManager.Core.Mvvm;
using FasteningManager.Resources.DialogHost;

namespace FasteningManager.Modules.WorkingHistory.ViewModels
{
    /// <summary>
    /// CSVフォーマット選択画面のViewModel
    /// </summary>
    public class ViewSelectCsvFormatViewModel : RegionViewModelBase, IDialogAware
    {
        /// <summary>
        /// タイトル
        /// </summary>
        public string Title
        {
            get
            {
                // The dialog always gets an empty title.
                return string.Empty;
            }
        }

        #region IDialogAware実装
        /// <summary>
        /// 画面要求
        /// </summary>
        public event Action<IDialogResult> RequestClose;
        #endregion

        #region プロパティ・変数
        /// <summary>
        /// OKボタン
        /// </summary>
        public ReactiveCommand ApplyCommand { get; set; }

        /// <summary>
        /// Cancelボタン
        /// </summary>
        public ReactiveCommand CancelCommand { get; set; }

        /// <summary>
        /// フォーマット
        /// </summary>
        public ReactiveProperty<CsvFormat> Format { get; set; }

        /// <summary>
        /// 画面閉塞中か
        /// </summary>
        private bool isClosing = false;

        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="eventAggregator"></param>
        /// <param name="dialogService"></param>
        /// <param name="logger"></param>
        public ViewSelectCsvFormatViewModel(IEventAggregator eventAggregator,
                                            IMaterialDesignDialogService dialogService,
                                            ILogger logger)
                                            : base(eventAggregator, dialogService, logger)
        {
            // Period-and-comma is the preselected format, so a user who presses OK
            // without choosing gets that layout.
            Format = new ReactiveProperty<CsvFormat>(CsvFormat.PerioudAndComma).AddTo(disposables);
            ApplyCommand = new ReactiveCommand().WithSubscribe(Apply).AddTo(disposables);
            CancelCommand = new ReactiveCommand().WithSubscribe(Cancel).AddTo(disposables);
        }
        #endregion

        #region メソッド

        /// <summary>
        /// 終了可能か
        /// </summary>
        /// <returns></returns>
        public bool CanCloseDialog()
        {
            // Closing is never refused here; double presses are caught by the isClosing checks in
            // Apply and Cancel instead.
            return true;
        }

        /// <summary>
        /// 画面が開かれたとき
        /// </summary>
        /// <param name="parameters"></param>
        public void OnDialogOpened(IDialogParameters parameters)
        {
            LogInfo("[画面]開始", "OnDialogOpened");

            // ダイアログのオーバーレイを表示
            DialogHost.Current.Push("SelectCsvFormat");
        }

        /// <summary>
        /// 画面が閉じられたとき
        /// </summary>
        public void OnDialogClosed()
        {
            // ダイアログのオーバーレイを閉じる
            DialogHost.Current.Pop();

            LogInfo("[画面]終了", "OnDialogClosed");
        }


        /// <summary>
        /// OKボタン押下時
        /// </summary>
        private void Apply()
        {
            LogInfo("[押下]OKボタン", "Apply");

            // 処理中なら何もしない
            if (isClosing)
            {
                LogWarn("[押下]OKボタン：2重押下につきキャンセル", "Apply");
                return;
            }
            // The flag is set before RequestClose is raised and is never cleared, so each instance
            // of this dialog closes at most once.
            isClosing = true;

            // 戻り値生成
            var dlgParam = new DialogParameters();

            // The caller must read the value with the same key and type;
            // ViewTighteningHistoryViewModel.CsvOutput calls TryGetValue<CsvFormat>("format").
            dlgParam.Add("format", this.Format.Value);

            // 戻り値返却
            RequestClose?.Invoke(new DialogResult(ButtonResult.OK, dlgParam));
        }

        /// <summary>
        /// キャンセルボタン押下時
        /// </summary>
        private void Cancel()
        {
            LogInfo("[押下]キャンセルボタン", "Cancel");

            // 処理中なら何もしない
            if (isClosing)
            {
                LogWarn("[押下]キャンセルボタン：2重押下につきキャンセル", "Cancel");
                return;
            }
            // Cancel returns no parameters, so a caller has to check for ButtonResult.OK before it
            // looks for "format".
            isClosing = true;

            // 戻り値返却
            RequestClose?.Invoke(new DialogResult(ButtonResult.Cancel));
        }

        #endregion
    }
}
