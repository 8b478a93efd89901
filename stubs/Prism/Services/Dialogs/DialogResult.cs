// Stand-in for Prism's Prism.Services.Dialogs ButtonResult/IDialogResult/DialogResult (Prism is not served here).
namespace Prism.Services.Dialogs
{
    /// <summary>
    /// This stub has only some of Prism's ButtonResult values: Retry (4) and Ignore (5) are absent.
    /// </summary>
    public enum ButtonResult
    {
        None = 0,
        OK = 1,
        Cancel = 2,
        Abort = 3,
        Yes = 6,
        No = 7
    }

    public interface IDialogResult
    {
        ButtonResult Result { get; }

        IDialogParameters Parameters { get; }
    }

    public class DialogResult : IDialogResult
    {
        public ButtonResult Result { get; }

        public IDialogParameters Parameters { get; } = new DialogParameters();

        public DialogResult() { }

        public DialogResult(ButtonResult result)
        {
            Result = result;
        }

        public DialogResult(ButtonResult result, IDialogParameters parameters) : this(result)
        {
            Parameters = parameters;
        }
    }
}
