/*
 * Runs a one-time database maintenance pass when the dialog's view loads, then closes the dialog
 * with a result message. Loaded checks free disk space and runs Start on a worker thread. Start
 * exports and deletes a slice of old fastening history, removes an old database file, vacuums the
 * database, deletes the work database file and saves a maintenance history entry. Whether the pass
 * finishes, is skipped for lack of space or throws, the launch mode is set back to Normal before
 * RequestClose is raised. OnDialogOpened and OnDialogClosed push and pop a dialog host identifier
 * around the dialog's lifetime.
 */
using FasteningManager.Core.Logger;
using FasteningManager.Core.Mvvm;
using FasteningManager.DataModels.DTOs;
using FasteningManager.DataModels.DTOs.Defines;
using FasteningManager.Impl.Db;
using FasteningManager.Resources.DialogHost;
using FasteningManager.Services.Interfaces;
using Prism.Events;
using Prism.Services.Dialogs;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace FasteningManager.Modules.Home.ViewModels
{
    public class ViewMaintenanceViewModel : RegionViewModelBase, IDialogAware
    {
        /// <summary>
        /// Record-count threshold: history is exported and pruned only when the count from
        /// GetMaintInfo exceeds 30,000,000, and the same value is passed to that call.
        /// </summary>
        private const int TtngLimit = 30000000;

        // バックアップ先フォルダ
        private const string BackupDir = @".\backup";

        // バックアップファイル
        private const string BackupFile = "AutomatedMaintenance.csv";

        private readonly ITtngHistoryService ttngHistoryService;
        private readonly IMaintenanceService maintenanceService;
        private readonly AppInfoContainer appInfoContainer;

        /// <summary>
        /// 連続起動防止
        /// </summary>
        private bool isLoaded = false;

        public string Title => string.Empty;

        /// <summary>
        /// Raised once, at the end of Loaded, with OK and a "Message" parameter holding the chosen
        /// resource string.
        /// </summary>
        public event Action<IDialogResult> RequestClose;

        /// <summary>
        /// Loadedイベントコマンド
        /// </summary>
        public ReactiveCommand LoadedCommand { get; set; }

        public ViewMaintenanceViewModel(IEventAggregator eventAggregator, IMaterialDesignDialogService dialogService,
            ITtngHistoryService ttngHistoryService, IMaintenanceService maintenanceService, ILogger logger, AppInfoContainer appInfoContainer)
            : base(eventAggregator, dialogService, logger)
        {
            this.ttngHistoryService = ttngHistoryService;
            this.maintenanceService = maintenanceService;
            // アプリケーション情報
            this.appInfoContainer = appInfoContainer;
            // Loadedイベント
            LoadedCommand = new ReactiveCommand().WithSubscribe(Loaded).AddTo(disposables); ;
        }

        public bool CanCloseDialog() => true;

        public void OnDialogOpened(IDialogParameters parameters)
        {
            LogInfo("[画面]開始");

            // Paired with the Pop in OnDialogClosed, so the host's stack returns to its earlier
            // state when the dialog closes.
            DialogHost.Current.Push("Maintenance");
        }

        public void OnDialogClosed()
        {
            DialogHost.Current.Pop();

            LogInfo("[画面]終了");
        }

        /// <summary>
        /// Loaded時イベント
        /// </summary>
        private async void Loaded()
        {
            // 連続起動防止
            if (isLoaded)
            {
                return;
            }
            // Set before the first await, so a second Loaded raised mid-run returns at once; it is
            // never reset, so each instance runs maintenance only once.
            isLoaded = true;

            LogInfo("[保守]メンテナンス開始");

            string msgKey = string.Empty;

            //メンテナンス設定使用パスの取得
            var setting = maintenanceService.GetSetting();
            // メンテナンス処理種別を取得
            var maintType = appInfoContainer.MaintenanceType;

            try
            {
                // ディスク空き容量が５０ＧＢ未満ならメンテしない
                var availableDisk = maintenanceService.GetDiskSpace();
                // The warning log labels this value in GB; for example, 49 skips maintenance while
                // 50 runs it.
                if (availableDisk >= 50)
                {
                    // 非同期実行
                    await Task.Run(() => Start(setting, maintType));

                    msgKey = FasteningManager.Resources.Properties.Resources.MaintDlgMaintenanceComplete;
                }
                else
                {
                    // ログ追加
                    LogWarn(string.Format("[保守]ディスク空き容量不足のためメンテナンス中止 空き:{0}GB", availableDisk));
                    // Keeps the dialog open about two seconds before it closes with the low-space
                    // message.
                    await Task.Delay(2000);

                    msgKey = FasteningManager.Resources.Properties.Resources.MaintDlgStrageSpaceNg;
                }
            }
            catch (Exception ex)
            {
                // Exceptions thrown inside Start reach here through the await; the launch-mode
                // reset below still runs.
                LogError("[保守]メンテナンスに失敗しました。", ex);
                msgKey = FasteningManager.Resources.Properties.Resources.MaintDlgMaintenanceNg;
            }

            //通常起動に変更
            this.appInfoContainer.AppMode = AppLaunchMode.Normal;
            // Written both to the in-memory app info and to the config store, so the next launch
            // also starts in normal mode.
            FasteningManager.Resources.Config.ConfigService.Current["LaunchMode"] = AppLaunchMode.Normal.ToString();

            LogInfo("[保守]メンテナンス終了");

            var dicParam = new DialogParameters();
            dicParam.Add("Message", msgKey);
            RequestClose?.Invoke(new DialogResult(ButtonResult.OK, dicParam));
        }

        // DB保守を開始
        private bool Start(MaintenanceInformation setting, MaintenanceType maintType)
        {
            // ファスニング締結工法のとき
            TtngMaintenance(setting, maintType);
            // データベース最適化
            DbMaintenance();
            // 保守履歴保存
            SaveHistory(appInfoContainer.MaintenanceDate);

            // Always returns true; failures surface only as exceptions.
            return true;
        }

        /// <summary>
        /// ファスニング締結工法メンテナンス
        /// </summary>
        /// <param name="setting">メンテナンス設定</param>
        /// <param name="maintType">メンテナンス処理種別</param>
        private void TtngMaintenance(MaintenanceInformation setting, MaintenanceType maintType)
        {
            DateTime maxDate = default;

            // 保守履歴、メンテナンス開始日、終了日を取得
            (var compCount, var minDate, var maxDateRecord) = ttngHistoryService.GetMaintInfo(TtngLimit);

            // レコード数と最小、最大値が有効かチェックする
            if (compCount <= TtngLimit || !minDate.HasValue || !maxDateRecord.HasValue)
            {
                // Nothing is backed up or deleted here, but DbMaintenance and SaveHistory still
                // run afterwards.
                return;
            }

            // バックアップ先CSVファイルを選択
            var backupDir = setting.CsvSaveFolder ?? BackupDir;
            // Creates the folder if it is missing; when CsvSaveFolder is null, the relative
            // .\backup under the working directory is used.
            Directory.CreateDirectory(backupDir);

            // メンテナンス開始日
            var dtFrom = minDate.Value.Date;
            // メーインテナンス終了日
            var dtMaxRec = maxDateRecord.Value.Date;

            // メンテナンス処理日数での処理終了日を計算する
            maxDate = new DateTime();
            // Manual mode spans from the oldest record date to the end date the service returns.
            // Automatic mode spans one month, or 6 days for weekly, so a start on the 10th ends on
            // the 16th (seven days inclusive), and the end is clamped to the latest record date.
            if (maintType == MaintenanceType.Manual)
            {
                // 履歴データ削除期間でのメンテナンスの場合は、データベース内の指定された履歴期間での処理終了日が取得する
                maxDate = dtMaxRec;
            }
            else
            {
                // 自動メンテナンスのときは、指定日付から1か週間/１カ月を超えないように計算する
                if (setting.Frequency == MaintenanceFrequency.Monthly)
                {
                    // 月単位の場合は、1か月加算した日
                    maxDate = dtFrom.AddMonths(1);
                }
                else
                {
                    // 週の場合は6日後(1週間-1日)
                    maxDate = dtFrom.AddDays(6);
                }
                //　処理終了日を超えないうようにする
                if (maxDate.Date > dtMaxRec.Date) { maxDate = dtMaxRec; }
            }

            // フィルタ昨日用時分を設定する
            dtFrom = DateTime.Parse(string.Format("{0:yyyy-MM-dd} 00:00:00", dtFrom));
            // The range now runs from 00:00:00 on the first day to 23:59:59 on the last, so the
            // raw SQL bounds include the whole end day.
            maxDate = DateTime.Parse(string.Format("{0:yyyy-MM-dd} 23:59:59", maxDate));

            // フィルタリング
            var recvEnum = Enumerable.Range(1, 10);
            var toolEnum = Enumerable.Range(1, 8);
            // Encodes each receiver/tool pair as r*10+t for receivers 1–10 and tools 1–8, giving
            // 80 codes (11–18 … 101–108). This matches the (RecvNo * 10) + ToolNo expression in
            // the SQL filter.
            ttngHistoryService.RecvTools = recvEnum.SelectMany(_ => toolEnum, (r, t) => r * 10 + t);
            ttngHistoryService.Filter = x => x.DateTime.Date >= dtFrom && x.DateTime.Date <= maxDate;
            // CSV出力
            ttngHistoryService.Output(backupDir + @"\" + BackupFile, null, setting.CsvFormat);
            // DB削除
            ttngHistoryService.RawSqlFilter = CreateTtngRawSqlFilter(dtFrom, maxDate, ttngHistoryService.RecvTools);
            // Runs after Output, so the rows are written to the CSV before they are removed, using
            // the raw SQL filter set just above.
            ttngHistoryService.Delete(null);
        }

        // TTNGフィルター(RawSQL用)
        private string CreateTtngRawSqlFilter(DateTime minDate, DateTime maxDate, IEnumerable<int> selector)
        {
            // Dates are inlined as text in yyyy-MM-dd HH:mm:ss form and compared with the DateTime
            // column.
            var filter = $"WHERE ((DateTime >= '{minDate:yyyy-MM-dd HH:mm:ss}') ";
            filter += $"AND (DateTime <= '{maxDate:yyyy-MM-dd HH:mm:ss}')) ";
            // Aggregate joins the codes with commas, for example "11,12,…,108"; it needs at least
            // one element.
            filter += $"AND (RecvNo * 10) + ToolNo IN ({selector.Select(x => x.ToString()).Aggregate((a, b) => a + "," + b)}) ";
            return filter;
        }

        // DBメンテナンス
        private void DbMaintenance()
        {
            // 古いDBファイルを削除する
            string fileName = Path.Combine(
                Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), DataBaseContext.OldDbName);

            // Looks for the old database file beside the executing assembly and deletes it only if
            // present.
            if (File.Exists(fileName))
            {
                File.Delete(fileName);
            }

            // Vacuum runs after the history delete in TtngMaintenance, since Start calls that
            // first.
            maintenanceService.Vacuum();

            // File.Delete does not throw when the file is absent, so this needs no existence
            // check.
            File.Delete(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location),
                DataBaseContextWork.DbName));
        }

        /// <summary>
        /// 保守履歴保存
        /// </summary>
        /// <param name="date">保守対象期間（開始&～完了日時）</param>
        private void SaveHistory(DateTime date)
        {
            // The date comes from appInfoContainer.MaintenanceDate via Start.
            maintenanceService.SaveHistory(date);
        }
    }
}
