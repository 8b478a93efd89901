/*
 * Registers the working history views with Prism. RegisterTypes keeps the container registry, then
 * registers four views for region navigation and six views as dialogs. OnInitialized, which Prism
 * calls after RegisterTypes, navigates HomeRegion to the home view.
 */
using FasteningManager.Core.Mvvm;
using FasteningManager.Modules.WorkingHistory.Views;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Regions;

namespace FasteningManager.Modules.WorkingHistory
{
    public class WorkingHistoryModule : SimpleRegistModuleBase,IModule
    {
        public void OnInitialized(IContainerProvider containerProvider)
        {
            containerProvider.Resolve<IRegionManager>().RequestNavigate("HomeRegion", nameof(ViewWorkingHistoryHome));
        }

        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // Set before the Register calls below, because those inherited helpers are not given a
            // registry of their own.
            this.containerRegistry = containerRegistry;

            RegisterForNavigation(typeof(ViewWorkingHistoryHome));
            RegisterForNavigation(typeof(ViewWorkingMonitor));
            RegisterForNavigation(typeof(ViewTighteningHistory));
            RegisterForNavigation(typeof(ViewErrorHistory));

            RegisterDialog<ViewFilterSetting>();
            RegisterDialog<ViewDataCollect>();
            RegisterDialog<ViewDisplaySetting>();
            RegisterDialog<ViewWaveData>();
            RegisterDialog<ViewDataManipulate>();
            RegisterDialog<ViewSelectCsvFormat>();
        }
    }
}
