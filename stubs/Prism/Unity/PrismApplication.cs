// Stand-in for Prism's Prism.Unity.PrismApplication (Prism is not served here): builds the Unity container, registers the
// Prism services, the application's types and modules, creates the shell and shows it.
using System.Linq;
using System.Windows;
using Prism.Events;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Mvvm;
using Prism.Regions;

namespace Prism.Unity
{
    public abstract class PrismApplication : Application
    {
        private IContainerExtension containerExtension;

        public IContainerProvider Container => containerExtension;

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            containerExtension = new UnityContainerExtension();
            ContainerLocator.Container = containerExtension;
            containerExtension.RegisterInstance(typeof(IContainerExtension), containerExtension);
            containerExtension.RegisterInstance(typeof(IContainerProvider), containerExtension);
            containerExtension.RegisterInstance(typeof(IContainerRegistry), containerExtension);
            // Built here, on the UI thread, so UIThread subscribers are called through its context.
            containerExtension.RegisterInstance(typeof(IEventAggregator), new EventAggregator());
            var regionManager = new RegionManager();
            containerExtension.RegisterInstance(typeof(IRegionManager), regionManager);

            RegisterTypes(containerExtension);

            var moduleCatalog = new ModuleCatalog();
            ConfigureModuleCatalog(moduleCatalog);

            var shell = CreateShell();
            if (shell != null)
            {
                ViewModelLocator.AutowireViewModel(shell);
                RegionManager.SetRegionManager(shell, regionManager);
                RegionManager.UpdateRegions();
                MainWindow = shell;
            }

            // Every module registers its types before any module is initialised.
            var modules = moduleCatalog.Modules.Select(x => (IModule)containerExtension.Resolve(x)).ToList();
            modules.ForEach(x => x.RegisterTypes(containerExtension));
            modules.ForEach(x => x.OnInitialized(containerExtension));

            OnInitialized();
        }

        protected abstract void RegisterTypes(IContainerRegistry containerRegistry);

        protected abstract Window CreateShell();

        protected virtual void ConfigureModuleCatalog(IModuleCatalog moduleCatalog) { }

        protected virtual void OnInitialized()
        {
            MainWindow?.Show();
        }
    }
}
