using FasteningManager.Services.Interfaces;
using FasteningManager.Resources.DialogHost;
using FasteningManager.Resources.Properties;
using Prism.Events;
using Prism.Services.Dialogs;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using FasteningManager.Core.Logger;

namespace FasteningManager.Core.Mvvm
{
    /// <summary>
    /// ダイアログホスト表示を行うViewModelの基底クラス
    /// </summary>
    public class DialogHostViewModelBase : ViewModelBase
    {
        protected readonly IMaterialDesignDialogService dialogService;

        public DialogHostViewModelBase(IMaterialDesignDialogService dialogService, ILogger logger) : base(logger)
        {
            this.dialogService = dialogService;
        }

        /// <summary>
        /// 子ビュー表示のDialogを開く
        /// </summary>
        /// <param name="view"></param>
        /// <param name="host"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        protected async Task<IDialogResult> ShowSubDialog(string view, string host, params object[] parameters)
        {
            return await dialogService.ShowSubDialog(view, host, parameters);
        }

        /// <summary>
        /// 子ビュー表示のDialogを開く
        /// </summary>
        /// <param name="view"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        protected async Task<IDialogResult> ShowSubDialog(string view, params object[] parameters)
        {
            // Targets the topmost host on the DialogHost stack, so the dialog opens over whatever
            // dialog is currently showing.
            return await ShowSubDialog(view, DialogHost.Current.Peek(), parameters);
        }

        /// <summary>
        /// 確認ダイアログを表示
        /// </summary>
        /// <param name="title"></param>
        /// <param name="message"></param>
        /// <param name="icon"></param>
        /// <param name="button"></param>
        /// <param name="host"></param>
        /// <param name="buttonTexts"></param>
        /// <returns></returns>
        protected async Task<ButtonResult> ShowCommonDialog(string title, string message, MsgboxIconType icon = MsgboxIconType.msgboxIconTypeNone,
            MsgboxButtonType button = MsgboxButtonType.OK, string host = "RootHost", params string[] buttonTexts)
        {
            return await dialogService.ShowCommonDialog(title, message, host, icon, button, buttonTexts);
        }

        /// <summary>
        /// 確認ダイアログを表示
        /// </summary>
        /// <param name="title"></param>
        /// <param name="message"></param>
        /// <param name="icon"></param>
        /// <param name="button"></param>
        /// <param name="buttonTexts"></param>
        /// <returns></returns>
        protected async Task<ButtonResult> ShowCommonDialog(string title, string message, MsgboxIconType icon = MsgboxIconType.msgboxIconTypeNone,
            MsgboxButtonType button = MsgboxButtonType.OK, params string[] buttonTexts)
        {
            // Passes the topmost host explicitly; overload resolution picks this version whenever
            // no host string is given.
            return await ShowCommonDialog(title, message, icon, button, DialogHost.Current.Peek(), buttonTexts);
        }

        /// <summary>
        /// インフォメーション表示
        /// </summary>
        /// <param name="title"></param>
        /// <param name="message"></param>
        /// <param name="host"></param>
        /// <returns></returns>
        protected async Task<ButtonResult> ShowInfo(string title, string message, string host = "RootHost")
        {
            return await dialogService.ShowInfo(title, message, host);
        }

        /// <summary>
        /// インフォメーション表示
        /// </summary>
        /// <param name="title"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        protected async Task<ButtonResult> ShowInfo(string title, string message)
        {
            return await ShowInfo(title, message, DialogHost.Current.Peek());
        }

        /// <summary>
        /// 確認ダイアログ（ＯＫ／キャンセル）表示
        /// </summary>
        /// <param name="title"></param>
        /// <param name="message"></param>
        /// <param name="host"></param>
        /// <param name="buttonTexts"></param>
        /// <returns></returns>
        protected async Task<ButtonResult> ShowQuestion(string title, string message, string host = "RootHost", params string[] buttonTexts)
        {
            return await dialogService.ShowQuestion(title, message, host, MsgboxButtonType.OKCancel, buttonTexts); 
        }

        /// <summary>
        /// 確認ダイアログ（ＯＫ／キャンセル）表示
        /// </summary>
        /// <param name="title"></param>
        /// <param name="message"></param>
        /// <param name="buttonTexts"></param>
        /// <returns></returns>
        protected async Task<ButtonResult> ShowQuestion(string title, string message, params string[] buttonTexts)
        {
            return await ShowQuestion(title, message, DialogHost.Current.Peek(), buttonTexts);
        }

        /// <summary>
        /// 確認ダイアログ（はい／いいえ）表示
        /// </summary>
        /// <param name="title"></param>
        /// <param name="message"></param>
        /// <param name="host"></param>
        /// <param name="buttonTexts"></param>
        /// <returns></returns>
        protected async Task<ButtonResult> ShowQuestionYesNoCancel(string title, string message, string host = "RootHost", params string[] buttonTexts)
        {
            return await dialogService.ShowQuestion(title, message, host, MsgboxButtonType.YesNoCancel, buttonTexts);
        }

        /// <summary>
        /// 確認ダイアログ（はい／いいえ）表示
        /// </summary>
        /// <param name="title"></param>
        /// <param name="message"></param>
        /// <param name="buttonTexts"></param>
        /// <returns></returns>
        protected async Task<ButtonResult> ShowQuestionYesNoCancel(string title, string message, params string[] buttonTexts)
        {
            return await ShowQuestionYesNoCancel(title, message, DialogHost.Current.Peek(), buttonTexts);
        }


        /// <summary>
        /// 処理中ダイアログを表示
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="progress"></param>
        /// <returns></returns>
        protected async Task<T> ShowWaiting<T>(Task<T> progress)
        {
            // 既にコントロールが閉じていたら現在の処理内容だけ処理
            if ((DialogHost.Current.Count <= 0) || dialogService.IsDialogShow(DialogHost.Current.Peek()))
                return await progress;

            // Reset before showing, so a cancel from an earlier wait does not suppress closing
            // this one.
            DialogHost.isAbort = false;

            // Not awaited: the waiting dialog only completes when closed, and awaiting it would
            // block the work result.
            _ = ShowWaiting();

            // The outer await gets the inner task from ContinueWith, and the second await gets the
            // result of the work.
            return await await progress.ContinueWith(async t =>
            {
                // Short delay so the waiting dialog has opened before it is popped and closed.
                await Task.Delay(100);
                // When the wait was aborted, the stack is left alone and the dialog is not closed
                // here.
                if (!DialogHost.isAbort)
                {
                    // Pops first, then closes via the new top host, so the host entry is removed
                    // before the close is sent.
                    DialogHost.Current.Pop();
                    // Closing touches WPF controls, so it is marshalled to the UI thread.
                    Application.Current.Dispatcher.Invoke(() => CloseDialog(DialogHost.Current.Peek()));
                }
                // Awaiting t rethrows any exception from the work to the caller.
                return await t;
            });
        }

        /// <summary>
        /// 処理中ダイアログを表示
        /// </summary>
        /// <returns></returns>
        private async Task<IDialogResult> ShowWaiting()
        {
            return await ShowWaiting(string.Empty, DialogHost.Current.Peek());
        }

        /// <summary>
        /// 処理中ダイアログを表示
        /// </summary>
        /// <param name="title"></param>
        /// <param name="host"></param>
        /// <returns></returns>
        private async Task<IDialogResult> ShowWaiting(string title, string host)
        {
            return await ShowWaiting(title, Resources.Properties.Resources.CmnWaitDlgMsgWaiting, string.Empty, host, MsgboxButtonType.Cancel);
        }


        /// <summary>
        /// 処理中ダイアログを表示
        /// </summary>
        /// <param name="title"></param>
        /// <param name="message"></param>
        /// <param name="annotation"></param>
        /// <param name="host"></param>
        /// <param name="button"></param>
        /// <returns></returns>
        private async Task<IDialogResult> ShowWaiting(string title, string message, string annotation, string host,
            MsgboxButtonType button = MsgboxButtonType.None)
        {
            return await dialogService.ShowWaiting(title, message, annotation, button, host);
        }

        /// <summary>
        /// 再起動ダイアログ表示
        /// </summary>
        /// <returns></returns>
        protected async Task ShowRebootDialog()
        {
            await dialogService.ShowRebootDialog();
        }

        /// <summary>
        /// ダイアログを閉じる（処理を伝播する）
        /// 任意の処理をする時は Async MaterialDesignServiceの CloseDialog を直接使用する事
        /// </summary>
        /// <param name="host"></param>
        protected void CloseDialog(string host)
        {
            dialogService.CloseDialog(host);
        }

        /// <summary>
        /// ダイアログを表示していない状態である事
        /// </summary>
        /// <returns></returns>
        protected bool IsShowingRootOnly()
        {
            // Count 1 means only the root host remains, so no dialog is open.
            return DialogHost.Current.Count == 1;
        }
    }
}
