/*
 * Keeps one automatic-maintenance setting row and a history of run times, turns the stored strings
 * into typed values, and works out when the next scheduled run falls and whether a run is due.
 * Initialize seeds defaults so that SaveSetting and IsPassedSchedule find a setting row and a
 * history row. GetScheduledDate and IsPassedSchedule both go through GetSetting and then the
 * weekly or monthly date helpers, which share GetSpecifyDate and GetAddDays. Vacuum compacts the
 * SQLite file next to the executable by swapping files. GetDiskSpace and GetSize report space in
 * whole gigabytes.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using FasteningManager.Core.Logger;
using FasteningManager.Core.Mvvm;
using FasteningManager.DataContract.Entities;
using FasteningManager.DataContract.Repositories;
using FasteningManager.DataModels.DTOs;
using FasteningManager.DataModels.DTOs.Defines;
using FasteningManager.Impl.Db;
using FasteningManager.Services.Interfaces;

namespace FasteningManager.Services
{
    /// <summary>
    /// メンテナンスサービス
    /// </summary>
    public class MaintenanceService : ServiceBase, IMaintenanceService
    {
        private readonly IMaintenanceRepository maintenanceRepository;

        private const string BackupDir = "\\backup";

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="maintenanceRepository">メンテナンス情報リポジトリ</param>
        /// <param name="logger">ログ</param>
        public MaintenanceService(IMaintenanceRepository maintenanceRepository, ILogger logger) : base(logger)
        {
            this.maintenanceRepository = maintenanceRepository;
        }

        /// <summary>
        /// 初期化処理
        /// </summary>
        public void Initialize()
        {
            // メンテナンス設定の登録
            if (maintenanceRepository.GetAll().Any() == false)
            {
                // DB登録用メンテナンス設定
                var setting = new T_MaintenanceSetting()
                {
                    Auto = false,   // 自動メンテナンスを行う: いいえ
                    Frequency = MaintenanceFrequency.Weekly.ToString(), // 頻度: 毎週
                    WeekOfMonth = MaintenanceWeekOfMonth.First.ToString(),  // 第X週目: 第1週
                    DayOfWeek = MaintenanceDayOfWeek.Monday.ToString(), // ○曜日: 月曜日
                    Oclock = MaintenanceOclock.Oclock0.ToString(),  // X時: 0時
                    CsvFormat = CsvFormat.PerioudAndComma.ToString(),   // CSVフォーマット: カンマ・小数点
                    CsvSaveFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + BackupDir  // CSVファイル保管先: アプリケーション直下/backup
                };

                // DBに登録
                maintenanceRepository.Add(setting);
            }

            // メンテナンス履歴の登録
            if (maintenanceRepository.GetLatestHistory() == null)
            {
                var now = DateTime.Now;
                // The default setting row is written only when the table is empty, and this first
                // history row only when none exists. Rebuilding the time from its parts drops the
                // sub-second part. IsPassedSchedule later reads this row as the last run.
                now = new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second);
                var history = new T_MaintenanceHistory()
                {
                    DateTime = now
                };
                maintenanceRepository.AddHistory(history);
            }
        }

        /// <summary>
        /// メンテナンス設定を取得する
        /// </summary>
        /// <returns>メンテナンス設定</returns>
        public MaintenanceInformation GetSetting()
        {
            var info = new MaintenanceInformation();

            // A missing row falls back to a new entity, so the parsing below still runs and yields
            // a complete result.
            var setting = maintenanceRepository.GetAll().FirstOrDefault() ?? new T_MaintenanceSetting();

            // 変換
            if (Enum.TryParse(setting.Frequency, out MaintenanceFrequency frequency) == false)
            {
                // Enum.TryParse sets the out value to the enum's default on failure. Each branch
                // therefore overwrites it with the intended default and logs a warning instead of
                // failing.
                frequency = MaintenanceFrequency.Weekly;
                LogWarn("[保守]自動メンテナンス設定・メンテナンス頻度値異常のため、デフォルト値(毎週)を設定", nameof(GetSetting));
            }
            if (Enum.TryParse(setting.WeekOfMonth, out MaintenanceWeekOfMonth weekOfMonth) == false)
            {
                weekOfMonth = MaintenanceWeekOfMonth.First;
                LogWarn("[保守]自動メンテナンス設定・第■値異常のため、デフォルト値(第1)を設定", nameof(GetSetting));
            }
            if (Enum.TryParse(setting.DayOfWeek, out MaintenanceDayOfWeek dayOfWeek) == false)
            {
                dayOfWeek = MaintenanceDayOfWeek.Monday;
                LogWarn("[保守]自動メンテナンス設定・○曜日値異常のため、デフォルト値(月曜日)を設定", nameof(GetSetting));
            }
            if (Enum.TryParse(setting.Oclock, out MaintenanceOclock oclock) == false)
            {
                oclock = MaintenanceOclock.Oclock0;
                LogWarn("[保守]自動メンテナンス設定・□時値異常のため、デフォルト値(0時)を設定", nameof(GetSetting));
            }
            if (Enum.TryParse(setting.CsvFormat, out CsvFormat csvFormat) == false)
            {
                csvFormat = CsvFormat.PerioudAndComma;
                LogWarn("[保守]メンテナンス設定・CSVフォーマット値異常のため、デフォルト値(PerioudAndComma)を設定", nameof(GetSetting));
            }

            var folder = setting.CsvSaveFolder;
            if (string.IsNullOrEmpty(folder))
            {
                folder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\\\backup";    // アプリケーション直下/Backup
                LogWarn($"[保守]メンテナンス設定・CSVファイル保存先異常のため、デフォルト値({folder})を設定", nameof(GetSetting));
            }

            info.IsAuto = setting.Auto;
            info.Frequency = frequency;
            info.CsvFormat = csvFormat;
            info.CsvSaveFolder = folder;

            // Only the sub-setting that matches the frequency is filled. The other keeps whatever
            // MaintenanceInformation starts it with.
            if (frequency == MaintenanceFrequency.Weekly)
            {
                info.Weekly.DayOfWeek = dayOfWeek;
                info.Weekly.Oclock = oclock;
            }
            else
            {
                info.Monthly.WeekOfMonth = weekOfMonth;
                info.Monthly.DayOfWeek = dayOfWeek;
                info.Monthly.Oclock = oclock;
            }

            return info;
        }

        /// <summary>
        /// メンテナンス設定を保存する
        /// </summary>
        /// <param name="setting">保存設定</param>
        public void SaveSetting(MaintenanceInformation setting)
        {
            // First() throws when no setting row exists, so Initialize must run before saving.
            var entity = maintenanceRepository.GetAll().First();
            entity.Auto = setting.IsAuto;
            entity.Frequency = setting.Frequency.ToString();
            entity.CsvFormat = setting.CsvFormat.ToString();
            entity.CsvSaveFolder = setting.CsvSaveFolder.ToString();

            if (setting.Frequency == MaintenanceFrequency.Weekly)
            {
                entity.WeekOfMonth = MaintenanceWeekOfMonth.First.ToString();   // Weekly設定で何週目は初期値にしておく
                entity.DayOfWeek = setting.Weekly.DayOfWeek.ToString();
                entity.Oclock = setting.Weekly.Oclock.ToString();
            }
            else
            {
                entity.WeekOfMonth = setting.Monthly.WeekOfMonth.ToString();
                entity.DayOfWeek = setting.Monthly.DayOfWeek.ToString();
                entity.Oclock = setting.Monthly.Oclock.ToString();
            }

            maintenanceRepository.Update(entity);
            return;
        }

        /// <summary>
        /// メンテナンス履歴を保存する
        /// </summary>
        /// <param name="date">実行日時</param>
        public void SaveHistory(DateTime date)
        {
            var entity = new T_MaintenanceHistory()
            {
                DateTime = date
            };
            maintenanceRepository.AddHistory(entity);
        }

        /// <summary>
        /// DB ファイルのサイズ最適化実行
        /// </summary>
        public void Vacuum()
        {
            // 既存のバキュームファイル削除
            var vacuumPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), DataBaseContext.VacuumDbName);
            // Any file already at the vacuum path is removed before the repository call.
            if (File.Exists(vacuumPath))
            {
                File.Delete(vacuumPath);
            }

            int results;

            // vacuum処理で外部ファイル扱いするため、DBの排他処理を解除のため閉じてから呼び出す
            using (var context = new DataBaseContext(""))
            {
                // The using block disposes the context before any file is moved. A negative result
                // counts as failure.
                results = maintenanceRepository.Vacuum(context);
            }

            // On success the original file is renamed to the old name, the vacuum output takes the
            // original name, and then ChangeJournalMode runs. On failure only the vacuum output is
            // removed and the original file is left in place.
            if (results >= 0)
            {
                // 正常に処理されたときはVacuumファイルとオリジナルファイルを入れ替える
                var orgPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), DataBaseContext.DbName);
                var oldPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), DataBaseContext.OldDbName);
                // The current database is moved aside to the old name before the compacted file
                // takes its place; File.Move throws if the old-name file already exists.
                // Pooled connections keep the file open after the context is disposed.
                Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
                File.Move(orgPath, oldPath);
                File.Move(vacuumPath, orgPath);

                // 履歴を元に戻す
                maintenanceRepository.ChangeJournalMode();
                return;
            }
            else
            {
                // Vacuumに失敗したので、既存ファイルを削除
                if (File.Exists(vacuumPath))
                {
                    File.Delete(vacuumPath);
                }
            }

            return;
        }

        /// <summary>
        /// DB回復できるだけの空き容量を確認する
        /// </summary>
        public int GetDiskSpace()
        {
            var ret = 0;

            // RunningDriveを取得
            var root = Path.GetPathRoot(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location));
            // Only the logical drive whose root matches the executable's root is measured. If none
            // matches, the result stays 0.
            var drives = Directory.GetLogicalDrives();
            foreach (var drive in drives)
            {
                // 一致していたら変換処理
                if (drive.Equals(root, StringComparison.OrdinalIgnoreCase))
                {
                    ret = ToGigaByte(new DriveInfo(drive).AvailableFreeSpace);
                    var oldPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), DataBaseContext.OldDbName);
                    // The old-name database file's size is added. Both values are whole gigabytes,
                    // each truncated on its own.
                    ret += GetSize(oldPath);
                    break;
                }
            }

            return ret;
        }

        /// <summary>
        /// DBの容量を取得する
        /// </summary>
        public int GetSize(string filePath)
        {
            var ret = 0;

            // A missing file counts as 0 GB.
            if (File.Exists(filePath))
            {
                ret = ToGigaByte(new FileInfo(filePath).Length);
            }

            return ret;
        }

        /// <summary>
        /// 次回メンテナンス日時を取得する
        /// </summary>
        /// <param name="now">基準となる日時</param>
        /// <returns>次回実行日時</returns>
        public DateTime? GetScheduledDate(DateTime now)
        {
            // Returns null when automatic maintenance is off. Otherwise returns the next weekly or
            // monthly occurrence at or after now.
            var setting = GetSetting();

            // DBメンテナンスを行わないときはNull
            if (setting.IsAuto == false)
            {
                return null;
            }

            // 求める
            DateTime ret;
            if (setting.Frequency == MaintenanceFrequency.Weekly)
            {
                ret = GetScheduledDateInWeek(now, setting.Weekly);
            }
            else
            {
                ret = GetScheduledDateInMonth(now, setting.Monthly);
            }

            return ret;
        }

        /// <summary>
        /// 指定日時以前で最終にメンテナンスを行った日に対して、今回のスケジュール時刻を過ぎているか
        /// </summary>
        /// <param name="now">FS用DBメンテナンス処理起動時刻</param>
        /// <returns>指定日時以前で最終にメンテナンスを行った日に対して、スケジュール時刻を過ぎていればTrue</returns>
        /// <remarks>
        /// 一週間以上、メンテナンスしていなくて、
        /// スケジュールポイントを過ぎていなく古いメンテナンス日から一週間以上経過していたらメンテナスする
        /// 
        /// 月の場合
        /// 最終メンテナンス日時から、「今月のスケジュール」と「先月のスケジュール」を確認し、
        /// 「先月 <= 最終メンテナンス日時 <= 今月」を満たしていないかを見る
        /// </remarks>
        public bool IsPassedSchedule(DateTime now)
        {
            var setting = GetSetting();

            if (setting.IsAuto == false)
            {
                return false;
            }

            // 最終のメンテナンス日時を取得
            var last = maintenanceRepository.GetLatestHistory().DateTime;

            DateTime schedule;
            bool ret;
            if (setting.Frequency == MaintenanceFrequency.Weekly)
            {
                // The schedule is the next weekly occurrence at or after now, and it must lie more
                // than 7 days after the last run.
                schedule = GetScheduledDateInWeek(now, setting.Weekly);

                // 1週間以上経っていたら実行OK
                ret = schedule > last.AddDays(7);

                // 今日がメンテナンス日だったら、7日間経っていたらメンテナンス
                if (ret && schedule.Date == now.Date)
                {
                    // TimeSpan.Days truncates. For example, a last run 6 days 23 hours before now
                    // gives 6, so a run due today is refused.
                    ret = (now - last).Days >= 7;
                }
            }
            else
            {
                var monthly = setting.Monthly;
                schedule = GetScheduledDateInMonth(now, setting.Monthly);

                // 一か月以上経っていたらOK
                ret = schedule > last.AddMonths(1);
                if (ret)
                {
                    // 先月のスケジュールを取得し、その範囲内に最終メンテナンス日時がなければ実行OK
                    var prevDoneSchedule = schedule.AddMonths(-1);
                    var hour = (int)monthly.Oclock;
                    Enum.TryParse(monthly.DayOfWeek.ToString(), out DayOfWeek dayOfWeek);
                    ret = !(GetSpecifyDate(prevDoneSchedule.Year, prevDoneSchedule.Month, (int)monthly.WeekOfMonth, dayOfWeek).AddHours(hour) <= last && last <= schedule);
                }
            }

            return ret;
        }

        /// <summary>
        /// バイトをギガバイトに変換
        /// </summary>
        /// <param name="size">バイト</param>
        /// <returns>ギガバイト</returns>
        private int ToGigaByte(long size)
        {
            // Integer division truncates at every step. For example, 3,500,000,000 bytes gives
            // 3,417,968 KB, then 3,337 MB, then 3 GB, so anything under 1 GB becomes 0.
            size = size / 1024 / 1024 / 1024;
            return Convert.ToInt32(size);
        }

        /// <summary>
        /// 次回メンテナンス日時（週）
        /// </summary>
        /// <param name="now">基準となる日時</param>
        /// <param name="setting">自動設定</param>
        /// <returns>次回実行日時（週）</returns>
        private DateTime GetScheduledDateInWeek(DateTime now, AutoSetting setting)
        {
            // Relies on the MaintenanceDayOfWeek member names matching System.DayOfWeek. If the
            // name does not parse, dayOfWeek is left at Sunday, the enum default.
            Enum.TryParse(setting.DayOfWeek.ToString(), out DayOfWeek dayOfWeek);
            // Starts from today at the configured hour, using the integer value of Oclock as the
            // hour, with zero minutes and seconds.
            var automaticTime = new DateTime(now.Year, now.Month, now.Day, (int)setting.Oclock, 0, 0);

            if (now.DayOfWeek == dayOfWeek)
            {
                // On the configured weekday, a time of day already passed moves the run to the
                // same weekday next week. An equal time of day keeps it today.
                if (automaticTime.TimeOfDay < now.TimeOfDay)
                {
                    automaticTime = automaticTime.AddDays(7);
                }
            }
            else
            {
                // Other weekdays move forward 1 to 6 days. For example, Wednesday 10:00 with a
                // Monday setting at hour 3 gives Wednesday 03:00 plus 5 days, which is next Monday
                // 03:00.
                int addDays = GetAddDays(now.DayOfWeek, dayOfWeek);
                automaticTime = automaticTime.AddDays(addDays);
            }

            return automaticTime;
        }

        /// <summary>
        /// 次回メンテナンス日時（月）
        /// </summary>
        /// <param name="now">基準となる日時</param>
        /// <param name="setting">自動設定</param>
        /// <returns>次回実行日時（月）</returns>
        private DateTime GetScheduledDateInMonth(DateTime now, AutoSetting setting)
        {// メンテナンス設定で週を数値化しておく。第1週＝0、第2週＝1、第3週＝2 ※設定画面より
            var weeksOfMonth = (int)setting.WeekOfMonth;
            var hour = (int)setting.Oclock;

            Enum.TryParse(setting.DayOfWeek.ToString(), out DayOfWeek dayOfWeek);
            // Builds this month's occurrence at the configured hour. If that is already earlier
            // than now, the next month's occurrence replaces it, so the result is never before
            // now. AddMonths also rolls December into January of the next year.
            var automaticTime = GetSpecifyDate(now.Year, now.Month, weeksOfMonth, dayOfWeek).AddHours(hour);

            if (automaticTime < now)
            {
                var nextMonth = now.AddMonths(1);
                automaticTime = GetSpecifyDate(nextMonth.Year, nextMonth.Month, weeksOfMonth, dayOfWeek).AddHours(hour);
            }

            return automaticTime;
        }

        /// <summary>
        /// 指定曜日の日付差分日数取得
        /// </summary>
        /// <param name="from">現在日付</param>
        /// <param name="to">指定日付</param>
        /// <returns>日付差分</returns>
        private int GetAddDays(DayOfWeek from, DayOfWeek to)
        {
            // Gives the days forward from one weekday to another, always from 1 to 7. For example,
            // Wednesday (3) to Monday (1) gives (6 - 3 + 1) % 7 + 1 = 5, and the same weekday
            // gives 7. Both callers skip this when the weekdays already match.
            return (6 - (int)from + (int)to) % 7 + 1;
        }

        /// <summary>
        /// 指定年月の指定週の指定曜日日付取得
        /// </summary>
        /// <param name="year">指定年</param>
        /// <param name="month">指定月</param>
        /// <param name="weekOfMonth">指定週</param>
        /// <param name="dayOfWeek">指定曜日</param>
        /// <returns>指定日付</returns>
        private DateTime GetSpecifyDate(int year, int month, int weekOfMonth, DayOfWeek dayOfWeek)
        {
            // 今月の指定週の指定曜日を求める
            // [今月→]の[指定週]の[指定曜日]の日付
            var now = new DateTime(year, month, 1);
            // Jumps weekOfMonth whole weeks past the 1st, then advances 1 to 6 days to the wanted
            // weekday. For example, in a month starting on Thursday, weekOfMonth 1 with Monday
            // gives day 8, a Thursday, plus (6 - 4 + 1) % 7 + 1 = 4 days, which is day 12. A large
            // weekOfMonth can carry the date into the following month.
            now = now.AddDays(7 * weekOfMonth);

            if (now.DayOfWeek != dayOfWeek)
            {
                var addDays = GetAddDays(now.DayOfWeek, dayOfWeek);
                now = now.AddDays(addDays);
            }

            return now;
        }
    }
}
