/*
 * Button set for common dialogs; ShowCommonDialog defaults to OK and ShowQuestion defaults to
 * YesNoCancel.
 */
namespace FasteningManager.Services.Interfaces
{
    /// <summary>
    /// メッセージボックスのボタン種別
    /// </summary>
    public enum MsgboxButtonType
    {
        None,
        OK,
        Cancel,
        OKCancel,
        YesNoCancel,
    }
}
