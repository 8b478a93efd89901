/*
 * Dialog host names; RootHost equals the string default in IMaterialDesignDialogService and is the
 * host App pushes at startup.
 */
namespace FasteningManager.Services
{
    /// <summary>
    /// ダイアログホスト名
    /// </summary>
    public static class DialogHostNames
    {
        public const string RootHost = "RootHost";
        public const string CommonDialogHost = "CommonDialogHost";
        public const string WaitDialogHost = "WaitDialogHost";
        public const string ChangePasswordHost = "ChangePasswordHost";
    }
}
