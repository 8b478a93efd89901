// Stand-in for Prism's Prism.Services.Dialogs.IDialogAware (Prism is not served here).
using System;

namespace Prism.Services.Dialogs
{
    public interface IDialogAware
    {
        string Title { get; }

        event Action<IDialogResult> RequestClose;

        bool CanCloseDialog();

        void OnDialogClosed();

        void OnDialogOpened(IDialogParameters parameters);
    }
}
