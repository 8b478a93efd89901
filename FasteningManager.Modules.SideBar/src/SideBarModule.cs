/*
 * Prism module that stores the container registry in its inherited field and then registers the
 * TreeSideBar view for navigation; initialization does nothing.
 */
using FasteningManager.Core.Mvvm;
using FasteningManager.Modules.SideBar.Views;
using Prism.Ioc;
using Prism.Modularity;

namespace FasteningManager.Modules.SideBar
{
    public class SideBarModule : SimpleRegistModuleBase, IModule
    {
        public void OnInitialized(IContainerProvider containerProvider)
        {
        }

        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            this.containerRegistry = containerRegistry;
            RegisterForNavigation(typeof(TreeSideBar));
        }
    }
}
