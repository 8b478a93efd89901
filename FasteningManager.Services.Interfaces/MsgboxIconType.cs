/*
 * Icon for common dialogs; ShowCommonDialog defaults to msgboxIconTypeNone, the first member and
 * so the zero value.
 */
namespace FasteningManager.Services.Interfaces
{
    /// <summary>
    /// メッセージボックスのアイコン種別
    /// </summary>
    public enum MsgboxIconType
    {
        msgboxIconTypeNone,
        msgboxIconTypeError,
        msgboxIconTypeQuestion,
        msgboxIconTypeWarning,
    }
}
