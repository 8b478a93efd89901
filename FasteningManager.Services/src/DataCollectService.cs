/*
 * Collects tightening history, action logs and statistics logs from every receiver with a
 * non-empty model into the database, tool by tool, on a background task. TimerAsync and
 * WindowAsync each decline to start while an earlier run is unfinished, then run DataCollect,
 * which calls TtngCollect, Log1Collect and GetLogType2 in that order for the requested kinds and
 * merges their results into one. The three collectors share the cancel and abort flags and one
 * countdown event, which every loop waits on before each receiver and tool. CancelAsync sets the
 * flags so the loops stop at their next check, and Abort resets the event so those waits block.
 * GetMaximum derives a progress maximum from the receiver count.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using FasteningManager.DataContract.Entities;
using FasteningManager.DataContract.Repositories;
using FasteningManager.DataModels.DTOs;
using FasteningManager.DataModels.DTOs.Defines;
using FasteningManager.Core.Events;
using FasteningManager.Core.Logger;
using FasteningManager.Core.Mvvm;
using FasteningManager.Impl.Db;
using FasteningManager.Resources.Config;
using FasteningManager.Services.Interfaces;
using Prism.Events;
using System;

namespace FasteningManager.Services
{
    /// <summary>
    /// データ収集サービスクラス
    /// </summary>
    public class DataCollectService : ServiceBase, IDataCollectService
    {
        /// <summary>
        /// 工具数
        /// </summary>
        private const int MaxTool = 8;

        /// <summary>
        /// イベントアグリゲータ
        /// </summary>
        private readonly IEventAggregator eventAggregator;

        /// <summary>
        /// 締付履歴情報取得サービス
        /// </summary>
        private readonly ITtngCollectService ttngCollectService;

        /// <summary>
        /// 受信機設定情報リポジトリ
        /// </summary>
        private readonly ILocalReceiverRepository recvRepository;

        /// <summary>
        /// ログ情報収集サービス
        /// </summary>
        private readonly ILogCollectService logCollectService;


        /// <summary>
        /// データ収集タスク
        /// </summary>
        private Task taskDataCollect = null;

        /// <summary>
        /// キャンセルフラグ。ユーザー操作によるキャンセル指示。
        /// </summary>
        private bool isCancel = false;

        /// <summary>
        /// 中止フラグ。ユーザー操作による中止(ログアウト等)指示。
        /// </summary>
        private bool isAbort = false;

        /// <summary>
        /// 処理中か判定
        /// </summary>
        public bool IsRunning { get { return taskDataCollect != null && taskDataCollect.IsCompleted == false; } }

        /// <summary>
        /// 中止指示済みか判定
        /// </summary>
        public bool IsAbort { get { return isAbort; } }

        /// <summary>
        /// 接続文字列
        /// </summary>
        public string ConnectionString { get; set; } = string.Empty;

        /// <summary>
        /// ブロック用 - シグナルの数が0になるまでブロック。
        /// </summary>
        private readonly CountdownEvent abortBlock = new CountdownEvent(1);


        /// <summary>
        ///  コンストラクタ
        /// </summary>
        /// <param name="eventAggregator"></param>
        /// <param name="ttngCollectService"></param>
        /// <param name="recvRepository"></param>
        /// <param name="logCollectService"></param>
        /// <param name="logger"></param>
        public DataCollectService
            (
            IEventAggregator eventAggregator,
            ITtngCollectService ttngCollectService,
            ILocalReceiverRepository recvRepository,
            ILogCollectService logCollectService,
            ILogger logger
            ) : base(logger)
        {
            this.eventAggregator = eventAggregator;
            this.ttngCollectService = ttngCollectService;
            this.recvRepository = recvRepository;
            this.logCollectService = logCollectService;

            // The event starts with one signal outstanding. Signalling it here brings the count to
            // zero, so every abortBlock.Wait returns at once until Abort calls Reset, which puts
            // the count back to 1 and makes the waits block again.
            abortBlock.Signal();
        }


        /// <summary>
        /// データ情報収集(タイマー実施用)
        /// </summary>
        /// <returns>処理結果</returns>
        public async Task<DataCollectResult> TimerAsync()
        {
            // Failure is only the starting value, because the lambda below overwrites dcr with the
            // result of DataCollect before the await finishes.
            var dcr = DataCollectResult.Failure;

            // An unfinished run makes this call return Stop without starting another. A completed
            // or never-started task lets a new run replace it.
            if (taskDataCollect != null && taskDataCollect.IsCompleted == false)
            {
                LogInfo("[中止]データ収集中…", nameof(TimerAsync));
                dcr = DataCollectResult.Stop;
                return dcr;
            }

            // The timer always requests all three kinds and passes a null progress, so every
            // progress?.Report call in the collectors is skipped.
            taskDataCollect = Task.Run(async () =>
                dcr = await DataCollect(null, new List<DataCollectKind> { DataCollectKind.TighteningHistory, DataCollectKind.ActionLog, DataCollectKind.EventLog }));

            await taskDataCollect;
            return dcr;
        }

        /// <summary>
        /// データ情報収集(ウィンドウ実施用)
        /// </summary>
        /// <param name="onProgressChanged">進捗状況変更時呼出メソッド</param>
        /// <returns>処理結果</returns>
        public async Task<DataCollectResult> WindowAsync(Action<int> onProgressChanged, List<DataCollectKind> dataKinds)
        {
            var dcr = DataCollectResult.Failure;

            if (taskDataCollect != null && taskDataCollect.IsCompleted == false)
            {
                LogInfo("[中止]データ収集中…", nameof(WindowAsync));
                dcr = DataCollectResult.Stop;
                return dcr;
            }

            // The Progress<int> is built here on the caller's thread, before Task.Run. So when
            // that thread has a synchronization context, onProgressChanged is posted back to it
            // rather than run on the worker.
            taskDataCollect = Task.Run(async () =>
                dcr = await DataCollect(new Progress<int>(onProgressChanged), dataKinds));

            await taskDataCollect;
            return dcr;
        }

        /// <summary>
        /// 最大進捗値取得
        /// </summary>
        /// <param name="dataKinds"></param>
        /// <returns></returns>
        public int GetMaximum(List<DataCollectKind> dataKinds)
        {
            int maximum = 0;
            // This is the same non-empty-model filter DataCollect uses, so the count matches the
            // receivers the collectors actually visit.
            var recvInfos = recvRepository.GetByQuery(x => !string.IsNullOrEmpty(x.RecvModel));
            var cnt = recvInfos.Count();

            if (dataKinds.Any(x => x.Equals(DataCollectKind.TighteningHistory)) == true)
            {
                // TtngCollect reports once per receiver and tool, so for example 3 receivers give
                // 3 × 8 = 24.
                maximum = cnt * MaxTool;
            }
            if (dataKinds.Any(x => x.Equals(DataCollectKind.ActionLog)) == true)
            {
                // Log1Collect reports once per receiver. When both kinds are requested, this
                // assignment replaces the value above, so 3 receivers give 3. EventLog adds
                // nothing here.
                maximum = cnt;
            }

            return maximum;
        }


        /// <summary>
        /// キャンセル非同期
        /// </summary>
        public void CancelAsync()
        {
            // Only a running task is flagged. The flag is also set on both collecting services,
            // not just on this class.
            if (taskDataCollect != null && taskDataCollect.IsCompleted == false)
            {
                isCancel = true;
                ttngCollectService.IsCancel = true;
                logCollectService.IsCancel = true;
            }
        }

        /// <summary>
        /// 中止
        /// </summary>
        public void Abort()
        {
            // Abort does not set isCancel. The loops report Abort only when isCancel is also set;
            // otherwise resetting the event just makes each abortBlock.Wait block.
            isAbort = true;
            abortBlock.Reset();
        }


        /// <summary>
        /// データ情報収集
        /// </summary>
        /// <param name="progress">進捗状況</param>
        /// <param name="dataKinds">収集するデータの種類リスト</param>
        /// <returns>処理結果</returns>
        private async Task<DataCollectResult> DataCollect(IProgress<int> progress, List<DataCollectKind> dataKinds)
        {
            LogInfo("[開始]データ収集", nameof(DataCollect));
            var dcr = DataCollectResult.Failure;
            var failed = false;

            // 初期化
            isAbort = false;
            // Clearing both flags at the start means a cancel or abort requested before this run
            // does not end it at its first check.
            isCancel = false;

            // 受信機設定情報取得
            var recvInfos = recvRepository.GetByQuery(x => !string.IsNullOrEmpty(x.RecvModel));

            // 締付履歴情報取得
            if (dataKinds.Any(x => x.Equals(DataCollectKind.TighteningHistory)) == true)
            {
                // Each kind of collection overwrites dcr, but a failure of an earlier kind is
                // kept when a later kind succeeds.
                dcr = await TtngCollect(recvInfos, progress);
                // Only a Failure sets failed; NoProcessing, Abort and other results do not.
                failed |= dcr == DataCollectResult.Failure;
            }

            // ログ情報取得(種別01)
            if (dataKinds.Any(x => x.Equals(DataCollectKind.ActionLog)) == true)
            {
                dcr = await Log1Collect(recvInfos, progress);
                failed |= dcr == DataCollectResult.Failure;
            }

            // ログ情報取得(種別02)
            if (dataKinds.Any(x => x.Equals(DataCollectKind.EventLog)) == true)
            {
                // The event-log result is not added to failed, so it only replaces dcr, and a
                // Failure from it is returned as is.
                dcr = await GetLogType2(recvInfos, progress);
            }

            // Example: history fails, then the action log and event log succeed. dcr is Success
            // but failed is true, so Failure is returned. A last kind that was cancelled keeps its
            // NoProcessing or Abort.
            if (failed && dcr == DataCollectResult.Success)
            {
                dcr = DataCollectResult.Failure;
            }

            // データ監視の開始
            eventAggregator.GetEvent<DbWatchEvent>().Publish();

            // The watch event above is published whatever the result, including after a cancel or
            // a failure.
            LogInfo("[終了]データ収集", nameof(DataCollect));

            return dcr;
        }

        /// <summary>
        /// 締付結果情報取得
        /// </summary>        
        /// <param name="recvInfos">受信機設定情報</param>
        /// <param name="progress">進捗状況</param>
        /// <returns>処理結果</returns>
        private async Task<DataCollectResult> TtngCollect(IEnumerable<T_RecvSetting> recvInfos, IProgress<int> progress)
        {
            // The result starts as Success and can only move to Failure, NoProcessing or Abort. A
            // later tool's success never sets it back.
            var result = DataCollectResult.Success;

            // 締付履歴情報最大取得件数取得
            if (int.TryParse(ConfigService.Current["TighteningGetCount"], out var maxCount) == false)
            {
                // Each setting falls back to a fixed default and logs a warning when the value is
                // missing or does not parse, then is copied onto the service before any collection
                // starts.
                maxCount = 1000;
                LogWarn("[収集]締付履歴情報最大取得件数異常のため、デフォルト値(1000件)を設定", nameof(TtngCollect));
            }
            // 締付履歴情報最大取得件数設定
            ttngCollectService.MaxCount = maxCount;

            // 波形データ登録有無取得
            if (Enum.TryParse<WaveSaveType>(ConfigService.Current["WaveformSave"], out var waveRegister) == false)
            {
                waveRegister = WaveSaveType.Yes;
                LogWarn("[収集]波形データ登録有無値異常のため、デフォルト値(Yes)を設定", nameof(TtngCollect));
            }
            // 波形データ登録有無設定
            ttngCollectService.WaveRegister = waveRegister;

            // 波形データ最大保持件数取得
            if (int.TryParse(ConfigService.Current["WaveSaveCount"], out var waveRegisterLimit) == false)
            {
                waveRegisterLimit = 700000000;
                LogWarn($"[収集]波形データ最大保持件数異常のため、デフォルト値({waveRegisterLimit}件)を設定", nameof(TtngCollect));
            }
            // 波形データ最大保持件数設定
            ttngCollectService.WaveRegisterLimit = waveRegisterLimit;

            // One context serves every receiver and tool in this run, and it is disposed before
            // the final wait.
            using (var ctx = new DataBaseContext(ConnectionString))
            {
                // With automatic change detection off, EF does not rescan all tracked entities on
                // each add, query or save across the many collections done on this single context.
                ctx.ChangeTracker.AutoDetectChangesEnabled = false;

                // reqCnt counts receiver-tool steps, skipped ones included, so a full run reaches
                // receivers × 8, which is what GetMaximum returns for this kind alone.
                var reqCnt = 0;

                // 収集処理ループ(受信機数分)
                foreach (var recv in recvInfos)
                {
                    // ブロック解除まで待機
                    this.abortBlock.Wait();

                    // This is reset for each receiver, so a connection failure skips only the
                    // remaining tools of the same receiver.
                    var resultTighteningTool = DataCollectResult.Success;

                    // キャンセル判定
                    if (isCancel == true)
                    {
                        result = (isAbort == true) ? DataCollectResult.Abort : DataCollectResult.NoProcessing;
                        break;
                    }

                    // 収集処理ループ(工具数分)
                    for (var tool = 1; tool <= MaxTool; tool++)
                    {
                        // ブロック解除まで待機
                        this.abortBlock.Wait();

                        // キャンセル判定
                        if (isCancel == true)
                        {
                            result = (isAbort == true) ? DataCollectResult.Abort : DataCollectResult.NoProcessing;
                            // This break leaves only the tool loop. The receiver loop stops at its
                            // own check on the next receiver, and after the last receiver the loop
                            // just ends with result already set.
                            break;
                        }

                        // 締付履歴情報取得
                        if (resultTighteningTool != DataCollectResult.ConnectionFailure)
                        {
                            LogInfo($"[収集]締付履歴情報 受信機No:{recv.RecvNo} 工具No:{tool}", nameof(TtngCollect));
                            // Any result other than Success, including ConnectionFailure, marks
                            // the whole history collection as Failure.
                            resultTighteningTool = await ttngCollectService.Collect(ctx, recv.RecvNo, tool);
                            if (resultTighteningTool != DataCollectResult.Success)
                            {
                                result = DataCollectResult.Failure;
                            }
                        }
                        else
                        {
                            // Example: tool 3 returns ConnectionFailure, so tools 4 to 8 of that
                            // receiver only log a skip but still advance progress.
                            LogInfo($"[収集]締付履歴情報 受信機No:{recv.RecvNo} 工具No:{tool} スキップ", nameof(TtngCollect));
                        }

                        progress?.Report(++reqCnt);
                    }
                }

                // 締付履歴削除
                if (result != DataCollectResult.NoProcessing
                    && result != DataCollectResult.Abort)
                {
                    // Wave deletion runs once after all receivers, even when some collections
                    // failed, but not after a cancel or an abort.
                    if (ttngCollectService.DeleteWave(ctx) != DataCollectResult.Success)
                    {
                        result = DataCollectResult.Failure;
                    }
                }
            }

            // ブロック解除まで待機
            this.abortBlock.Wait();

            // The wait just before this return holds the result back for as long as an abort keeps
            // the event reset.
            return result;
        }

        /// <summary>
        /// ログ情報取得(種別01)
        /// </summary>        
        /// <param name="recvInfos">受信機設定情報</param>
        /// <param name="progress">進捗状況</param>
        /// <returns>処理結果</returns>
        private async Task<DataCollectResult> Log1Collect(IEnumerable<T_RecvSetting> recvInfos, IProgress<int> progress)
        {
            var result = DataCollectResult.Success;

            // ログ情報最大取得件数取得
            if (int.TryParse(ConfigService.Current["LogGetCount"], out var maxCount) == false)
            {
                maxCount = 1000;
                LogWarn("[収集]ログ情報最大取得件数異常のため、デフォルト値(1000件)を設定", nameof(Log1Collect));
            }
            // ログ情報最大取得件数設定
            logCollectService.MaxCount = maxCount;

            // ログ情報最大保持件数取得
            if (int.TryParse(ConfigService.Current["LogSaveCount"], out var logSaveCount) == false)
            {
                // As with the get count, a missing or unparsable save count falls back to a
                // default with a warning.
                logSaveCount = 5000000;
                LogWarn("[収集]ログ情報最大保持件数異常のため、デフォルト値(500万件)を設定", nameof(Log1Collect));
            }
            // ログ情報最大保持件数設定
            logCollectService.SaveCount = logSaveCount;

            using (var ctx = new DataBaseContext(ConnectionString))
            {
                ctx.ChangeTracker.AutoDetectChangesEnabled = false;

                // Here reqCnt advances once per receiver, after its tools, so a full run reaches
                // the receiver count that GetMaximum uses for ActionLog.
                var reqCnt = 0;

                // 収集処理ループ(受信機台数分)
                foreach (var recv in recvInfos)
                {
                    // ブロック解除まで待機
                    this.abortBlock.Wait();

                    // 収集結果
                    var resultLog1 = DataCollectResult.Success;

                    // キャンセル判定
                    if (isCancel == true)
                    {
                        result = (isAbort == true) ? DataCollectResult.Abort : DataCollectResult.NoProcessing;
                        break;
                    }

                    // 受信機の動作ログ
                    LogInfo($"[収集]動作ログ情報 受信機No:{recv.RecvNo} 工具No:{0}", nameof(Log1Collect));
                    // Tool number 0 collects the receiver's own action log. SetMode is always
                    // called with the same type, receiver and tool as the Collect that follows it.
                    logCollectService.SetMode(LogCollectType.Log1, recv.RecvNo, 0);
                    resultLog1 = await logCollectService.Collect(ctx, LogCollectType.Log1, recv.RecvNo, 0);
                    // Any non-Success result marks the whole action-log collection as Failure, but
                    // collection goes on with the next call.
                    if (resultLog1 != DataCollectResult.Success)
                    {
                        result = DataCollectResult.Failure;
                    }

                    // 工具のイベントログ(工具数分)
                    for (var tool = 1; tool <= MaxTool; tool++)
                    {
                        // ブロック解除まで待機
                        this.abortBlock.Wait();

                        // キャンセル判定
                        if (isCancel == true)
                        {
                            result = (isAbort == true) ? DataCollectResult.Abort : DataCollectResult.NoProcessing;
                            // After this break, progress for the current receiver is still
                            // reported before the receiver loop stops at its own check.
                            break;
                        }

                        // イベントログ情報取得
                        if (resultLog1 != DataCollectResult.ConnectionFailure)
                        {
                            // Tools run only while the previous call, starting with the receiver
                            // log, did not return ConnectionFailure. A connection failure on the
                            // receiver log skips all eight tools.
                            LogInfo($"[収集]イベントログ情報 受信機No:{recv.RecvNo} 工具No:{tool}", nameof(Log1Collect));
                            logCollectService.SetMode(LogCollectType.Log1, recv.RecvNo, tool);
                            resultLog1 = await logCollectService.Collect(ctx, LogCollectType.Log1, recv.RecvNo, tool);
                            if (resultLog1 != DataCollectResult.Success)
                            {
                                result = DataCollectResult.Failure;
                            }
                        }
                        else
                        {
                            LogInfo($"[収集]イベントログ情報 受信機No:{recv.RecvNo} 工具No:{tool} スキップ", nameof(Log1Collect));
                        }

                    }

                    progress?.Report(++reqCnt);
                }
            }

            // ブロック解除まで待機
            this.abortBlock.Wait();

            return result;
        }

        /// <summary>
        /// ログ情報取得(種別02)
        /// </summary>        
        /// <param name="recvInfos">受信機設定情報</param>
        /// <param name="progress">進捗状況</param>
        /// <returns>処理結果</returns>
        private async Task<DataCollectResult> GetLogType2(IEnumerable<T_RecvSetting> recvInfos, IProgress<int> progress)
        {
            DataCollectResult result = DataCollectResult.Success;

            // ログ情報最大取得件数取得
            if (int.TryParse(ConfigService.Current["LogGetCount"], out var maxCount) == false)
            {
                // Both fallbacks in this method are 1000 and no warning is logged, unlike
                // Log1Collect.
                maxCount = 1000;
            }
            // ログ情報最大取得件数設定
            logCollectService.MaxCount = maxCount;

            // ログ情報最大保持件数取得
            if (int.TryParse(ConfigService.Current["LogSaveCount"], out var logSaveCount) == false)
            {
                logSaveCount = 1000;
            }
            // ログ情報最大保持件数設定
            logCollectService.SaveCount = logSaveCount;


            using (var ctx = new DataBaseContext(ConnectionString))
            {
                ctx.ChangeTracker.AutoDetectChangesEnabled = false;

                // Progress advances after the receiver's own statistics log and after each tool,
                // so each receiver adds up to 9 steps, none of which GetMaximum counts.
                var reqCnt = 0;

                // 収集処理ループ(受信機台数分)
                foreach (var recv in recvInfos)
                {
                    // ブロック解除まで待機
                    this.abortBlock.Wait();

                    // 収集結果
                    var resultLog2 = DataCollectResult.Success;

                    // キャンセル判定
                    if (isCancel == true)
                    {
                        result = (isAbort == true) ? DataCollectResult.Abort : DataCollectResult.NoProcessing;
                        break;
                    }

                    // 受信機の統計ログ
                    LogInfo($"[収集]統計情報ログ情報 受信機No:{recv.RecvNo} 工具No:{0}", nameof(GetLogType2));
                    logCollectService.SetMode(LogCollectType.Log2, recv.RecvNo, 0);
                    // Tool number 0 collects the receiver's own statistics log, and its result
                    // decides whether the tools below are tried.
                    resultLog2 = await logCollectService.Collect(ctx, LogCollectType.Log2, recv.RecvNo, 0);
                    if (resultLog2 != DataCollectResult.Success)
                    {
                        result = DataCollectResult.Failure;
                    }
                    progress?.Report(++reqCnt);

                    // 工具の統計ログ(工具数分)
                    for (var tool = 1; tool <= MaxTool; tool++)
                    {
                        // ブロック解除まで待機
                        this.abortBlock.Wait();

                        // キャンセル判定
                        if (isCancel == true)
                        {
                            // A cancel here leaves the steps of the remaining tools unreported, so
                            // progress stops short of the full count.
                            result = (isAbort == true) ? DataCollectResult.Abort : DataCollectResult.NoProcessing;
                            break;
                        }

                        // ログ情報取得
                        if (resultLog2 != DataCollectResult.ConnectionFailure)
                        {
                            LogInfo($"[収集]統計情報ログ情報 受信機No:{recv.RecvNo} 工具No:{tool}", nameof(GetLogType2));
                            logCollectService.SetMode(LogCollectType.Log2, recv.RecvNo, tool);
                            resultLog2 = await logCollectService.Collect(ctx, LogCollectType.Log2, recv.RecvNo, tool);
                            if (resultLog2 != DataCollectResult.Success)
                            {
                                result = DataCollectResult.Failure;
                            }
                        }
                        else
                        {
                            LogInfo($"[収集]統計情報ログ情報 受信機No:{recv.RecvNo} 工具No:{tool} スキップ", nameof(GetLogType2));
                        }

                        progress?.Report(++reqCnt);
                    }
                }
            }

            // ブロック解除まで待機
            this.abortBlock.Wait();

            // Returned only after the wait above, so an active abort also blocks the end of this
            // last kind and thus the watch event in DataCollect.
            return result;
        }
    }
}
