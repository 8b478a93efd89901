/*
 * Registers this module's views with the Prism container: four as dialogs and one for region
 * navigation. OnInitialized does nothing. The registry is stored in the inherited field before the
 * registration helpers run.
 */
using FasteningManager.Core.Mvvm;
using FasteningManager.Modules.Option.Views;
using Prism.Ioc;
using Prism.Modularity;

namespace FasteningManager.Modules.Option
{
    public class OptionModule : SimpleRegistModuleBase, IModule
    {
        public void OnInitialized(IContainerProvider containerProvider)
        {
        }

        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            this.containerRegistry = containerRegistry;
            RegisterDialog<ViewSystemSetting>();
            RegisterForNavigation(typeof(ViewReceiverManager));
            RegisterDialog<ViewReceiverEdit>();
            RegisterDialog<ViewVersion>();
            RegisterDialog<ViewMaintSetting>();
        }
    }
}
