/*
 * Registers the analysis module's four screen views for region navigation and one dialog view with
 * the Prism container; initialization does nothing further.
 */
using FasteningManager.Core.Mvvm;
using FasteningManager.Modules.Analyze.ViewModels;
using FasteningManager.Modules.Analyze.Views;
using Prism.Ioc;
using Prism.Modularity;

namespace FasteningManager.Modules.Analyze
{
    public class AnalyzeModule : SimpleRegistModuleBase, IModule
    {
        public AnalyzeModule() 
        {
        }

        public void OnInitialized(IContainerProvider containerProvider)
        {
        }

        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // Assigned first, ahead of the inherited registration helpers below, so the registry
            // is in place before they run.
            this.containerRegistry = containerRegistry;
            RegisterForNavigation(typeof(ViewAnalyzeHome));
            RegisterForNavigation(typeof(ViewAnalyzeCompare));
            RegisterForNavigation(typeof(ViewAnalyzeTimeline));
            RegisterForNavigation(typeof(ViewAnalyzeCycleTime));
            RegisterDialog<ViewAnalyzing>();
        }
    }
}
