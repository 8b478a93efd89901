/*
 * Registers the GraphPlot view for navigation when Prism loads the module, storing the container
 * registry in an inherited field first; OnInitialized does nothing.
 */
using FasteningManager.Modules.Graph.Views;
using Prism.Ioc;
using Prism.Mvvm;
using Prism.Modularity;
using Prism.Navigation;

namespace FasteningManager.Modules.Graph
{
    public class GraphModule : FasteningManager.Core.Mvvm.SimpleRegistModuleBase, IModule
    {
        public void OnInitialized(IContainerProvider containerProvider)
        {
        }

        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            this.containerRegistry = containerRegistry;

            RegisterForNavigation(typeof(GraphPlot));
        }
    }
}
