/*
 * View model for a Prism waiting dialog that shows a subject, a message, an annotation, a progress
 * value and button captions, and that can be cancelled. OnDialogOpened logs the opening, pushes
 * WaitDialogHost onto DialogHost.Current and fills the properties from the dialog parameters,
 * using defaults where keys are absent. CancelCommand runs CloseDialog, which raises RequestClose
 * with a Cancel result at most once for each instance.
 */
using FasteningManager.Core.Logger;
using FasteningManager.Core.Mvvm;
using FasteningManager.Resources.DialogHost;
using FasteningManager.Services.Interfaces;
using Prism.Services.Dialogs;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using System;

namespace FasteningManager.Core.Domain.ViewModels
{
    public class ViewWaitingDialogViewModel : ViewModelBase, IDialogAware
    {
        /// <summary>
        /// Set by the first close request and never cleared, so every later press on this instance
        /// is logged and ignored.
        /// </summary>
        private bool isClosing = false;

        public string Title => string.Empty;
        public event Action<IDialogResult> RequestClose;

        /// <summary>
        /// ボタン種類
        /// </summary>
        public ReactiveProperty<MsgboxButtonType> ButtonType { get; set; }

        /// <summary>
        /// 件名
        /// </summary>
        public ReactiveProperty<string> Subject { get; set; }

        /// <summary>
        /// メッセージ
        /// </summary>
        public ReactiveProperty<string> Message { get; set; }

        /// <summary>
        /// 補足情報
        /// </summary>
        public ReactiveProperty<string> Annotation { get; set; }

        /// <summary>
        /// OKボタン表示名
        /// </summary>
        public ReactiveProperty<string> OkButtonText { get; set; }

        /// <summary>
        /// Noボタン表示名
        /// </summary>
        public ReactiveProperty<string> NgButtonText { get; set; }

        /// <summary>
        /// Cancelボタン表示名
        /// </summary>
        public ReactiveProperty<string> CancelButtonText { get; set; }

        /// <summary>
        /// 進行度
        /// </summary>
        public ReactiveProperty<double> ProgressValue { get; set; }

        /// <summary>
        /// キャンセルコマンド
        /// </summary>
        public ReactiveCommand CancelCommand { get; set; }

        /// <summary>
        /// All reactive members go into disposables, so Destroy in ViewModelBase releases them.
        /// </summary>
        public ViewWaitingDialogViewModel(ILogger logger) : base(logger)
        {
            ButtonType = new ReactiveProperty<MsgboxButtonType>().AddTo(disposables);
            Subject = new ReactiveProperty<string>().AddTo(disposables);
            Message = new ReactiveProperty<string>().AddTo(disposables);
            Annotation = new ReactiveProperty<string>().AddTo(disposables);
            OkButtonText = new ReactiveProperty<string>().AddTo(disposables);
            NgButtonText = new ReactiveProperty<string>().AddTo(disposables);
            CancelButtonText = new ReactiveProperty<string>().AddTo(disposables);
            // DistinctUntilChanged skips repeated values, so setting 0.5 twice notifies only once;
            // RaiseLatestValueOnSubscribe hands each new subscriber the current value straight
            // away.
            ProgressValue = new ReactiveProperty<double>(mode: ReactivePropertyMode.DistinctUntilChanged | ReactivePropertyMode.RaiseLatestValueOnSubscribe).AddTo(disposables);
            // WithSubscribe wires every execution of the command to CloseDialog.
            CancelCommand = new ReactiveCommand().WithSubscribe(CloseDialog).AddTo(disposables);
        }

        public bool CanCloseDialog() => true;

        /// <summary>
        /// When a key is missing, the defaults are the OK button type, an empty subject, message
        /// and annotation, and the captions OK, いいえ and キャンセル.
        /// </summary>
        public void OnDialogOpened(IDialogParameters parameters)
        {
            LogInfo("[画面]表示");
            DialogHost.Current.Push("WaitDialogHost");

            // ボタン種類
            ButtonType.Value = parameters.TryGetValue("Button", out MsgboxButtonType btype) ? btype : MsgboxButtonType.OK;

            // 件名
            Subject.Value = parameters.TryGetValue("Subject", out string subject) ? subject : string.Empty;

            // メッセージ
            Message.Value = parameters.TryGetValue("Message", out string msg) ? msg : string.Empty;

            // 補足情報
            Annotation.Value = parameters.TryGetValue("Annotation", out string ann) ? ann : string.Empty;

            // OKボタン表示名
            OkButtonText.Value = parameters.TryGetValue("OkText", out string ok) ? ok : "OK";

            // NGボタン表示名
            NgButtonText.Value = parameters.TryGetValue("NgText", out string ng) ? ng : "いいえ";

            // CANCELボタン表示名
            CancelButtonText.Value = parameters.TryGetValue("CancelText", out string cancel) ? cancel : "キャンセル";
        }

        /// <summary>
        /// Only logs the close.
        /// </summary>
        public void OnDialogClosed()
        {
            LogInfo("[画面]終了");
        }

        /// <summary>
        /// Example with two quick cancel presses: the first sets isClosing and asks Prism to close
        /// with ButtonResult.Cancel, and the second finds the flag set and returns after a warning.
        /// If nothing subscribes to RequestClose, nothing closes, yet the flag still stays set.
        /// </summary>
        private void CloseDialog()
        {
            if (isClosing)
            {
                LogWarn("[押下]OKボタン：2重押下につきキャンセル");
                return;
            }
            isClosing = true;
            RequestClose?.Invoke(new DialogResult(ButtonResult.Cancel));
        }
    }
}
