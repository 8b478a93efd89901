using System;
using Microsoft.EntityFrameworkCore;
using Prism.Ioc;
using FasteningManager.Core.Logger;
using FasteningManager.DataContract.Repositories;
using FasteningManager.DataModels.DTOs;
using FasteningManager.DataModels.DTOs.Defines;
using FasteningManager.Impl.Db;
using FasteningManager.Repositories;
using FasteningManager.Resources.Config;
using FasteningManager.Services;
using FasteningManager.Services.Interfaces;

namespace FasteningManager
{
	/// <summary>
	/// The program's own registrations (services, repositories, logger, containers). Kept apart
	/// from App, which also registers the views, so that it names no WPF type.
	/// </summary>
	public static class AppRegistration
	{
		/// <summary>
		/// Brings the database beside the program to the latest migration (the work database has
		/// no migrations: its tables are made when needed).
		/// </summary>
		public static void MigrateDatabase()
		{
			using (var context = new DataBaseContext())
			{
				context.Database.Migrate();
			}
		}

		public static void RegisterTypes(IContainerRegistry containerRegistry)
		{
			// Services that keep state between calls (flags, settings, paging filters, lists) are
			// shared by every view model.
			containerRegistry.RegisterSingleton<IMaterialDesignDialogService, MaterialDesignDialogService>();
			containerRegistry.RegisterSingleton<IAppSettingService, AppSettingService>();
			containerRegistry.RegisterSingleton<IDataCollectService, DataCollectService>();
			containerRegistry.RegisterSingleton<ILogCollectService, LogCollectService>();
			containerRegistry.RegisterSingleton<ITtngCollectService, TtngCollectService>();
			containerRegistry.RegisterSingleton<IGraphDataService, GraphDataService>();
			containerRegistry.RegisterSingleton<ICalibrationService, CalibrationService>();
			containerRegistry.RegisterSingleton<IErrorHistoryService, ErrorHistoryService>();
			containerRegistry.RegisterSingleton<ITorqueCheckService, TorqueCheckService>();
			containerRegistry.RegisterSingleton<ITtngHistoryService, TtngHistoryService>();
			containerRegistry.RegisterSingleton<IRecvSettingService, RecvSettingService>();
			containerRegistry.Register<ICollectSequenceManagerService, CollectSequenceManagerService>();
			containerRegistry.Register<IMaintenanceService, MaintenanceService>();
			containerRegistry.Register<IWaveDataService, WaveDataService>();
			containerRegistry.Register<IMessageService, MessageService>();

			// Repositories open the database beside the program (empty connection string).
			containerRegistry.Register<IAppSettingRepository, AppSettingRepository>();
			containerRegistry.Register<ICalibrationHistoryRepository, CalibrationHistoryRepository>();
			containerRegistry.Register<ICollectSequenceRepository, CollectSequenceRepository>();
			containerRegistry.Register<IErrorHistoryRepository, ErrorHistoryRepository>();
			containerRegistry.Register<ILiveReceiverRepository, LiveReceiverRepository>();
			containerRegistry.Register<ILocalReceiverRepository, LocalReceiverRepository>();
			containerRegistry.Register<ILogRecvErrRepository, LogRecvErrRepository>();
			containerRegistry.Register<ILogRecvRepository, LogRecvRepository>();
			containerRegistry.Register<ILogStatsRecvRepository, LogStatsRecvRepository>();
			containerRegistry.Register<ILogStatsToolRepository, LogStatsToolRepository>();
			containerRegistry.Register<ILogToolErrRepository, LogToolErrRepository>();
			containerRegistry.Register<ILogToolRepository, LogToolRepository>();
			containerRegistry.Register<IMaintenanceRepository, MaintenanceRepository>();
			containerRegistry.Register<ITighteningRepository, TighteningRepository>();
			containerRegistry.Register<ITorqueCheckRepository, TorqueCheckRepository>();
			containerRegistry.Register<IWaveDataRepository, WaveDataRepository>();
			containerRegistry.Register<ILogCollectRepository, LogCollectRepository>();
			containerRegistry.Register<IReceiverRegistRepository, ReceiverRegistRepository>();
			containerRegistry.Register<ITighteningCollectRepository, TighteningCollectRepository>();

			containerRegistry.RegisterSingleton<ILogger, Logger>();
			containerRegistry.RegisterInstance(LoadAppInfo());
			containerRegistry.RegisterSingleton<AppDataContainer>();
		}

		/// <summary>
		/// The launch mode and the maintenance run the last session asked for (ViewHomeViewModel
		/// writes them before a scheduled restart); a value that doesn't parse keeps the default.
		/// </summary>
		private static AppInfoContainer LoadAppInfo()
		{
			var info = new AppInfoContainer();
			if (Enum.TryParse(ConfigService.Current["LaunchMode"], out AppLaunchMode mode)) info.AppMode = mode;
			if (Enum.TryParse(ConfigService.Current["MaintenanceType"], out MaintenanceType type)) info.MaintenanceType = type;
			if (DateTime.TryParse(ConfigService.Current["MaintenanceDate"], out DateTime date)) info.MaintenanceDate = date;
			return info;
		}
	}
}
