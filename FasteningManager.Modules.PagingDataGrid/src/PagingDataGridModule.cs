/*
 * Prism module whose work happens in RegisterTypes: the container registry is kept in the
 * inherited field, then the PagingDataGrid view type is registered for navigation; OnInitialized
 * does nothing.
 */
using Prism.Ioc;
using Prism.Modularity;

using FasteningManager.Modules.PagingDataGrid.Views;
using FasteningManager.Core.Mvvm;

namespace FasteningManager.Modules.PagingDataGrid
{
    public class PagingDataGridModule : SimpleRegistModuleBase, IModule
    {
        public void OnInitialized(IContainerProvider containerProvider)
        {
        }

        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            this.containerRegistry = containerRegistry;
            this.RegisterForNavigation(typeof(Views.PagingDataGrid));
        }
    }
}
