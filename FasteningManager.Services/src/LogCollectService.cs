/*
 * Pulls log records from a receiver in batches and stores them in the local SQLite database
 * through Entity Framework raw SQL. SetMode chooses one trio of delegates by log kind and tool
 * number: one reads the resume point, one saves it, and one registers rows. Collect then drives
 * that trio, so SetMode must run before Collect for the same target. Collect loops: it computes
 * the next sequence number, posts a JSON request, deserializes the positional result rows, and
 * inside one transaction inserts them and records the highest sequence number received. Each
 * register method maps positional LogInfo values to entity columns, deletes the oldest rows when a
 * table would exceed SaveCount, and hands the rows to Insert, which builds one multi-row INSERT
 * statement by reflection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Storage;
using FasteningManager.Core;
using FasteningManager.Core.Events;
using FasteningManager.Core.Logger;
using FasteningManager.Core.Mvvm;
using FasteningManager.DataContract.Entities;
using FasteningManager.DataContract.Repositories;
using FasteningManager.Impl.Db;
using FasteningManager.Services.Interfaces;
using Newtonsoft.Json;
using Prism.Events;

namespace FasteningManager.Services
{
    /// <summary>
    /// ログ採取サービスの実装
    /// </summary>
    public class LogCollectService : ServiceBase, ILogCollectService
    {
        /// <summary>
        /// Request body for one batch; Newtonsoft writes each property under its own name, and
        /// Collect always leaves To null, so the range is bounded only by From and MaxCount.
        /// </summary>
        private class RequestLog
        {
            public string ManagerId { get; set; }
            /// <summary>
            /// Tool number of the target; 0 addresses the receiver itself, matching the rows
            /// SetMode selects for tool number 0.
            /// </summary>
            public int Target { get; set; }
            public int LogType { get; set; }
            public int From { get; set; }
            public int? To { get; set; }
            /// <summary>
            /// Batch size asked of the receiver, copied from the MaxCount property on every
            /// request.
            /// </summary>
            public int MaxCount { get; set; }
        }
        /// <summary>
        /// One returned log entry. No is its sequence number and becomes the resume point. LogInfo
        /// holds positional values whose meaning depends on the log kind; for example, index 2 is
        /// the level for receiver logs but the timestamp for tool logs.
        /// </summary>
        private class ResultLog
        {
            public int No { get; set; }
            public object[] LogInfo { get; set; }
        }

        private readonly ILogRecvErrRepository logRecvErrRepository;
        private readonly ILogRecvRepository logRecvRepository;
        private readonly ILogToolErrRepository logToolErrRepository;
        private readonly ILogToolRepository logToolRepository;
        private readonly ILogStatsRecvRepository logStatsRecvRepository;
        private readonly ILogStatsToolRepository logStatsToolRepository;
        private readonly ILocalReceiverRepository recvRepository;
        private readonly IAppSettingService appService;
        private readonly ILogCollectRepository logCollectRepository;
        private readonly ICollectSequenceRepository seqRepository;
        private readonly IEventAggregator eventAggregator;

        /// <summary>
        /// 検索キャンセルの状態を示す値を取得または設定します。
        /// </summary>
        public bool IsCancel { get; set; }
        /// <summary>
        /// 最大取得件数を取得または設定します。
        /// </summary>
        public int MaxCount { get; set; }
        /// <summary>
        /// 最大保存件数を取得または設定します。
        /// </summary>
        public int SaveCount { get; set; }

        private enum repType
        {
            LogRecv,
            LogTool,
            LogStatsRecv,
            LogStatsTool
        }

        /// <summary>
        /// Strategy delegates assigned by SetMode and invoked by Collect; they stay null until
        /// SetMode has run once.
        /// </summary>
        private Func<int, int, string, int> GetFrom;
        private Action<DataBaseContext, int, int, int> SetFrom;
        private Func<DataBaseContext, int, int, ResultLog[], bool> Register;

        /// <summary>
        /// Maps a tool event code to its English text for GetToolLogText; separately, RegisterTool
        /// routes an entry to the error or normal table by the first character of its code.
        /// </summary>
        private readonly IDictionary<string, string> toolEventTbl = new Dictionary<string, string>()
        {
        // --------------------------------------------------------------
        // 情報ログ
        // --------------------------------------------------------------
            {"7101", "CommMicrocomputer StartUp"},
            {"7102", "WLAN Connect Start"},
            {"7103", "WLAN Connect Fin"},
            {"7104", "Initial Connect Request Start"},
            {"6105", "Initial Connect Request Success"},
            {"7106", "Connect Request Start"},
            {"6107", "Connect Request Success"},
            {"7201", "Batch Start Request Accept"},
            {"7202", "Batch Fin"},
            {"7203", "Batch Stop Request Accept"},
            {"6211", "Time Synchronization"},
            {"6212", "Action Mode Change"},
            {"6213", "USB Connect"},
            {"E213", "USB Disconnect"},
            {"6214", "FW Update Request Recv"},
            {"5215", "FW Update Fin"},
            {"6216", "Parameter Update Fin"},
            {"6217", "Unpair Notif Send"},
            {"6218", "Unpair Request Recv"},
            {"6219", "Tool Initialize"},
            {"621A", "WPS Connect Start"},
            {"621B", "Controller Update Detection"},
        // --------------------------------------------------------------
        // 警告ログ
        // --------------------------------------------------------------
            {"4301", "Storage Maximum Over"},
            {"E301", "Storage Recover"},
            {"4302", "Unsent Result Data Maximum Over"},
            {"E302", "Unsent Result Data Recover"},
            {"3303", "MotorControl Microcomputer Reset Detection"},
            {"3304", "TorqueCalc Microcomputer Reset Detection"},
            {"4305", "RTC Battery Is Low"},
            {"E305", "RTC Battery Is Recovered"},
            {"4306", "FW Update Abnormal"},
            {"7311", "WLAN Disconnect"},
            {"F311", "WLAN Connect"},
            {"7312", "TLS Certification Failure"},
            {"F312", "TLS Certification Success"},
            {"7313", "TLS Disconnect"},
            {"F313", "TLS Connect"},
            {"5314", "Controller Unconnected Detection"},
            {"E314", "Controller Connected Detection"},
            {"4315", "USB Communication Error"},
            {"E315", "USB Communication Recover"},
            {"4316", "WLAN Module Reboot"},
        // --------------------------------------------------------------
        // エラーログ
        // --------------------------------------------------------------
            {"1401", "WLAN Module Abnormal"},
            {"1402", "MotorControl Microcomputer Abnormal"},
            {"1403", "TorqueCalc Microcomputer Abnormal"},
            {"1404", "External Flash Abnormal"},
            {"1405", "RTC Abnormal"},
            {"1406", "Circuit Identification Abnormal"},
            {"1407", "Swap Area Depletion"},
            {"1408", "Parameter Area Break"}
        };

        /// <summary>
        /// LogCollectServiceクラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="logRecvErrRepository">リシーバログリポジトリ</param>
        /// <param name="logRecvRepository">リシーバログリポジトリ</param>
        /// <param name="logToolErrRepository">ツールログリポジトリ</param>
        /// <param name="logToolRepository">ツールログリポジトリ</param>
        /// <param name="logStatsRecvRepository">リシーバ統計ログリポジトリ</param>
        /// <param name="logStatsToolRepository">ツール統計ログリポジトリ</param>
        /// <param name="recvRepository">リシーバリポジトリ</param>
        /// <param name="appService">アプリ設定サービス</param>
        /// <param name="logCollectRepository">ログ採取リポジトリ</param>
        /// <param name="seqRepository">取得シーケンスリポジトリ</param>
        /// <param name="eventAggregator">EventAggregator</param>
        /// <param name="logger">ロガー</param>
        public LogCollectService(
            ILogRecvErrRepository logRecvErrRepository,
            ILogRecvRepository logRecvRepository,
            ILogToolErrRepository logToolErrRepository,
            ILogToolRepository logToolRepository,
            ILogStatsRecvRepository logStatsRecvRepository,
            ILogStatsToolRepository logStatsToolRepository,
            ILocalReceiverRepository recvRepository,
            IAppSettingService appService,
            ILogCollectRepository logCollectRepository,
            ICollectSequenceRepository seqRepository,
            IEventAggregator eventAggregator,
            ILogger logger) : base(logger)
        {
            // Stores the injected repositories and services; the logger goes to ServiceBase, which
            // supplies logger, LogInfo and LogError.
            this.logRecvErrRepository = logRecvErrRepository;
            this.logRecvRepository = logRecvRepository;
            this.logToolErrRepository = logToolErrRepository;
            this.logToolRepository = logToolRepository;
            this.logStatsRecvRepository = logStatsRecvRepository;
            this.logStatsToolRepository = logStatsToolRepository;
            this.recvRepository = recvRepository;
            this.appService = appService;
            this.logCollectRepository = logCollectRepository;
            this.seqRepository = seqRepository;
            this.eventAggregator = eventAggregator;
        }

        /// <summary>
        /// ログ採取モードを設定します。
        /// </summary>
        /// <param name="logType">ログ種別</param>
        /// <param name="recvNo">リシーバ番号</param>
        /// <param name="toolNo">ツール番号</param>
        public void SetMode(LogCollectType logType, int recvNo, int toolNo)
        {
            (LogCollectType Type,
                int[] ToolNo,
                Func<int, int, string, int> GetFrom,
                Action<DataBaseContext, int, int, int> SetFrom,
                Func<DataBaseContext, int, int, ResultLog[], bool> Register) data = new (LogCollectType Type, int[] ToolNo, Func<int, int, string, int> GetFrom, Action<DataBaseContext, int, int, int> SetFrom, Func<DataBaseContext, int, int, ResultLog[], bool> Register)[]
            {
                (LogCollectType.Log1, new[]{0}, GetFromRecv, SetFromRecv, RegisterRecv),
                (LogCollectType.Log1, new[]{1,2,3,4,5,6,7,8}, GetFromTool, SetFromTool, RegisterTool),
                (LogCollectType.Log2, new[]{0}, GetFromStatsRecv, SetFromStatsRecv, RegisterStatsRecv),
                (LogCollectType.Log2, new[]{1,2,3,4,5,6,7,8}, GetFromStatsTool, SetFromStatsTool, RegisterStatsTool)
            }.First(x => x.Type == logType && x.ToolNo.Contains(toolNo));
            // The lookup matches only on logType and toolNo: tool number 0 selects the receiver
            // strategies, 1 through 8 the tool strategies, and recvNo plays no part. For example,
            // Log2 with toolNo 3 selects the tool statistics trio. A tool number outside 0–8, or a
            // type other than Log1 or Log2, makes First throw InvalidOperationException before any
            // delegate is replaced.
            GetFrom = data.GetFrom;
            SetFrom = data.SetFrom;
            Register = data.Register;
        }

        /// <summary>
        /// ログ採取を実行します。
        /// </summary>
        /// <param name="ctx">コンテキスト</param>
        /// <param name="logType">ログ種別</param>
        /// <param name="recvNo">リシーバ番号</param>
        /// <param name="toolNo">ツール番号</param>
        /// <returns>ログ取込結果</returns>
        public async Task<DataCollectResult> Collect(DataBaseContext ctx, LogCollectType logType, int recvNo, int toolNo)
        {
            // Stays Success when every batch registers, and also when the receiver answers
            // NotFound, since that status changes nothing and ends the loop.
            var result = DataCollectResult.Success;
            // Cleared on entry so a cancel left over from an earlier run does not stop this one;
            // setting it during a run only prevents the next request, and the batch in progress
            // still commits.
            IsCancel = false;
            try
            {
                bool next;
                do
                {
                    // next becomes true only after a full batch has committed, so every error
                    // branch leaves the loop after a single request.
                    next = false;
                    // The resume point is the last stored sequence number plus one; a stored 120
                    // requests from 121. The receiver serial is fetched here because GetFrom falls
                    // back to the highest LogNo stored for that serial.
                    var from = GetFrom(recvNo, toolNo, recvRepository.GetByQuery(x => x.RecvNo == recvNo).Select(x => x.RecvSerial).FirstOrDefault()) + 1;
                    // From is clamped at 0 as well, although the -1 fallback of GetFrom already
                    // becomes 0 after the +1.
                    var req = new RequestLog
                    {
                        ManagerId = appService.Identifier,
                        Target = toolNo,
                        LogType = (int)logType,
                        From = from < 0 ? 0 : from,
                        To = null,
                        MaxCount = MaxCount
                    };
                    LogInfo($"[要求]From：{req.From}、MaxCount：{req.MaxCount}");
                    var json = JsonConvert.SerializeObject(req);
                    // The receiver address is re-read from the repository on each pass, so every
                    // batch goes to the currently stored IP.
                    var ipAddr = recvRepository.GetByQuery(x => x.RecvNo == recvNo).Select(x => x.IpAddr).FirstOrDefault();
                    // Returns the HTTP status together with the raw response body; a status of 0
                    // is handled below as a connection failure.
                    var (status, response) = await logCollectRepository.Collect(ipAddr, json);
                    if (System.Net.HttpStatusCode.OK == status)
                    {
                        // Deserializes into ResultLog[], so each element is expected to carry a No
                        // and a LogInfo array.
                        var res = (ResultLog[])JsonConvert.DeserializeObject(response, typeof(ResultLog[]));
                        bool error = false;
                        // Marks the whole batch bad if any element or its LogInfo is null. The
                        // break then leaves the do-while before anything is written, so no rows
                        // and no resume point are stored for that batch.
                        foreach (var log in res) error = error || (log?.LogInfo == null);
                        if (error)
                        {
                            result = DataCollectResult.Failure;
                            LogError($"[取得]受信パラメータ異常 [{status}][{response}]");
                            break;
                        }
                        if (res != null)
                        {
                            LogInfo($"[登録]{res.Length}件");
                            // Register and SetFrom share one transaction, so the inserted rows and
                            // the new resume point commit together. A failure in either rolls both
                            // back, and the next Collect asks for the same range again.
                            using (var tran = ctx.Database.BeginTransaction())
                            {
                                try
                                {
                                    // The boolean returned by the strategy is not read; failures
                                    // arrive only as exceptions.
                                    Register(ctx, recvNo, toolNo, res);
                                    // The highest No in the batch becomes the stored resume point.
                                    // For example, entries 121–220 store 220, and the next request
                                    // starts at 221.
                                    SetFrom(ctx, recvNo, toolNo, res.Max(x => x.No));
                                    tran.Commit();
                                }
                                catch
                                {
                                    // Rolls back and rethrows so the outer handlers turn the error
                                    // into a Failure result and log it.
                                    tran.Rollback();
                                    throw;
                                }
                            }
                            // A full batch (MaxCount entries or more) means more may remain, so
                            // another request follows unless cancelled. With MaxCount 100, a batch
                            // of 100 loops again while a batch of 37 ends collection.
                            if (MaxCount <= res.Length && !IsCancel)
                            {
                                next = true;
                            }
                        }
                    }
                    else if (status == 0)
                    {
                        // Status 0 is treated as no response from the receiver and reported as
                        // ConnectionFailure rather than Failure.
                        result = DataCollectResult.ConnectionFailure;
                        LogError($"[取得]異常 [{status}][{response}]");
                    }
                    else if (System.Net.HttpStatusCode.NotFound != status)
                    {
                        // Any other status that is neither OK nor NotFound ends collection with
                        // Failure; NotFound leaves the result as it was.
                        result = DataCollectResult.Failure;
                        LogError($"[取得]異常 [{status}][{response}]");
                    }
                } while (next);
            }
            catch (SqliteException ex) when (ex.SqliteErrorCode == 13)
            {
                // SQLite error code 13 is handled as a full disk: the user sees the disk-full
                // message through the snack bar event, and the result is Failure.
                eventAggregator.GetEvent<SnackBarMessageEvent>().Publish(Resources.Properties.Resources.CmnDiskFullMsg);
                result = DataCollectResult.Failure;
                LogError("[取得]異常", ex);
            }
            catch (Exception ex)
            {
                // Any other exception, including those rethrown by the strategy methods after
                // their own logging, ends the run with Failure instead of propagating to the
                // caller.
                result = DataCollectResult.Failure;
                LogError("[取得]異常", ex);
            }
            return result;
        }

        #region リシーバログ

        /// <summary>
        /// リシーバログの開始番号を取得します。
        /// </summary>
        /// <param name="recvNo">リシーバ番号</param>
        /// <param name="toolNo">ツール番号</param>
        /// <param name="recvSerial">シリアル番号</param>
        /// <returns>リシーバログの開始番号</returns>
        private int GetFromRecv(int recvNo, int toolNo, string recvSerial)
        {
            try
            {
                // Receiver logs keep their resume point in the collection sequence row for this
                // receiver with tool number 0.
                var result = seqRepository.GetOne(recvNo, 0).LogSeqNo;
                // Zero is read as no resume point recorded, so the value is rebuilt from the logs
                // already stored.
                if (result == 0)
                {
                    // Receiver log numbers are split across the error and normal tables, so both
                    // are searched for this serial; a table with no matching rows yields -1.
                    var err = logRecvErrRepository.GetMaxElement<int>(p => p.LogNo, x => x.RecvSerial == recvSerial)?.LogNo ?? -1;
                    var safe = logRecvRepository.GetMaxElement<int>(p => p.LogNo, x => x.RecvSerial == recvSerial)?.LogNo ?? -1;
                    // Takes the larger maximum. For example, error max 45 and normal max 52 give
                    // 52, so Collect asks from 53. With neither table holding rows, -1 makes
                    // Collect start from 0.
                    result = err > safe ? err : safe;
                }
                return result;
            }
            catch (Exception ex)
            {
                // Logs and rethrows so Collect's handler reports Failure.
                logger.Log("開始番号が取得できませんでした。", ex, LogLevel.Error);
                throw;
            }
        }

        /// <summary>
        /// リシーバログの開始番号を保存します。
        /// </summary>
        /// <param name="ctx">コンテキスト</param>
        /// <param name="recvNo">リシーバ番号</param>
        /// <param name="toolNo">ツール番号</param>
        /// <param name="seqNo">シーケンス番号</param>
        private void SetFromRecv(DataBaseContext ctx, int recvNo, int toolNo, int seqNo)
        {
            try
            {
                // Updates only the sequence row for this receiver with tool number 0, the same row
                // GetFromRecv reads. If no such row exists, the UPDATE changes nothing and the
                // resume point is not kept.
                var sql =
                      $"UPDATE {nameof(T_CollectSequence)} SET {nameof(T_CollectSequence.LogSeqNo)} = {seqNo} "
                    + $"WHERE {nameof(T_CollectSequence.RecvNo)} = {recvNo} "
                    + $"AND ToolNo = {0}";
                // Runs on ctx, so it takes part in the transaction that Collect opened.
                ctx.Database.ExecuteSqlRaw(sql);
            }
            catch (Exception ex)
            {
                LogError("開始番号が保存できませんでした。", ex);
                throw;
            }
        }

        /// <summary>
        /// リシーバログを登録します。
        /// </summary>
        /// <param name="ctx">コンテキスト</param>
        /// <param name="recvNo">リシーバ番号</param>
        /// <param name="toolNo">ツール番号</param>
        /// <param name="resLog">リシーバログ</param>
        /// <returns>登録の状態</returns>
        private bool RegisterRecv(DataBaseContext ctx, int recvNo, int toolNo, ResultLog[] resLog)
        {
            bool result = false;
            // Receiver entries are routed by the level text at LogInfo[2]. The four levels in
            // errLevel go to the error table and the four in norLevel to the normal table; an
            // entry with any other level is stored in neither.
            string[] errLevel = { "Emergency", "Alert", "Critical", "Error" };
            string[] norLevel = { "Warning", "Notice", "Information", "Debug" };
            try
            {
                // Model, name and serial are copied from this receiver record onto every row.
                var recv = recvRepository.GetByQuery(x => x.RecvNo == recvNo).FirstOrDefault();
                // LogInfo positions for receiver logs: [1] is the timestamp text parsed with
                // DateTime.Parse, [2] the level, [3] the event code and [4] the message text.
                var logRecvErrs = resLog
                    .Where(x => errLevel.Contains((string)x.LogInfo[2]))
                    .Select(x => new T_LogRecvErr
                    {
                        RecvNo = recvNo,
                        RecvModel = recv.RecvModel,
                        RecvName = recv.RecvName,
                        RecvSerial = recv.RecvSerial,
                        LogNo = x.No,
                        DateTime = DateTime.Parse((string)x.LogInfo[1]),
                        LogLevel = (string)x.LogInfo[2],
                        EventCode = (string)x.LogInfo[3],
                        LogText = (string)x.LogInfo[4]
                    }).ToArray();
                // Error rows are inserted without the SaveCount trimming that follows for the
                // normal table.
                Insert(ctx, "T_LogRecvErr", logRecvErrs);
                var logRecv = resLog
                    .Where(x => norLevel.Contains((string)x.LogInfo[2]))
                    .Select(x => new T_LogRecv
                    {
                        RecvNo = recvNo,
                        RecvModel = recv.RecvModel,
                        RecvName = recv.RecvName,
                        RecvSerial = recv.RecvSerial,
                        LogNo = x.No,
                        DateTime = DateTime.Parse((string)x.LogInfo[1]),
                        LogLevel = (string)x.LogInfo[2],
                        EventCode = (string)x.LogInfo[3],
                        LogText = (string)x.LogInfo[4]
                    }).ToArray();
                // Trims the normal table when its current row count plus this batch would exceed
                // SaveCount.
                if (SaveCount < logRecvRepository.Count() + logRecv.Count())
                {
                    var ent = new T_LogRecv();
                    // Deletes the oldest rows by DateTime, as many as the excess. With SaveCount
                    // 1000, 980 stored and 50 incoming, the LIMIT is 30, and the table holds 1000
                    // rows after the insert.
                    var sql = $"WHERE Id IN (SELECT Id FROM {ent.ToTypeName()} ORDER BY DateTime LIMIT {logRecvRepository.Count() + logRecv.Count() - SaveCount})";
                    ctx.Database.ExecuteSqlRaw($"DELETE FROM {ent.ToTypeName()} {sql}");
                }
                Insert(ctx, "T_LogRecv", logRecv);
                // Reached only when every step succeeded; errors leave through the catch instead.
                result = true;
            }
            catch (Exception ex)
            {
                logger.Log("取得データが登録できませんでした。", ex, LogLevel.Error);
                throw;
            }
            return result;
        }

        #endregion

        #region ツールログ

        /// <summary>
        /// ツールログの開始番号を取得します。
        /// </summary>
        /// <param name="recvNo">リシーバ番号</param>
        /// <param name="toolNo">ツール番号</param>
        /// <param name="recvSerial">シリアル番号</param>
        /// <returns>ツールログの開始番号</returns>
        private int GetFromTool(int recvNo, int toolNo, string recvSerial)
        {
            try
            {
                var result = seqRepository.GetOne(recvNo, toolNo).LogSeqNo;
                if (result == 0)
                {
                    var err = logToolErrRepository.GetMaxElement<int>(p => p.LogNo, x => x.RecvSerial == recvSerial && x.ToolNo == toolNo)?.LogNo ?? -1;
                    var safe = logToolRepository.GetMaxElement<int>(p => p.LogNo, x => x.RecvSerial == recvSerial && x.ToolNo == toolNo)?.LogNo ?? -1;
                    result = err > safe ? err : safe;
                }
                return result;
            }
            catch (Exception ex)
            {
                logger.Log("開始番号が取得できませんでした。", ex, LogLevel.Error);
                throw;
            }
        }

        /// <summary>
        /// ツールログの開始番号を保存します。
        /// </summary>
        /// <param name="ctx">コンテキスト</param>
        /// <param name="recvNo">リシーバ番号</param>
        /// <param name="toolNo">ツール番号</param>
        /// <param name="seqNo">シーケンス番号</param>
        private void SetFromTool(DataBaseContext ctx, int recvNo, int toolNo, int seqNo)
        {
            try
            {
                var sql =
                      $"UPDATE {nameof(T_CollectSequence)} SET {nameof(T_CollectSequence.LogSeqNo)} = {seqNo} "
                    + $"WHERE {nameof(T_CollectSequence.RecvNo)} = {recvNo} "
                    + $"AND {nameof(T_CollectSequence.ToolNo)} = {toolNo}";
                ctx.Database.ExecuteSqlRaw(sql);
            }
            catch (Exception ex)
            {
                LogError("開始番号が保存できませんでした。", ex);
                throw;
            }
        }

        /// <summary>
        /// ツールログを登録します。
        /// </summary>
        /// <param name="ctx">コンテキスト</param>
        /// <param name="recvNo">リシーバ番号</param>
        /// <param name="toolNo">ツール番号</param>
        /// <param name="resLog">ツールログ</param>
        /// <returns>登録の状態</returns>
        private bool RegisterTool(DataBaseContext ctx, int recvNo, int toolNo, ResultLog[] resLog)
        {
            bool result = false;
            // Tool entries are routed by the first character of the event code at LogInfo[3]: 0 to
            // 4 go to the error table, and 5, 6 and E to the normal table. Codes starting with
            // anything else, such as 7 or F, are stored in neither table, though SetFrom still
            // advances past their numbers.
            string[] errLevel = { "0", "1", "2", "3", "4" };
            string[] norLevel = { "5", "6", "E" };
            try
            {
                var recv = recvRepository.GetByQuery(x => x.RecvNo == recvNo).FirstOrDefault();
                // Tool LogInfo positions: [0] is a label from which "Tool" is removed before
                // conversion, so "Tool3" gives 3; [2] is the timestamp text and [3] the event
                // code. ToolNo comes from the label, not the toolNo argument, and the text comes
                // from toolEventTbl.
                var logToolErr = resLog
                    .Where(x => errLevel.Contains(((string)x.LogInfo[3]).Substring(0, 1)))
                    .Select(x => new T_LogToolErr
                    {
                        RecvNo = recvNo,
                        RecvModel = recv.RecvModel,
                        RecvName = recv.RecvName,
                        RecvSerial = recv.RecvSerial,
                        ToolNo = ((string)x.LogInfo[0]).Replace("Tool", "").ToInt32(),
                        LogNo = x.No,
                        DateTime = DateTime.Parse((string)x.LogInfo[2]),
                        EventCode = (string)x.LogInfo[3],
                        LogText = GetToolLogText((string)x.LogInfo[3])
                    }).ToArray();
                // Error rows are inserted without any SaveCount trimming.
                Insert(ctx, nameof(T_LogToolErr), logToolErr);
                var logTool = resLog
                    .Where(x => norLevel.Contains(((string)x.LogInfo[3]).Substring(0, 1)))
                    .Select(x => new T_LogTool
                    {
                        RecvNo = recvNo,
                        RecvModel = recv.RecvModel,
                        RecvName = recv.RecvName,
                        RecvSerial = recv.RecvSerial,
                        ToolNo = ((string)x.LogInfo[0]).Replace("Tool", "").ToInt32(),
                        LogNo = x.No,
                        DateTime = DateTime.Parse((string)x.LogInfo[2]),
                        EventCode = (string)x.LogInfo[3],
                        LogText = GetToolLogText((string)x.LogInfo[3])
                    }).ToArray();
                // Applies the same oldest-first SaveCount trimming as for receiver logs, to the
                // normal tool table only.
                if (SaveCount < logToolRepository.Count() + logTool.Count())
                {
                    var ent = new T_LogTool();
                    var sql = $"WHERE Id IN (SELECT Id FROM {ent.ToTypeName()} ORDER BY DateTime LIMIT {logToolRepository.Count() + logTool.Count() - SaveCount})";
                    ctx.Database.ExecuteSqlRaw($"DELETE FROM {ent.ToTypeName()} {sql}");
                }
                // Inserted after the trim, so the deleted count already accounts for these rows.
                Insert(ctx, nameof(T_LogTool), logTool);
                result = true;
            }
            catch (Exception ex)
            {
                logger.Log("取得データが登録できませんでした。", ex, LogLevel.Error);
                throw;
            }
            return result;
        }

        /// <summary>
        /// Looks up the text for an event code; a code absent from toolEventTbl, such as "7105",
        /// gets "Event Code N/A".
        /// </summary>
        private string GetToolLogText(string eventCode)
        {
            return toolEventTbl.TryGetValue(eventCode, out var result) ? result : "Event Code N/A";
        }

        #endregion

        #region リシーバ統計ログ

        /// <summary>
        /// リシーバ統計ログの開始番号を取得します。
        /// </summary>
        /// <param name="recvNo">リシーバ番号</param>
        /// <param name="toolNo">ツール番号</param>
        /// <param name="recvSerial">シリアル番号</param>
        /// <returns>リシーバ統計ログの開始番号</returns>
        private int GetFromStatsRecv(int recvNo, int toolNo, string recvSerial)
        {
            try
            {
                // Statistics use the LogStatsSeqNo column of the same tool-0 sequence row as
                // receiver logs, so the two resume points are kept apart.
                var result = seqRepository.GetOne(recvNo, 0).LogStatsSeqNo;
                if (result == 0)
                {
                    // Only one statistics table exists, so its highest LogNo for the serial, or -1
                    // when it has none, becomes the fallback resume point.
                    result = logStatsRecvRepository.GetMaxElement<int>(p => p.LogNo, x => x.RecvSerial == recvSerial)?.LogNo ?? -1;
                }
                return result;
            }
            catch (Exception ex)
            {
                logger.Log("開始番号が取得できませんでした。", ex, LogLevel.Error);
                throw;
            }
        }

        /// <summary>
        /// リシーバ統計ログの開始番号を保存します。
        /// </summary>
        /// <param name="ctx">コンテキスト</param>
        /// <param name="recvNo">リシーバ番号</param>
        /// <param name="toolNo">ツール番号</param>
        /// <param name="seqNo">シーケンス番号</param>
        private void SetFromStatsRecv(DataBaseContext ctx, int recvNo, int toolNo, int seqNo)
        {
            try
            {
                // Writes LogStatsSeqNo on the tool-0 row for this receiver, leaving that row's
                // LogSeqNo untouched.
                var sql =
                      $"UPDATE {nameof(T_CollectSequence)} SET {nameof(T_CollectSequence.LogStatsSeqNo)} = {seqNo} "
                    + $"WHERE {nameof(T_CollectSequence.RecvNo)} = {recvNo} "
                    + $"AND ToolNo = {0}";
                ctx.Database.ExecuteSqlRaw(sql);
            }
            catch (Exception ex)
            {
                LogError("開始番号が保存できませんでした。", ex);
                throw;
            }
        }

        /// <summary>
        /// リシーバ統計ログを登録します。
        /// </summary>
        /// <param name="ctx">コンテキスト</param>
        /// <param name="recvNo">リシーバ番号</param>
        /// <param name="toolNo">ツール番号</param>
        /// <param name="resLog">リシーバ統計ログ</param>
        /// <returns>登録の状態</returns>
        private bool RegisterStatsRecv(DataBaseContext ctx, int recvNo, int toolNo, ResultLog[] resLog)
        {
            bool result = false;
            try
            {
                var recv = recvRepository.GetByQuery(x => x.RecvNo == recvNo).FirstOrDefault();
                // Every entry becomes a row. LogInfo[1] is the timestamp, and positions 2 to 29
                // fill the counters in order, so each entry needs at least 30 values; three
                // columns are read as doubles and the rest as integers.
                var logStatsRecv = resLog
                    .Select(x => new T_LogStatsRecv
                    {
                        RecvNo = recvNo,
                        RecvModel = recv.RecvModel,
                        RecvName = recv.RecvName,
                        RecvSerial = recv.RecvSerial,
                        LogNo = x.No,
                        DateTime = DateTime.Parse((string)x.LogInfo[1]),
                        EtherAtlasSendPacketS = x.LogInfo[2].ToInt32(),
                        EtherAtlasSendPacketE = x.LogInfo[3].ToInt32(),
                        EtherAtlasRecvPacketS = x.LogInfo[4].ToInt32(),
                        EtherAtlasRecvPacketE = x.LogInfo[5].ToInt32(),
                        EtherAtlasDisconnect = x.LogInfo[6].ToInt32(),
                        EtherHttpSendPacketS = x.LogInfo[7].ToInt32(),
                        EtherHttpSendPacketE = x.LogInfo[8].ToInt32(),
                        EtherHttpRecvPacketS = x.LogInfo[9].ToInt32(),
                        EtherHttpRecvPacketE = x.LogInfo[10].ToInt32(),
                        EtherTlsEstablish = x.LogInfo[11].ToInt32(),
                        EtherTlsDiscnnect = x.LogInfo[12].ToInt32(),
                        RS232CommnadSendS = x.LogInfo[13].ToInt32(),
                        RS232CommnadSendE = x.LogInfo[14].ToInt32(),
                        RS232CommnadRecv = x.LogInfo[15].ToInt32(),
                        RS232AckSned = x.LogInfo[16].ToInt32(),
                        RS232NakSend = x.LogInfo[17].ToInt32(),
                        RS232AckRecv = x.LogInfo[18].ToInt32(),
                        RS232NakRecv = x.LogInfo[19].ToInt32(),
                        RS232Discnnect = x.LogInfo[20].ToInt32(),
                        WifiSnedPacket = x.LogInfo[21].ToInt32(),
                        WifiRecvPacket = x.LogInfo[22].ToInt32(),
                        WifiDataPacket = x.LogInfo[23].ToDouble(),
                        WifiMnmtPacket = x.LogInfo[24].ToDouble(),
                        WifiDiscnnect = x.LogInfo[25].ToInt32(),
                        TlsSendPacket = x.LogInfo[26].ToInt32(),
                        TlsRecvPacket = x.LogInfo[27].ToInt32(),
                        TlsDisconnect = x.LogInfo[28].ToInt32(),
                        TlsComErr = x.LogInfo[29].ToDouble()
                    }).ToArray();
                // Trims the statistics table to SaveCount by the same oldest-first rule before
                // inserting.
                if (SaveCount < logStatsRecvRepository.Count() + logStatsRecv.Length)
                {
                    var ent = new T_LogStatsRecv();
                    var sql = $"WHERE Id IN (SELECT Id FROM {ent.ToTypeName()} ORDER BY DateTime LIMIT {logStatsRecvRepository.Count() + logStatsRecv.Length - SaveCount})";
                    ctx.Database.ExecuteSqlRaw($"DELETE FROM {ent.ToTypeName()} {sql}");
                }
                Insert(ctx, nameof(T_LogStatsRecv), logStatsRecv);
                result = true;
            }
            catch (Exception ex)
            {
                logger.Log("取得データが登録できませんでした。", ex, LogLevel.Error);
                throw;
            }
            return result;
        }

        #endregion

        #region ツール統計ログ

        /// <summary>
        /// ツール統計ログの開始番号を取得します。
        /// </summary>
        /// <param name="recvNo">リシーバ番号</param>
        /// <param name="toolNo">ツール番号</param>
        /// <param name="recvSerial">シリアル番号</param>
        /// <returns>ツール統計ログの開始番号</returns>
        private int GetFromStatsTool(int recvNo, int toolNo, string recvSerial)
        {
            try
            {
                // Tool statistics read LogStatsSeqNo from the sequence row for this receiver and
                // this tool number.
                var result = seqRepository.GetOne(recvNo, toolNo).LogStatsSeqNo;
                if (result == 0)
                {
                    // The fallback searches only rows with this serial and tool number, giving -1
                    // when there are none.
                    result = logStatsToolRepository.GetMaxElement<int>(p => p.LogNo, x => x.RecvSerial == recvSerial && x.ToolNo == toolNo)?.LogNo ?? -1;
                }
                return result;
            }
            catch (Exception ex)
            {
                logger.Log("開始番号が取得できませんでした。", ex, LogLevel.Error);
                throw;
            }
        }

        /// <summary>
        /// ツール統計ログの開始番号を保存します。
        /// </summary>
        /// <param name="ctx">コンテキスト</param>
        /// <param name="recvNo">リシーバ番号</param>
        /// <param name="toolNo">ツール番号</param>
        /// <param name="seqNo">シーケンス番号</param>
        private void SetFromStatsTool(DataBaseContext ctx, int recvNo, int toolNo, int seqNo)
        {
            try
            {
                // Writes LogStatsSeqNo on the row for this receiver and tool number; if that row
                // is missing, nothing is saved.
                var sql =
                      $"UPDATE {nameof(T_CollectSequence)} SET {nameof(T_CollectSequence.LogStatsSeqNo)} = {seqNo} "
                    + $"WHERE {nameof(T_CollectSequence.RecvNo)} = {recvNo} "
                    + $"AND {nameof(T_CollectSequence.ToolNo)} = {toolNo}";
                ctx.Database.ExecuteSqlRaw(sql);
            }
            catch (Exception ex)
            {
                LogError("開始番号が保存できませんでした。", ex);
                throw;
            }
        }

        /// <summary>
        /// ツール統計ログを登録します。
        /// </summary>
        /// <param name="ctx">コンテキスト</param>
        /// <param name="recvNo">リシーバ番号</param>
        /// <param name="toolNo">ツール番号</param>
        /// <param name="resLog">ツール統計ログ</param>
        /// <returns>登録の状態</returns>
        private bool RegisterStatsTool(DataBaseContext ctx, int recvNo, int toolNo, ResultLog[] resLog)
        {
            bool result = false;
            try
            {
                var recv = recvRepository.GetByQuery(x => x.RecvNo == recvNo).FirstOrDefault();
                // Tool statistics LogInfo: [0] is the tool label, [2] the timestamp, and [3] to
                // [13] the counters followed by WifiChannel, so each entry needs at least 14
                // values. ToolNo again comes from the label.
                var logStatsTool = resLog
                    .Select(x => new T_LogStatsTool
                    {
                        RecvNo = recvNo,
                        RecvModel = recv.RecvModel,
                        RecvName = recv.RecvName,
                        RecvSerial = recv.RecvSerial,
                        ToolNo = ((string)x.LogInfo[0]).Replace("Tool", "").ToInt32(),
                        LogNo = x.No,
                        DateTime = DateTime.Parse((string)x.LogInfo[2]),
                        MacSendPacket = x.LogInfo[3].ToInt32(),
                        MacRecvPacket = x.LogInfo[4].ToInt32(),
                        MacDataPacket = x.LogInfo[5].ToDouble(),
                        MacMnmtPacket = x.LogInfo[6].ToDouble(),
                        MacPhySpeed = x.LogInfo[7].ToDouble(),
                        MacDiscnnect = x.LogInfo[8].ToInt32(),
                        TlsSendPacket = x.LogInfo[9].ToInt32(),
                        TlsRecvPacket = x.LogInfo[10].ToInt32(),
                        TlsDiscnnect = x.LogInfo[11].ToInt32(),
                        TlsComErr = x.LogInfo[12].ToDouble(),
                        WifiChannel = x.LogInfo[13].ToString()
                    }).ToArray();
                // Trims the tool statistics table to SaveCount before inserting, oldest rows
                // first.
                if (SaveCount < logStatsToolRepository.Count() + logStatsTool.Length)
                {
                    var ent = new T_LogStatsTool();
                    var sql = $"WHERE Id IN (SELECT Id FROM {ent.ToTypeName()} ORDER BY DateTime LIMIT {logStatsToolRepository.Count() + logStatsTool.Length - SaveCount})";
                    ctx.Database.ExecuteSqlRaw($"DELETE FROM {ent.ToTypeName()} {sql}");
                }
                Insert(ctx, nameof(T_LogStatsTool), logStatsTool);
                result = true;
            }
            catch (Exception ex)
            {
                logger.Log("取得データが登録できませんでした。", ex, LogLevel.Error);
                throw;
            }
            return result;
        }

        #endregion

        /// <summary>
        /// Builds and runs one INSERT with a row per entity into the quoted table name. The column
        /// list comes only from entities[0], so all entities in a call must be of the same type.
        /// </summary>
        private void Insert(DataBaseContext ctx, string tbl, object[] entities)
        {
            // An empty batch issues no SQL, which also avoids an INSERT with an empty VALUES list.
            if (!entities.Any())
                return;

            var cols = string.Empty;
            // Column order follows the reflection order of the first entity's properties.
            var props = entities[0].GetType().GetProperties();
            foreach (var prop in props)
            {
                // Id is skipped in both the column list and the values, so the database assigns
                // it.
                if (prop.Name == nameof(T_LogRecv.Id)) continue;
                if (!string.IsNullOrEmpty(cols)) cols += ", ";
                cols += "\"" + prop.Name + "\""; // SQLキーワードエスケープ用に囲う
            }
            var vals = string.Empty;
            foreach (var entity in entities)
            {
                var val = string.Empty;
                // Properties are read again for each entity; because every entity has the same
                // type, the values line up with the column list.
                props = entity.GetType().GetProperties();
                foreach (var prop in props)
                {
                    if (prop.Name == nameof(T_LogRecv.Id)) continue;
                    if (!string.IsNullOrEmpty(val)) val += ", ";
                    if (typeof(string) == prop.PropertyType)
                    {
                        // Strings are single-quoted with embedded quotes doubled, so it's becomes
                        // 'it''s'; a null becomes the SQL null literal.
                        val += prop.GetValue(entity) != null ? $"'{prop.GetValue(entity).ToString().Replace("'", "''")}'" : "null";
                    }
                    else if (typeof(DateTime) == prop.PropertyType)
                    {
                        // DateTime values are written as quoted text formatted yyyy-MM-dd
                        // HH:mm:ss, so fractions of a second are dropped.
                        val += prop.GetValue(entity) != null ? $"'{(DateTime)prop.GetValue(entity):yyyy-MM-dd HH:mm:ss}'" : "null";
                    }
                    else
                    {
                        // Numbers and other values are written unquoted, using their ToString
                        // text.
                        val += prop.GetValue(entity) != null ? $"{prop.GetValue(entity)}" : "null";
                    }
                }
                if (!string.IsNullOrEmpty(vals)) vals += ", ";
                // Each entity adds one parenthesized tuple, so two rows produce VALUES (a, b), (c,
                // d).
                vals += $" ({val})";
            }
            // Executes through ctx, so the insert commits or rolls back with the caller's
            // transaction.
            ctx.Database.ExecuteSqlRaw($"INSERT INTO \"{tbl}\" ({cols}) VALUES {vals}");
        }
    }
}
