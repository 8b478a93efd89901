/*
 * Empty Prism bindable view model with no properties or commands.
 */
using Prism.Mvvm;

namespace FasteningManager.Core.Domain.ViewModels
{
    public class ViewBlankViewModel : BindableBase
    {
    }
}
