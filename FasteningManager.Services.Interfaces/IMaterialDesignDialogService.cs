/*
 * Shows dialogs in MaterialDesign dialog hosts chosen by name. Every host parameter with a default
 * uses RootHost, the host App pushes at startup. Each Show method is asynchronous and completes
 * with a Prism dialog result or button result.
 */
using System.Threading.Tasks;
using Prism.Services.Dialogs;

namespace FasteningManager.Services.Interfaces
{
    /// <summary>
    /// MaterialDesign のダイアログホストでダイアログを表示するサービス
    /// </summary>
    public interface IMaterialDesignDialogService
    {
        bool IsDialogShow(string dialogHostName);

        /// <summary>
        /// parameters comes after the optional host, so a second positional string binds to host,
        /// not to parameters.
        /// </summary>
        Task<IDialogResult> ShowSubDialog(string name, string host = "RootHost", params object[] parameters);

        /// <summary>
        /// buttonTexts comes last, so every optional argument before it must be given to pass texts
        /// positionally.
        /// </summary>
        Task<ButtonResult> ShowCommonDialog(string title, string message,
            string host = "RootHost",
            MsgboxIconType icon = MsgboxIconType.msgboxIconTypeNone,
            MsgboxButtonType button = MsgboxButtonType.OK,
            params string[] buttonTexts);

        Task<ButtonResult> ShowInfo(string title, string message, string host = "RootHost");

        Task<ButtonResult> ShowQuestion(string title, string message, string host = "RootHost",
            MsgboxButtonType button = MsgboxButtonType.YesNoCancel, params string[] buttonTexts);

        Task<IDialogResult> ShowWaiting(string title, string message, string annotation, MsgboxButtonType button = default,
            string host = "RootHost");

        Task ShowRebootDialog();

        /// <summary>
        /// CloseDialog has no default host, so the caller always names one.
        /// </summary>
        void CloseDialog(string host);
    }
}
