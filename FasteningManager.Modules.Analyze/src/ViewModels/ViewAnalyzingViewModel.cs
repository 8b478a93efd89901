/*
 * Backs the dialog shown while a graph is being drawn, letting the user cancel and closing itself
 * once cancellation is confirmed. Pressing cancel publishes GraphVisibleCancelEvent at most once
 * per instance, guarded by isClosing. The dialog closes only when GraphVisibleCanceledEvent
 * arrives, so closing depends on some subscriber answering the cancel request.
 */
using FasteningManager.Core.Events;
using FasteningManager.Core.Logger;
using FasteningManager.Core.Mvvm;
using FasteningManager.Services.Interfaces;
using Prism.Events;
using Prism.Regions;
using Prism.Services.Dialogs;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using System;
using System.Windows;

namespace FasteningManager.Modules.Analyze.ViewModels
{
    internal class ViewAnalyzingViewModel : RegionViewModelBase, IDialogAware
    {
        #region プロパティ

        public string Title => string.Empty;

        #endregion

        #region イベント

        /// <summary>
        /// Raised from Canceled with ButtonResult.Cancel; the null-conditional call skips it when
        /// no handler is attached.
        /// </summary>
        public event Action<IDialogResult> RequestClose;

        #endregion

        #region フィールド

        /// <summary>
        /// Set on the first cancel press and never cleared in this class, so later presses only log
        /// a warning.
        /// </summary>
        private bool isClosing = false;

        #endregion

        #region プロパティ

        public ReactiveCommand CancelCommand { get; set; }

        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="eventAggregator">イベントアグリゲータ</param>
        /// <param name="dialogService">ダイアログサービス</param>
        /// <param name="logger">ロガー</param>
        public ViewAnalyzingViewModel(IEventAggregator eventAggregator, IMaterialDesignDialogService dialogService, ILogger logger)
            : base(eventAggregator, dialogService, logger)
        {
            //----------------------------------
            // グラフ描画(キャンセル)
            //----------------------------------
            eventAggregator.GetEvent<GraphVisibleCanceledEvent>().Subscribe(Canceled);

            //----------------------------------
            // 閉じるボタン
            //----------------------------------
            CancelCommand = new ReactiveCommand()
                                .WithSubscribe(Cancel)
                                .AddTo(disposables);
        }

        #endregion

        #region 公開メソッド

        /// <summary>
        /// Returns true unconditionally, so close requests are never vetoed here.
        /// </summary>
        public bool CanCloseDialog() => true;

        public void OnDialogClosed()
        {
            LogInfo("[画面]終了");
        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
            LogInfo("[画面]開始");
        }

        #endregion

        #region プライベートメソッド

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
            isClosing = true;
            // The dialog stays open after this publish; it closes only in Canceled, once the
            // confirming event arrives.
            eventAggregator.GetEvent<GraphVisibleCancelEvent>().Publish();
        }

        /// <summary>
        /// キャンセル完了
        /// </summary>
        private void Canceled()
        {
            // UIスレッドで閉じる
            Application.Current.Dispatcher.Invoke(() =>
            {
                // Raised through the UI dispatcher because closing the dialog touches UI elements;
                // Invoke blocks the caller until the handler has run.
                RequestClose?.Invoke(new DialogResult(ButtonResult.Cancel));
            });
        }

        #endregion
    }
}
