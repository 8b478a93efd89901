using System.Windows;
using System.Windows.Threading;
using Prism.Events;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Unity;
using FasteningManager.Core.Domain.Views;
using FasteningManager.Core.Events;
using FasteningManager.Core.Misc;
using FasteningManager.DataModels.DTOs;
using FasteningManager.DataModels.DTOs.Defines;
using FasteningManager.Resources.Lang;
using FasteningManager.Services;
using FasteningManager.Views;

namespace FasteningManager
{
	/// <summary>
	/// The program's start: registers the services, views and modules, prepares the database,
	/// language and torque unit, and shows the main window.
	/// </summary>
	public partial class App : PrismApplication
	{
		protected override void OnStartup(StartupEventArgs e)
		{
			// The database beside the program is brought to the latest migration before any
			// service touches it (the main window's view model initialises the tables).
			AppRegistration.MigrateDatabase();
			LanguageService.Current.LoadCulture();
			TorqueUnitService.Current.LoadTorqueUnit();
			// Dialogs opened outside any other dialog go to the main window's root host.
			FasteningManager.Resources.DialogHost.DialogHost.Current.Push(DialogHostNames.RootHost);

			base.OnStartup(e);
		}

		protected override void RegisterTypes(IContainerRegistry containerRegistry)
		{
			AppRegistration.RegisterTypes(containerRegistry);

			containerRegistry.RegisterDialog<ViewCommonDialog>(nameof(ViewCommonDialog));
			containerRegistry.RegisterDialog<ViewWaitingDialog>(nameof(ViewWaitingDialog));
			containerRegistry.RegisterDialog<PasswordChange>(nameof(PasswordChange));
			containerRegistry.RegisterForNavigation<ViewBlank>(nameof(ViewBlank));
		}

		/// <summary>
		/// Home comes before WorkingHistory: the latter navigates into the HomeRegion of ViewHome,
		/// which Home puts into the shell.
		/// </summary>
		protected override void ConfigureModuleCatalog(IModuleCatalog moduleCatalog)
		{
			moduleCatalog.AddModule<Modules.Home.HomeModule>();
			moduleCatalog.AddModule<Modules.WorkingHistory.WorkingHistoryModule>();
			moduleCatalog.AddModule<Modules.Analyze.AnalyzeModule>();
			moduleCatalog.AddModule<Modules.Calibration.CalibrationModule>();
			moduleCatalog.AddModule<Modules.DeviceSetting.DeviceSettingModule>();
			moduleCatalog.AddModule<Modules.Graph.GraphModule>();
			moduleCatalog.AddModule<Modules.Option.OptionModule>();
			moduleCatalog.AddModule<Modules.PagingDataGrid.PagingDataGridModule>();
			moduleCatalog.AddModule<Modules.SideBar.SideBarModule>();
		}

		protected override Window CreateShell()
		{
			return Container.Resolve<MainWindow>();
		}

		protected override void OnInitialized()
		{
			base.OnInitialized();

			// In maintenance mode ViewHome starts the key check and the timed collection after
			// the maintenance run. Otherwise they start here, once the window and its root dialog
			// host are loaded (the key check may show the reboot notice there).
			if (Container.Resolve<AppInfoContainer>().AppMode == AppLaunchMode.Normal)
			{
				Dispatcher.InvokeAsync(() =>
				{
					var eventAggregator = Container.Resolve<IEventAggregator>();
					eventAggregator.GetEvent<BeginWatchEvent>().Publish(AppInfo.UID);
					eventAggregator.GetEvent<BeginTimerEvent>().Publish();
				}, DispatcherPriority.ContextIdle);
			}
		}
	}
}
