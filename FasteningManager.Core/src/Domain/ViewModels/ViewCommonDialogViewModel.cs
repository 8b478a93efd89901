/*
 * View model for a Prism dialog that shows a message box with an icon, a subject, a message and up
 * to three button captions. When the dialog opens, it pushes the CommonDialogHost name onto
 * DialogHost.Current and then fills each reactive property from the dialog parameters, using a
 * default when a key is absent. When the dialog closes, it pops that entry again, so every open
 * must be matched by a close.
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
    public class ViewCommonDialogViewModel : ViewModelBase , IDialogAware
    {
        /// <summary>
        /// Prism reads Title for the dialog window, and here it is always empty.
        /// </summary>
        public string Title => string.Empty;
        public event Action<IDialogResult> RequestClose;

        /// <summary>
        /// アイコン画像種類
        /// </summary>
        public ReactiveProperty<MsgboxIconType> IconKind { get; set; }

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
        /// Every reactive property is added to disposables, so Destroy in ViewModelBase releases
        /// them all together.
        /// </summary>
        public ViewCommonDialogViewModel(ILogger logger) : base(logger)
        {
            IconKind = new ReactiveProperty<MsgboxIconType>().AddTo(disposables);
            ButtonType = new ReactiveProperty<MsgboxButtonType>().AddTo(disposables);
            Subject = new ReactiveProperty<string>().AddTo(disposables);
            Message = new ReactiveProperty<string>().AddTo(disposables);
            OkButtonText = new ReactiveProperty<string>().AddTo(disposables);
            NgButtonText = new ReactiveProperty<string>().AddTo(disposables);
            CancelButtonText = new ReactiveProperty<string>().AddTo(disposables);
        }

        /// <summary>
        /// Closing is never refused.
        /// </summary>
        public bool CanCloseDialog() => true;

        /// <summary>
        /// When a key is missing, the defaults are no icon, the OK button type, an empty subject
        /// and message, and the captions OK, いいえ and キャンセル.
        /// </summary>
        public void OnDialogOpened(IDialogParameters parameters)
        {
            // Balanced by the Pop in OnDialogClosed.
            DialogHost.Current.Push("CommonDialogHost");

            // アイコン画像
            IconKind.Value = parameters.TryGetValue("IconKind", out MsgboxIconType icon) ? icon : MsgboxIconType.msgboxIconTypeNone;

            // ボタン種類
            ButtonType.Value = parameters.TryGetValue("Button", out MsgboxButtonType button) ? button : MsgboxButtonType.OK;

            // 件名
            Subject.Value = parameters.TryGetValue("Subject", out string subject) ? subject : string.Empty;

            // メッセージ
            Message.Value = parameters.TryGetValue("Message", out string msg) ? msg : string.Empty;

            // OKボタン表示名
            OkButtonText.Value = parameters.TryGetValue("OkText", out string okText) ? okText : "OK";

            // NGボタン表示名
            NgButtonText.Value = parameters.TryGetValue("NgText", out string ngText) ? ngText : "いいえ";

            // CANCELボタン表示名
            CancelButtonText.Value = parameters.TryGetValue("CancelText", out string cancelText) ? cancelText : "キャンセル";
        }

        /// <summary>
        /// Removes the host entry that OnDialogOpened pushed.
        /// </summary>
        public void OnDialogClosed()
        {
            DialogHost.Current.Pop();
        }
    }
}
