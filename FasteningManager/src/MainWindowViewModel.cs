/*
 * Drives the main window by wiring Prism events to navigation, snackbar messages, restart, a USB
 * dongle watch and a periodic data-collection timer, and starts initializing the service tables on
 * a background thread during construction. Other views trigger this behavior by publishing events:
 * BeginWatchEvent with a UID starts a WMI removal watch that re-runs dongle authentication, and
 * BeginTimerEvent starts the collection timer. A failed authentication or the reboot command
 * aborts collection, sets DialogHost.isAbort, shows the reboot dialog and restarts the process.
 * WMI and timer handlers run off the UI thread, so dialog and shutdown work goes through the
 * dispatcher.
 */
using System;
using System.Management;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using System.Windows;
using Prism.Events;
using Prism.Regions;
using MaterialDesignThemes.Wpf;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using FasteningManager.Services.Interfaces;
using FasteningManager.Core.Mvvm;
using FasteningManager.Core.Events;
using FasteningManager.Core.Exceptions;
using FasteningManager.Core.Logger;
using FasteningManager.DataModels.DTOs;
using FasteningManager.Resources.DialogHost;
using FasteningManager.Resources.Properties;
using FasteningManager.Resources.Config;
using System.Reflection;
using System.Diagnostics;

namespace FasteningManager.ViewModels
{
	using Resources = FasteningManager.Resources.Properties.Resources;
	using DialogHost = FasteningManager.Resources.DialogHost.DialogHost;

	/// <summary>
	///  Main画面用ViewModelクラス
	/// </summary>
	public class MainWindowViewModel : RegionViewModelBase
	{
		#region コマンド

		public ReactiveCommand LoadedCommand { get; set; }
		public ReactiveCommand ClosedCommand { get; set; }
		public ReactiveCommand RebootCommand { get; set; }

		#endregion

		#region バインドプロパティ

		/// <summary>
		/// スナックバーのメッセージプロパティ
		/// </summary>
		public ReactiveProperty<SnackbarMessageQueue> MainMessageQueue { get; }

		/// <summary>
		/// 最小化ボタンラベル
		/// </summary>
		public ReactiveProperty<string> MinimizeText { get; }
		/// <summary>
		/// 最大化ボタンラベル
		/// </summary>
		public ReactiveProperty<string> MaximizeText { get; }
		/// <summary>
		/// 閉じるボタンラベル
		/// </summary>
		public ReactiveProperty<string> CloseText { get; }

		#endregion

		#region フィールド

		/// <summary>
		/// リージョンマネージャー
		/// </summary>
		private readonly IRegionManager regionManager;
		private readonly IDataCollectService dataCollectService;
		private readonly IAppSettingService appSettingService;
		private readonly IRecvSettingService recvSettingService;
		private readonly ICalibrationService calibrationService;
		private readonly ICollectSequenceManagerService sequenceManagerService;
		private readonly ITtngHistoryService ttngHistoryService;
		private readonly IWaveDataService waveDataService;
		private readonly IMaintenanceService maintenanceService;
		/// <summary>
		/// Dongle identifier stored by StartWatching and passed to every authentication check.
		/// </summary>
		private int UID;
		/// <summary>
		/// Stays null until the first StartWatching call; once it is non-null, later calls return
		/// early.
		/// </summary>
		private ManagementEventWatcher removeWatcher = null;
		/// <summary>
		/// Set on the WMI event thread while a check runs and cleared when it ends; volatile so
		/// every thread reads the current value, letting removals that arrive mid-check be dropped.
		/// </summary>
		private volatile bool isProcessing = false;
		private System.Timers.Timer DataCollectTimer = null;
		/// <summary>
		/// Last collection run started by the timer; each tick checks it so a new run is not
		/// started while this one is unfinished.
		/// </summary>
		private Task<DataCollectResult> dataCollectTask = null;

		#endregion
		public MainWindowViewModel(IRegionManager regionManager
			, IDataCollectService dataCollectService
			, IAppSettingService appSettingService
			, IRecvSettingService recvSettingService
			, ICalibrationService calibrationService
			, ICollectSequenceManagerService sequenceManagerService
			, IEventAggregator eventAggregator
			, IMaterialDesignDialogService dialogService
			, ITtngHistoryService ttngHistoryService
			, IWaveDataService waveDataService
			, IMaintenanceService maintenanceService
			, ILogger logger
			, AppInfoContainer container) : base(eventAggregator, dialogService, logger)
		{
			this.regionManager = regionManager;
			this.dataCollectService = dataCollectService;
			this.appSettingService = appSettingService;
			this.recvSettingService = recvSettingService;
			this.calibrationService = calibrationService;
			this.sequenceManagerService = sequenceManagerService;
			this.ttngHistoryService = ttngHistoryService;
			this.waveDataService = waveDataService;
			this.maintenanceService = maintenanceService;

			MainMessageQueue = new ReactiveProperty<SnackbarMessageQueue>
				(new SnackbarMessageQueue().AddTo(disposables));

			MinimizeText = new ReactiveProperty<string>().AddTo(disposables);
			MaximizeText = new ReactiveProperty<string>().AddTo(disposables);
			CloseText = new ReactiveProperty<string>().AddTo(disposables);

			// Reads the version from the executing assembly's file-version resource before the
			// startup log line, which calls GetViewVersion.
			container.Version = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion;

			LogInfo("[起動]アプリケーション起動(" + container.GetViewVersion() + ")", ".ctor");

			eventAggregator.GetEvent<NavigateViewEvent>().Subscribe(NavigateCore);		// 画面遷移をサブスクライブ
			eventAggregator.GetEvent<BeginWatchEvent>().Subscribe(StartWatching);		// 抜去検知開始をサブスクライブ
			eventAggregator.GetEvent<BeginTimerEvent>().Subscribe(StartDataCollect);    // 定周期データ収集開始をサブスクライブ
			eventAggregator.GetEvent<SnackBarMessageEvent>().Subscribe(ShowSnackBar);	// スナックバーをサブスクライブ
			eventAggregator.GetEvent<RebootAppEvent>().Subscribe(Reboot);				// 再起動イベントをサブスクライブ

			eventAggregator.GetEvent<SystemUpdateEvent>().Subscribe(UpdateText);		// 単位系更新イベントをサブスクライブ

			// 表示時
			LoadedCommand =
			new ReactiveCommand()
				.WithSubscribe(() => Loaded())
				.AddTo(disposables);

			// 終了時
			ClosedCommand =
			new ReactiveCommand()
				.WithSubscribe(() => Closed())
				.AddTo(disposables);

			// 再起動(USB抜去ボタン押下時)
			RebootCommand =
				new ReactiveCommand()
					.WithSubscribe(async () => 
					{
						// 中断信号送信
						this.dataCollectService.Abort();
						DialogHost.isAbort = true;

						// Reboot runs only after the dialog task completes, so the user sees the
						// dialog before the process restarts.
						await ShowRebootDialog();
						Reboot();
					})
					.AddTo(disposables);

			// Called last, after the subscriptions and commands exist; it returns at once without
			// waiting for the services.
			Initialize();
		}

		#region 画面操作など

		private void Loaded()
		{
			LogInfo("[画面]表示", "Loaded");
			UpdateText();
		}

		private void Closed()
		{
			LogInfo("[画面]終了", "Closed");
		}

		/// <summary>
		/// Each '/'-separated segment is one request of the form Region:View or Region:View?query,
		/// split on ':' and '?'. For example, "Main:Home?id=3/Side:Menu" navigates Main to Home
		/// with parameters parsed from "id=3" and navigates Side to Menu with none. Null or empty
		/// input does nothing.
		/// </summary>
		protected void NavigateCore(string navigatePath)
		{
			if (string.IsNullOrEmpty(navigatePath))
			{
				return;
			}

			foreach (var view in navigatePath.Split('/'))
			{
				var x = view.Split(':', '?');
				if (x.Length <= 2)
				{
					regionManager.RequestNavigate(x[0], x[1], NavigationCallback);
				}
				else
				{
					var parameters = new NavigationParameters(x[2]);
					regionManager.RequestNavigate(x[0], x[1], NavigationCallback, parameters);
				}
			}
		}

		private void NavigationCallback(NavigationResult result)
		{
			if (result?.Error != null)
			{
				LogError("画面遷移エラー", result?.Error);
			}
		}

		/// <summary>
		/// Runs fire-and-forget on the thread pool. The services start in this order inside one
		/// try, so an exception skips all the services after it and is only logged.
		/// </summary>
		private void Initialize()
		{
			Task.Run(() => 
			{
				try
				{
					appSettingService.Initialize();
					recvSettingService.Initialize();
					calibrationService.Initialize();
					sequenceManagerService.Initialize();
					ttngHistoryService.Initialize();
					waveDataService.Initialize();
					maintenanceService.Initialize();
				}
				catch (Exception ex)
				{
					// ログをとるだけ
					LogError("[設定]各テーブル初期化", ex);
				}
			});
		}

		/// <summary>
		/// Can be called from WMI, timer or command handlers, so the restart runs on the dispatcher
		/// thread: it launches a new instance of the same executable first, then shuts this
		/// application down.
		/// </summary>
		private void Reboot()
		{
			LogInfo("[終了]再起動", "Reboot");
			Application.Current.Dispatcher.Invoke(() =>
			{
				Process.Start(Process.GetCurrentProcess().MainModule.FileName);
				Application.Current.Shutdown();
			});
		}

		#endregion

		#region 認証処理

		/// <summary>
		/// Only the first call takes effect. It watches for deleted Win32_PnPEntity instances,
		/// polled every 2 seconds per WITHIN 2, so any device removal triggers a recheck. The first
		/// authentication runs immediately through RemoveWatch, which starts the watcher on
		/// success.
		/// </summary>
		private void StartWatching(int uid)
		{
			if (removeWatcher != null) 
			{
				return;
			}

			UID = uid;
			removeWatcher = new ManagementEventWatcher();
			removeWatcher.Query = new WqlEventQuery("SELECT * FROM __InstanceDeletionEvent WITHIN 2 WHERE TargetInstance ISA 'Win32_PnPEntity'");
			removeWatcher.EventArrived += new EventArrivedEventHandler(RemoveWatcher_EventArrived);

			LogInfo("[開始]USB抜去監視", "StartWatching");
			RemoveWatch();
		}

		private void RemoveWatcher_EventArrived(object sender, EventArrivedEventArgs e)
		{
			// A removal that arrives while a check is running is ignored, not queued.
			if (isProcessing)
			{
				return;
			}

			isProcessing = true;
			LogInfo("[認証]USB抜去検知", "RemoveWatcher_EventArrived");
			RemoveWatch();
		}		

		/// <summary>
		/// Stops the watcher during the check and restarts it only on success. On failure, the
		/// reboot dialog is shown on the UI thread: Invoke with an async lambda returns that
		/// lambda's Task, which is awaited before Reboot. isProcessing is cleared at the end.
		/// </summary>
		private async void RemoveWatch()
		{
			removeWatcher.Stop();
			using (DongleController dongle = new DongleController())
			{
				// Zero counts as success, matching DongleResult.Success.
				if ((int)dongle.Auth(UID) == 0)
				{
					LogInfo("[認証]成功", "RemoveWatch");
					removeWatcher.Start();
				}
				else 
				{
					LogWarn("[認証]失敗", "RemoveWatch");

					//// 中断信号送信
					this.dataCollectService.Abort();
					DialogHost.isAbort = true;

					await Application.Current.Dispatcher.Invoke(async () =>
					{
						await ShowRebootDialog();
					});
					Reboot();
				}
			}
			isProcessing = false;
		}

		#endregion

		#region 定周期データ収集

		/// <summary>
		/// Reads the interval in minutes from the DataCollect entry. Unparsable text becomes 0, and
		/// any value outside 1 to 1440 falls back to 5. For example, "10" gives 10*60*1000 = 600000
		/// ms, while "abc" or "2000" give 300000 ms.
		/// </summary>
		private void StartDataCollect()
		{
			// ConfigServiceから取得して設定する
			string DataCollectTimerConf = ConfigService.Current["DataCollect"];

			if (!int.TryParse(DataCollectTimerConf, out int DataCollectTimerValue))
			{
				DataCollectTimerValue = 0;
			}

			// 本来は設定上限を1,440分（24時間）とし、上限値の異常であることを考慮し5分を設定する
			if (DataCollectTimerValue < 1 || 1440 < DataCollectTimerValue)
			{
				DataCollectTimerValue = 5;
				LogWarn("[開始]定周期データ収集タイマー値異常のため、デフォルト値(5分)を設定", "StartDataCollect");
			}

			// System.Timers.Timer repeats by default, so Elapsed fires every interval on
			// thread-pool threads.
			DataCollectTimer = new System.Timers.Timer(DataCollectTimerValue*60*1000);
			DataCollectTimer.Elapsed += DataCollectTimer_Elapsed;
			DataCollectTimer.Start();
			LogInfo("[開始]定周期データ収集タイマー", "StartDataCollect");
		}

		/// <summary>
		/// If the previous run is unfinished, the tick is only logged. Otherwise TimerAsync is
		/// started via Task.Run and awaited, so the end log follows the run.
		/// </summary>
		private async void DataCollectTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			LogInfo("[開始]定周期データ収集", "DataCollectTimer_Elapsed");
			
			// 前回タスクが実行中なら処理を飛ばす
			if (dataCollectTask != null && !dataCollectTask.IsCompleted)
			{
				LogInfo("[中止]データ収集中", "DataCollectTimer_Elapsed");
			}
			else
			{
				dataCollectTask = Task.Run(() =>
				{
					return dataCollectService.TimerAsync();
				});

				// Task完了まで待機
				await dataCollectTask;
			}

			LogInfo("[終了]定周期データ収集", "DataCollectTimer_Elapsed");
		}


		#endregion

		/// <summary>
		/// A string is shown as is, and an Exception is turned into text by ErrorTranslator; any
		/// other payload, including null, enqueues an empty message.
		/// </summary>
		private void ShowSnackBar(object parameter)
		{
			var message = string.Empty;

			if (parameter is string)
			{
				message = (string)parameter;
			}
			else if (parameter is Exception)
			{
				Exception ex = (Exception)parameter;
				message = ErrorTranslator.GetErrorMessage(ex);
			}

			MainMessageQueue.Value.Enqueue(message);
			LogInfo("[スナックバー]" + message, "ShowSnackBar");
		}

		/// <summary>
		/// Re-reads the window button labels from the resources; runs on Loaded and on every
		/// SystemUpdateEvent.
		/// </summary>
		private void UpdateText()
		{
			MinimizeText.Value = Resources.WindowButtonMinimize;
			MaximizeText.Value = Resources.WindowButtonMaximize;
			CloseText.Value    = Resources.WindowButtonClose;
		}
		
	}
}
