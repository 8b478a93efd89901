/*
 * Registers the home screen for navigation and a maintenance dialog, then shows the home screen in
 * the shell region. Prism calls RegisterTypes before OnInitialized, so the view is registered
 * before it is requested.
 */
using FasteningManager.Core.Mvvm;
using FasteningManager.Modules.Home.Views;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Regions;

namespace FasteningManager.Modules.Home
{
    public class HomeModule : SimpleRegistModuleBase, IModule
    {
        private readonly IRegionManager regionManager;
        public HomeModule(IRegionManager regionManager)
        {
            this.regionManager = regionManager;
        }

        public void OnInitialized(IContainerProvider containerProvider)
        {
            //初期表示ページ
            regionManager.RequestNavigate("ShellRegion", nameof(ViewHome));
        }

        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // Stored before the registration calls below, which are base-class helpers.
            this.containerRegistry = containerRegistry;

            //ナビゲーション用のカスタムコントロール登録
            RegisterForNavigation(typeof(ViewHome));

            //ダイアログ用のカスタムコントロール登録
            RegisterDialog<ViewMaintenance>();
        }
    }
}
