// Stand-in for Prism's Prism.Services.Dialogs IDialogParameters/DialogParameters (Prism is not served here).
using Prism.Common;

namespace Prism.Services.Dialogs
{
    public interface IDialogParameters
    {
        void Add(string key, object value);

        bool TryGetValue<T>(string key, out T value);

        T GetValue<T>(string key);
    }

    public class DialogParameters : ParametersBase, IDialogParameters
    {
        public DialogParameters() { }
    }
}
