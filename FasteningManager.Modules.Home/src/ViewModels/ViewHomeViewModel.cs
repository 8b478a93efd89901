/*
 * Runs the home screen: its commands open setting, version and manual dialogs and switch views in
 * the home region, and it also watches the database and the maintenance schedule. Rendered runs
 * only once, because isLoaded guards it; in maintenance launch mode it first shows the maintenance
 * dialog, then starts the schedule timer and the file watcher. It subscribes to the database-watch
 * events and publishes one to get a first reading. After that, each size change of the database
 * file republishes DbWatchEvent, which sets the warning text or stops data collection. When the
 * clock reaches the scheduled time, the timer writes maintenance settings to the config and asks
 * for an application reboot.
 */
using FasteningManager.Core;
using FasteningManager.Core.Events;
using FasteningManager.Core.Logger;
using FasteningManager.Core.Mvvm;
using FasteningManager.DataModels.DTOs;
using FasteningManager.DataModels.DTOs.Defines;
using FasteningManager.Impl.Db;
using FasteningManager.Resources;
using FasteningManager.Resources.Config;
using FasteningManager.Resources.Properties;
using FasteningManager.Services.Interfaces;
using Prism.Events;
using Prism.Regions;
using Prism.Services.Dialogs;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Timers;

namespace FasteningManager.Modules.Home.ViewModels
{
	using Resources = FasteningManager.Resources.Properties.Resources;

	public class ViewHomeViewModel : RegionViewModelBase
	{
		private readonly IDataCollectService dataCollectService;
		private readonly IMaintenanceService maintenanceService;
		private readonly ITtngHistoryService ttngHistoryService;

		private readonly AppInfoContainer appInfoContainer;

		/// <summary>
		/// Created on the first StartMaintenanceWatching call and reused afterwards, so its Elapsed
		/// handler is attached only once.
		/// </summary>
		private Timer MaintenanceTimer;
		/// <summary>
		/// Next maintenance time from the maintenance service; null means nothing is scheduled and
		/// the timer stops at its next tick.
		/// </summary>
		private DateTime? ScheduledDate;

		private readonly FileSystemWatcher DbWatcher = new();

		public ReactiveCommand RenderedCommnad { get; set; }
		public ReactiveCommand<ViewFunction> NavigateCommand { get; }
		public ReactiveCommand OpenSystemSetting { get; }
		public ReactiveCommand OpenAccountSetting { get; }
		public ReactiveCommand OpenReceiverSetting { get; }
		public ReactiveCommand OpenUserManual { get; }
		public ReactiveCommand OpenVersion { get; }
		public ReactiveCommand Maintenance { get; }


		public ReactivePropertySlim<string> WarningText { get; set; }
		public ReactivePropertySlim<bool> WarningVisible { get; set; }
		public ReactiveProperty<ViewFunction> SelectedFunction { get; set; }

		/// <summary>
		/// Set by the first Rendered call so later calls return at once.
		/// </summary>
		private bool isLoaded = false;

		public ViewHomeViewModel(IEventAggregator eventAggregator, 
			IMaterialDesignDialogService dialogService,
			IMaintenanceService maintenanceService,
			IDataCollectService dataCollectService,
			ITtngHistoryService ttngHistoryService,
			ILogger logger,
			AppInfoContainer appInfoContainer) : base(eventAggregator, dialogService, logger)
		{
			this.dataCollectService = dataCollectService;
			this.maintenanceService = maintenanceService;
			this.ttngHistoryService = ttngHistoryService;
			this.appInfoContainer = appInfoContainer;

			SelectedFunction = new ReactiveProperty<ViewFunction>(ViewFunction.WorkingHistory).AddTo(disposables);
			WarningText = new ReactivePropertySlim<string>().AddTo(disposables);
			WarningVisible = new ReactivePropertySlim<bool>(true).AddTo(disposables);

			RenderedCommnad = new ReactiveCommand()
				.WithSubscribe(() => Rendered())
				.AddTo(disposables);

			NavigateCommand = new ReactiveCommand<ViewFunction>()
				.WithSubscribe(NavigateView)
				.AddTo(disposables);

			OpenSystemSetting = new ReactiveCommand()
				.WithSubscribe(async () =>
				{
					var result = await ShowSubDialog("ViewSystemSetting");
					if (result.Result == ButtonResult.OK)
					{
						// The refresh events are published on a worker task wrapped in
						// ShowWaiting; this runs only when the settings dialog closes with OK.
						await ShowWaiting(Task.Run(() =>
						{
							eventAggregator.GetEvent<PagingDataGridTotalRefreshEvent>().Publish(PageDataGridType.Tightening);
							eventAggregator.GetEvent<PagingDataGridResetEvent>().Publish(null);
							eventAggregator.GetEvent<RefreshLocalReceiversEvent>().Publish();
							eventAggregator.GetEvent<SystemUpdateEvent>().Publish();
							return true;
						}));
					}
				})
				.AddTo(disposables);

			OpenAccountSetting = new ReactiveCommand()
				.WithSubscribe(async () => await ShowSubDialog("PasswordChange"))
				.AddTo(disposables);

			OpenReceiverSetting = new ReactiveCommand()
				.WithSubscribe(() => 
				{
					// None is not in the NavigateView table, so this clears the function selection
					// and navigates by region path directly.
					SelectedFunction.Value = ViewFunction.None;
					NavigateView("HomeRegion:" + "ViewReceiverManager");
				})
				.AddTo(disposables);
			
			OpenUserManual = new ReactiveCommand().WithSubscribe(() => ShowManual()).AddTo(disposables);

			OpenVersion = new ReactiveCommand()
				.WithSubscribe(async () => await ShowSubDialog("ViewVersion"))
				.AddTo(disposables);

			Maintenance = new ReactiveCommand()
				.WithSubscribe(async () =>
				{
					var result = await ShowSubDialog("ViewMaintSetting");
					if (result.Result == ButtonResult.OK)
					{
						await ShowWaiting(Task.Run(() =>
						{
							// Restarts the schedule timer so it rereads the scheduled date that
							// the dialog may have changed.
							StartMaintenanceWatching();
							return true;
						}));
					}
				})
				.AddTo(disposables);
		}

		public override void OnNavigatedTo(NavigationContext navigationContext)
		{
			LogInfo("[画面]表示", nameof(OnNavigatedTo));
			base.OnNavigatedTo(navigationContext);
		}

		public override void OnNavigatedFrom(NavigationContext navigationContext)
		{
			LogInfo("[画面]終了", nameof(OnNavigatedFrom));
			base.OnNavigatedFrom(navigationContext);

			// These remove the handlers that Rendered subscribed.
			eventAggregator.GetEvent<DbWatchEvent>().Unsubscribe(DbWatchEvent);
			eventAggregator.GetEvent<DbWatchVisibleEvent>().Unsubscribe(DbWatchVisibleEvent);
		}

		private void NavigateView(ViewFunction view)
		{
			(ViewFunction View, string NavigatePath) des = new[]
				{
					(ViewFunction.WorkingHistory, $"{RegionNames.HomeRegion}:ViewWorkingHistoryHome"),
					(ViewFunction.DeviceSetting, $"{RegionNames.HomeRegion}:ViewDeviceSettingHome"),
					(ViewFunction.Analyze, $"{RegionNames.HomeRegion}:ViewAnalyzeHome"),
					(ViewFunction.Calibration,
						$"{RegionNames.HomeRegion}:ViewCalibrationHistory/" +
						$"{RegionNames.CalibrationHistorySideMenuRegion}:TreeSideBar/" +
						$"{RegionNames.CalibrationHistoryGridRegion}:PagingDataGrid?" +
						$"PageDataGridData={PageDataGridType.Calibrate}")
				}
				.FirstOrDefault(x => x.Item1 == view);

			// Every navigation through the function table also shows the database warning area
			// again.
			NavigateView(des.NavigatePath);
			eventAggregator.GetEvent<DbWatchVisibleEvent>().Publish(true);
		}
		
		private async void ShowManual()
		{
			try
			{
				using (var p = new Process())
				{
					var language = ConfigService.Current["Language"];
					// Any language setting other than "ja" opens the English manual; a missing
					// file or a failed start ends in the catch below.
					p.StartInfo.FileName = language == "ja" ? @".\manual\FasteningManagerUserManual_jp.pdf" : @".\manual\FasteningManagerUserManual_en.pdf";
					p.StartInfo.UseShellExecute = true;
					p.Start();
				}
			}
			catch
			{
				await ShowInfo(string.Empty, Resources.UserManualOpenErrorFailed);
			}
		}

		private async void Rendered()
		{
			if (isLoaded)
			{
				return;
			}
			else
			{
				isLoaded = true;
			}

			if (appInfoContainer.AppMode == AppLaunchMode.Maintenance)
			{
				// Polls every 100 ms until only the root view is showing, so the maintenance
				// dialog does not open over another dialog.
				while (!IsShowingRootOnly() == true)
				{
					await Task.Delay(100);
				}

				var result = await ShowSubDialog("ViewMaintenance");

				// The maintenance dialog's result carries the text to show under the "Message"
				// key.
				await ShowInfo("", result.Parameters.GetValue<string>("Message"));

				eventAggregator.GetEvent<BeginWatchEvent>().Publish(1003017388);
				eventAggregator.GetEvent<BeginTimerEvent>().Publish();
			}

			StartMaintenanceWatching();
			StartDbWatching();

			eventAggregator.GetEvent<DbWatchEvent>().Subscribe(DbWatchEvent);
			eventAggregator.GetEvent<DbWatchVisibleEvent>().Subscribe(DbWatchVisibleEvent);
			// Publishing once here computes the warning level at startup, before any file change
			// has happened.
			eventAggregator.GetEvent<DbWatchEvent>().Publish();

			// Checked after the watchers start, so the missed-schedule notice does not delay
			// monitoring.
			if (maintenanceService.IsPassedSchedule(DateTime.Now))
			{
				await ShowInfo("", Resources.MaintPassedSchedule);
			}
		}

		private void StartDbWatching()
		{
			// The database file is expected next to the executing assembly, and only size changes
			// of that one file raise events.
			DbWatcher.Path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
			DbWatcher.Filter = DataBaseContext.DbName;
			DbWatcher.NotifyFilter = NotifyFilters.Size;
			DbWatcher.IncludeSubdirectories = false;
			DbWatcher.Changed += DbWatcher_EventChanged;
			DbWatcher.EnableRaisingEvents = true;
		}

		private void DbWatcher_EventChanged(object obj, FileSystemEventArgs e)
		{
			// Runs on the watcher's thread; it only republishes, and the Prism subscriber does the
			// real work.
			if (e.ChangeType == WatcherChangeTypes.Changed)
			{
				eventAggregator.GetEvent<DbWatchEvent>().Publish();
			}
		}

		private void DbWatchEvent()
		{
			var filePath = Path.Combine(DbWatcher.Path, DbWatcher.Filter);
			var fileSize = maintenanceService.GetSize(filePath);
			var historyCount = ttngHistoryService.Count();

			// Level 0 means no warning, 1 a warning, and 2 that collection stops. An aborted
			// collector always gives 2. Otherwise, for example, a size of 46 with 10,000,000
			// histories fails the first arm (46 is not below 45) and matches the second, giving 1.
			// A size of 30 with 36,000,000 histories fails the first arm on the count and also
			// gives 1. Any count of 40,000,000 or more gives 2.
			var level = dataCollectService.IsAbort switch
			{
				true => 2,
				false => fileSize switch
				{
					< 45 when historyCount < 35000000 => 0,
					< 49 when historyCount < 40000000 => 1,
					_ => 2,
				}
			};

			switch (level)
			{
				case 1:
					WarningText.Value = Resources.MaintFileSizeWarning1;
					break;
				case 2:
					// Collection is aborted and the reason logged only on the first time; the
					// abort event and the warning text are repeated on every check.
					if (!dataCollectService.IsAbort)
					{
						dataCollectService.Abort();
						LogWarn($"[保守]DBファイルサイズ容量超過のため収集停止 DB:{fileSize}GB, 締付履歴:{historyCount}本");
					}
					eventAggregator.GetEvent<DataCollectAbortEvent>().Publish();
					WarningText.Value = Resources.MaintFileSizeWarning2;
					break;
				default:
					WarningText.Value = string.Empty;
					break;
			}
		}

		private void DbWatchVisibleEvent(bool visible)
		{
			WarningVisible.Value = visible;
		}

		#region 定周期メンテナンス監視

		private void StartMaintenanceWatching()
		{
			if (MaintenanceTimer == null)
			{
				// The timer fires every 200 ms and each tick compares the current second with
				// ScheduledDate.
				MaintenanceTimer = new Timer(200);
				MaintenanceTimer.Elapsed += MaintenanceScheduleTimer_Elapsed;
			}
			else
			{
				// Stopping before the date is reread keeps a running tick from testing a stale
				// date.
				MaintenanceTimer.Stop();
			}

			ScheduledDate = maintenanceService.GetScheduledDate(DateTime.Now);

			MaintenanceTimer.Start();

			LogInfo($"[開始]定周期メンテナンススケジュール監視タイマー 次回:{(ScheduledDate.HasValue ? ScheduledDate.Value.ToString() : "None")}");
		}

		private void MaintenanceScheduleTimer_Elapsed(object sender, ElapsedEventArgs e)
		{
			// Stopping first means a tick never overlaps the next one; the timer restarts only in
			// the else branch below.
			MaintenanceTimer.Stop();

			if (!ScheduledDate.HasValue)
			{
				return;
			}

			// Formatting and parsing drops the sub-second part, so the compare works at
			// whole-second precision and several 200 ms ticks fall in the matching second.
			var time = DateTime.Parse($"{DateTime.Now:yyyy-MM-dd HH:mm:ss}");

			if (time == ScheduledDate)
			{
				LogInfo($"[保守]自動メンテナンス時刻に到達したためメンテナンスを開始します");

				// Collection stops, and the launch mode, maintenance type and date are stored in
				// the config. The reboot event then follows, and the timer is not restarted.
				dataCollectService.Abort();

				ConfigService.Current["LaunchMode"] = AppLaunchMode.Maintenance.ToString();
				ConfigService.Current["MaintenanceType"] = MaintenanceType.Auto.ToString();
				ConfigService.Current["MaintenanceDate"] = ScheduledDate.Value.ToString();

				eventAggregator.GetEvent<RebootAppEvent>().Publish();
			}
			else
			{
				MaintenanceTimer.Start();
			}
		}

		#endregion
	}
}
