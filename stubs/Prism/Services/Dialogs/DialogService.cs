// Stand-in for Prism's Prism.Services.Dialogs.DialogService (Prism is not served here): only the base the
// application's own dialog service derives from; that service resolves and shows its dialogs itself.
using Prism.Ioc;

namespace Prism.Services.Dialogs
{
    public class DialogService
    {
        public DialogService(IContainerExtension containerExtension) { }
    }
}
