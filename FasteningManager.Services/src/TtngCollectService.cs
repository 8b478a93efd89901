/*
 * Pulls tightening records from a receiver over HTTP in batches and writes them into the local
 * database. Collect asks GetFrom for the last stored sequence number, sends a JSON request
 * starting one past it through the collect repository, and for a good response runs Register and
 * SetFrom inside one transaction on the caller's context. Register maps each result's positional
 * Parameter array and Wave rows into entities and hands them to Insert, which writes them with raw
 * SQL. When a batch reaches MaxCount and IsCancel is not set, Collect loops for the next batch.
 * DeleteWave trims the oldest waveform rows once their count passes WaveRegisterLimit.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading.Tasks;
using FasteningManager.Core.Events;
using static FasteningManager.Core.Extentions;
using FasteningManager.Core.Logger;
using FasteningManager.Core.Mvvm;
using FasteningManager.DataContract.Entities;
using FasteningManager.DataContract.Repositories;
using FasteningManager.DataModels.DTOs.Defines;
using FasteningManager.Impl.Db;
using FasteningManager.Resources.Properties;
using FasteningManager.Services.Interfaces;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Storage;
using Newtonsoft.Json;
using Prism.Events;

namespace FasteningManager.Services
{
    public class TtngCollectService : ServiceBase, ITtngCollectService
    {
        /// <summary>
        /// 取得処理の中断
        /// </summary>
        public bool IsCancel { get; set; }
        /// <summary>
        /// Batch size sent in every request, and also the threshold for looping: a response with at
        /// least this many records makes Collect request again.
        /// </summary>
        public int MaxCount { get; set; }

        /// <summary>
        /// データ登録条件
        /// </summary>
        public WaveSaveType WaveRegister { get; set; }

        /// <summary>
        /// 波形登録上限
        /// </summary>
        public int WaveRegisterLimit { get; set; }

        #region Private
        private readonly ITighteningRepository ttngDbRepository;
        private readonly ICollectSequenceRepository seqRepository;
        private readonly ILocalReceiverRepository recvRepository;
        private readonly IAppSettingService appService;
        private readonly ITighteningCollectRepository ttngCollectRepository;
        private readonly IEventAggregator eventAggregator;
        private readonly IWaveDataRepository waveDataRepository;
        /// <summary>
        /// Quoted, comma-separated column list for the raw INSERT, built once in the constructor;
        /// for properties A and B it reads "A", "B". It must follow the same property order and
        /// filter as the value list built in Insert, or columns and values would not line up.
        /// </summary>
        private readonly string columnTtng = string.Empty;
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="eventAggregator"></param>
        /// <param name="ttngDbRepository"></param>
        /// <param name="seqRepository"></param>
        /// <param name="recvRepository"></param>
        /// <param name="appService"></param>
        /// <param name="ttngCollectRepository"></param>
        /// <param name="waveDataRepository"></param>
        /// <param name="logger"></param>
        public TtngCollectService(IEventAggregator eventAggregator, ITighteningRepository ttngDbRepository, ICollectSequenceRepository seqRepository, ILocalReceiverRepository recvRepository, IAppSettingService appService, ITighteningCollectRepository ttngCollectRepository, IWaveDataRepository waveDataRepository, ILogger logger) : base(logger)
        {
            this.eventAggregator = eventAggregator;
            this.ttngDbRepository = ttngDbRepository;
            this.seqRepository = seqRepository;
            this.recvRepository = recvRepository;
            this.appService = appService;
            this.ttngCollectRepository = ttngCollectRepository;
            this.waveDataRepository = waveDataRepository;

            // Id is left out so the database supplies it, and WaveDatas is skipped because
            // waveforms go to T_WaveData separately; Insert applies the same two exclusions.
            foreach (var p in typeof(T_TighteningHistory).GetProperties())
            {
                if (p.Name == "Id" || p.Name == "WaveDatas")
                    continue;

                // The separator is added before every name except the first, so there is no
                // trailing comma.
                if (!string.IsNullOrEmpty(columnTtng)) columnTtng += ", ";
                columnTtng += $"\"{p.Name}\"";
            }
        }

        /// <summary>
        /// Request/Response
        /// </summary>
        private class RequestTightening
        {
            /// <summary>
            /// Serialized by Newtonsoft with these property names as the JSON keys; Collect always
            /// leaves To as null and sets From to the first sequence number still wanted.
            /// </summary>
            public string ManagerId { get; set; }
            public int Target { get; set; }
            public int From { get; set; }
            public int? To { get; set; }
            public int MaxCount { get; set; }
        }
        private class ResultTightening
        {
            /// <summary>
            /// No is the record's sequence number, and the highest No in a batch becomes the stored
            /// start number. Parameter is read by fixed index 0 to 42 in Register, and each Wave
            /// row holds four values.
            /// </summary>
            public int No { get; set; }
            public T_Result Result { get; set; }

            public class T_Result
            {
                public object[] Parameter { get; set; }
                public object[][] Wave { get; set; }
            }
        }
        
        /// <summary>
        /// Returns Success, Failure or ConnectionFailure. A NotFound status leaves the result at
        /// Success and ends the loop, and exceptions are logged and turned into Failure rather than
        /// thrown to the caller.
        /// </summary>
        public async Task<DataCollectResult> Collect(DataBaseContext ctx, int recvNo, int toolNo)
        {
            var res = DataCollectResult.Success;
            // Reset so a cancel from an earlier run does not stop this one; the flag is only
            // checked after a batch has been committed, so a running batch always finishes.
            IsCancel = false;
            try
            {
                //データ取得は、次回取得の必要性を判定する為に有る可能性がある。
                //その都度登録処理を行うことで、中断時にも対応する。
                bool next = false;
                do
                {
                    // Cleared each pass so only a full, committed batch can start another request.
                    next = false;
                    //DBから取得開始番号取得
                    var fromNo = GetFrom(recvNo, toolNo, recvRepository.GetByQuery(x => x.RecvNo == recvNo).Select(x => x.RecvSerial).FirstOrDefault());
                    // GetFrom returns -1 when nothing is known, giving From 0; otherwise it asks
                    // for the next number, so a stored 57 gives From 58.
                    var jsonReq = JsonConvert.SerializeObject(new RequestTightening
                    {
                        ManagerId = appService.Identifier,
                        Target = toolNo,
                        From = fromNo < 0 ? 0 : fromNo + 1,
                        To = null,
                        MaxCount = MaxCount
                    });
                    LogInfo($"[要求]From：{(fromNo < 0 ? 0 : fromNo + 1)}、MaxCount：{MaxCount}");
                    
                    //取得実行
                    var ip = recvRepository.GetByQuery(x => x.RecvNo == recvNo).Select(x => x.IpAddr).FirstOrDefault();
                    // The repository reports a status of 0 when no HTTP status was received, which
                    // the branches below treat as a connection failure.
                    var (stt, body) = await ttngCollectRepository.Collect(ip, jsonReq);

                    if (HttpStatusCode.OK == stt)
                    {
                        var resTtng = JsonConvert.DeserializeObject<ResultTightening[]>(body);

                        //受信データ全体エラーチェック ※ 現状は取得データ全体が異常（Parameterを持っていない）のみ対応
                        if (resTtng?.Any(x => x?.Result?.Parameter == null) ?? true)
                        {
                            // A null or empty-content body deserializes to null and the ?? true
                            // makes that a failure, as does any element without a Parameter array;
                            // one bad element rejects the whole batch, nothing is stored, and
                            // break leaves the loop.
                            res = DataCollectResult.Failure;
                            LogError($"[取得]受信パラメータ異常 [{stt}][{body}]");
                            break;
                        }

                        if (resTtng != null)
                        {
                            //受信データの登録
                            LogInfo($"[登録]{resTtng.Length}件");
                            using (var tran = ctx.Database.BeginTransaction()) //管理DB登録処理とトランザクションを共有するためにここで開始
                            {
                                try
                                {
                                    // Register and SetFrom share ctx and this transaction, so the
                                    // records and the new start number are committed together; if
                                    // either throws, both roll back and the next run requests the
                                    // same range again.
                                    Register(ctx, recvNo, toolNo, resTtng);
                                    // For a batch numbered 58 to 157 this stores 157, so the next
                                    // request asks From 158.
                                    SetFrom(ctx, recvNo, toolNo, resTtng.Max(x => x.No)); //開始番号の保存
                                    tran.Commit();
                                }
                                catch
                                {
                                    tran.Rollback();
                                    // Rethrown so the outer catches log it and return Failure.
                                    throw;
                                }
                            }

                            //最大値と同じ場合は、データが受信MAXまで登録できたと思われるので再度取得処理を実行
                            if (MaxCount <= resTtng.Length && !IsCancel) next = true;
                        }
                    }
                    else if (0 == stt)
                    {
                        // Connection problems get their own result so callers can tell them apart
                        // from bad responses.
                        res = DataCollectResult.ConnectionFailure;
                        LogError($"[取得]異常 [{stt}][{body}]");
                    }
                    else if (HttpStatusCode.NotFound != stt)
                    {
                        // Any status other than OK, 0 or NotFound is a failure; in all these
                        // branches next stays false and the loop ends.
                        res = DataCollectResult.Failure;
                        LogError($"[取得]異常 [{stt}][{body}]");
                    }
                } while (next);
            }
            catch (SqliteException ex) when (ex.SqliteErrorCode == 13)
            {
                //今のところ使われているのがコレしかない為:ディスクFULLによるライトエラー
                eventAggregator.GetEvent<SnackBarMessageEvent>().Publish(Resources.Properties.Resources.CmnDiskFullMsg);
                // The disk-full case also shows a snackbar message through the event aggregator
                // before returning Failure like the general catch.
                res = DataCollectResult.Failure;
                LogError("[取得]異常", ex);
            }
            catch (Exception ex)
            {
                res = DataCollectResult.Failure;
                LogError("[取得]異常", ex);
            }

            return res;
        }

        /// <summary>
        /// 波形データ削除
        /// </summary>
        /// <param name="ctx"></param>
        /// <returns></returns>
        public DataCollectResult DeleteWave(DataBaseContext ctx)
        {
            // Success is also returned when the count is within the limit and nothing is deleted.
            var res = DataCollectResult.Success;
            var count = waveDataRepository.GetCount();
            // Each call removes at most 10000 of the lowest-Id rows, whatever the overshoot: with
            // a limit of 50000 and a count of 50001 it deletes 10000 and leaves 40001.
            if (count > WaveRegisterLimit)
            {
                using (var tran = ctx.Database.BeginTransaction())
                {
                    try
                    {
                        var sql = $"DELETE FROM T_WaveData WHERE Id IN (" +
                                    $"  SELECT Id FROM T_WaveData ORDER BY Id ASC Limit 10000 " +
                                    $"); ";
                        // ExecuteSqlRaw returns the number of rows affected, which is logged
                        // below.
                        var cnt = ctx.Database.ExecuteSqlRaw(sql);
                        // Flushes any pending tracked changes on ctx so they commit in the same
                        // transaction.
                        ctx.SaveChanges();
                        tran.Commit();
                        LogInfo($"[削除]波形データ{cnt}レコード (登録上限超過:{count}/{WaveRegisterLimit})");
                    }
                    catch (Exception ex)
                    {
                        tran.Rollback();
                        // Errors are logged and reported through the result instead of being
                        // rethrown.
                        res = DataCollectResult.Failure;
                        LogError($"[削除]波形データ削除異常", ex);
                    }
                }
            }

            return res;
        }

        /// <summary>
        /// 取得番号取得
        /// </summary>
        /// <param name="recvNo"></param>
        /// <param name="toolNo"></param>
        /// <param name="recvSerial"></param>
        /// <returns></returns>
        private int GetFrom(int recvNo, int toolNo, string recvSerial)
        {
            try
            {
                // A stored TtngSeqNo of 0 is treated as not yet saved, so the fallback reads the
                // highest SeqNo already in the history for this receiver serial and tool, or -1 if
                // there is none.
                var seqNo = seqRepository.GetOne(recvNo, toolNo).TtngSeqNo;
                if (seqNo == 0)
                {
                    seqNo = ttngDbRepository.GetMaxElement(p => p.SeqNo, x => x.RecvSerial == recvSerial && x.ToolNo == toolNo)?.SeqNo ?? -1;
                }
                return seqNo;
            }
            catch (Exception ex)
            {
                // Rethrown so Collect's outer catch turns it into Failure; this call runs before
                // any transaction is opened.
                logger.Log("開始番号が取得できませんでした。", ex, LogLevel.Error);
                throw;
            }
        }

        /// <summary>
        /// 取得番号登録
        /// </summary>
        /// <param name="recvNo"></param>
        /// <param name="toolNo"></param>
        /// <param name="seqNo"></param>
        private void SetFrom(DataBaseContext ctx, int recvNo, int toolNo, int seqNo)
        {
            try
            {
                // Table and column names come from nameof, so they follow the entity names. The
                // statement only updates an existing row for this receiver and tool, and an
                // unmatched UPDATE changes nothing.
                var sql = $"UPDATE {nameof(T_CollectSequence)} SET {nameof(T_CollectSequence.TtngSeqNo)} = {seqNo} " +
                          $"WHERE {nameof(T_CollectSequence.RecvNo)} = {recvNo} " +
                          $"AND {nameof(T_CollectSequence.ToolNo)} = {toolNo}";
                // Runs on the caller's ctx inside Collect's transaction, so it commits only with
                // the inserted records.
                ctx.Database.ExecuteSqlRaw(sql);
            }
            catch (Exception ex)
            {
                LogError("開始番号が保存できませんでした。", ex);
                throw;
            }
        }

        /// <summary>
        /// 管理DB登録
        /// </summary>
        /// <param name="recvNo"></param>
        /// <param name="toolNo"></param>
        /// <param name="resTtng"></param>
        /// <returns></returns>
        private bool Register(DataBaseContext ctx, int recvNo, int toolNo, ResultTightening[] resTtng)
        {
            var result = false;

            try
            {
                // The receiver row is read once and its model, name and serial are copied into
                // every record of the batch.
                var recv = recvRepository.GetByQuery(x => x.RecvNo == recvNo).FirstOrDefault();

                // Each result becomes a history entity paired with its waveform points. A
                // Parameter array shorter than 43 entries, or a wrong type at a cast index, throws
                // and rolls back the whole batch. DateTime.Parse on index 6 uses the current
                // culture.
                var entities = resTtng.Select(x =>
                {
                    var ttng = new T_TighteningHistory
                    {
                        //受信器関連情報
                        RecvNo = recvNo,
                        RecvModel = recv.RecvModel,
                        RecvName = recv.RecvName,
                        RecvSerial = recv.RecvSerial,
                        //締付軸関連情報
                        SeqNo = x.No,
                        ToolModel = (string)x.Result.Parameter[0],
                        ToolNo = toolNo,
                        ToolIdentifier = (string)x.Result.Parameter[1],
                        ComIdentifier = (string)x.Result.Parameter[2],
                        Count = x.Result.Parameter[3].ToNullableInt32(),
                        BatchNum = x.Result.Parameter[4].ToNullableInt32(),
                        BatchCount = x.Result.Parameter[5].ToNullableInt32(),
                        DateTime = DateTime.Parse((string)x.Result.Parameter[6]),
                        OkNok = x.Result.Parameter[7].ToNullableInt32(),
                        NokMessage = (string)x.Result.Parameter[8],
                        FwdRev = x.Result.Parameter[9].ToNullableInt32(),
                        ShutoffTrq = x.Result.Parameter[10].ToNullableDouble(),
                        UpperTrq = x.Result.Parameter[11].ToNullableDouble(),
                        LowerTrq = x.Result.Parameter[12].ToNullableDouble(),
                        ResultTrq = x.Result.Parameter[13].ToNullableDouble(),
                        OffsetCt = x.Result.Parameter[14].ToNullableDouble(),
                        OffsetDt = x.Result.Parameter[15].ToNullableDouble(),
                        ConvUpperTrq = x.Result.Parameter[16].ToNullableDouble(),
                        ConvLowerTrq = x.Result.Parameter[17].ToNullableDouble(),
                        ConvResultTrq = x.Result.Parameter[18].ToNullableDouble(),
                        CollectConvTrq = x.Result.Parameter[19].ToNullableDouble(),
                        UpperNoLoadAng = x.Result.Parameter[20].ToNullableDouble(),
                        LowerNoLoadAng = x.Result.Parameter[21].ToNullableDouble(),
                        NoLoadAng = x.Result.Parameter[22].ToNullableDouble(),
                        UpperSeatedAng = x.Result.Parameter[23].ToNullableDouble(),
                        LowerSeatedAng = x.Result.Parameter[24].ToNullableDouble(),
                        SeatedAng = x.Result.Parameter[25].ToNullableDouble(),
                        ImpactCount = x.Result.Parameter[26].ToNullableInt32(),
                        UpperRoundPulse = x.Result.Parameter[27].ToNullableDouble(),
                        LowerRoundPulse = x.Result.Parameter[28].ToNullableDouble(),
                        RoundPulse = x.Result.Parameter[29].ToNullableDouble(),
                        UpperTtngTime = x.Result.Parameter[30].ToNullableDouble(),
                        LowerTtngTime = x.Result.Parameter[31].ToNullableDouble(),
                        WorkTime = x.Result.Parameter[32].ToNullableDouble(),
                        TtngTime = x.Result.Parameter[33].ToNullableDouble(),
                        BatteryLevel = x.Result.Parameter[34].ToNullableInt32(),
                        ErrMessage = (string)x.Result.Parameter[35],
                        TotalWorkTime = x.Result.Parameter[36].ToNullableDouble(),
                        TotalImpactTime = x.Result.Parameter[37].ToNullableDouble(),
                        TotalScrewCount = x.Result.Parameter[38].ToNullableDouble(),
                        BatteryMfgDate = (string)x.Result.Parameter[39],
                        TotalImpactScrewCount = x.Result.Parameter[40].ToNullableDouble(),
                        ControlMode = x.Result.Parameter[41].ToNullableInt32(),
                        TighteningPgNo = x.Result.Parameter[42].ToNullableInt32()
                    };

                    var waveDatas = new List<WaveData>();
                    // Wave rows containing any null are dropped. Each kept row maps indexes 0 to 3
                    // to work time, angle, torque and impact count.
                    if (x.Result.Wave != null && x.Result.Wave.Any())
                    {
                        waveDatas = x.Result.Wave.Where(y => y.All(z => z != null))
                            .Select(y => new WaveData
                            {
                                WorkTime = y[0].ToDouble(),
                                TtngAngle = y[1].ToDouble(),
                                TtngTrq = y[2].ToDouble(),
                                TotalImpact = y[3].ToInt32()
                            }).ToList();
                    }

                    // The pair keeps each record next to its own waveform so Insert can link them
                    // after inserting the record.
                    return (ttng, waveDatas);
                }).ToArray();

                Insert(ctx, entities);
                // The method either returns true or throws, so callers rely on the exception for
                // failure.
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
        /// データ登録
        /// </summary>
        /// <param name="ctx"></param>
        /// <param name="entities"></param>
        private void Insert(DataBaseContext ctx, (T_TighteningHistory, List<WaveData>)[] entities)
        {
            // An empty batch touches nothing in the database.
            if (!entities.Any()) return;

            foreach (var (ttng, waveDatas) in entities)
            {
                // sqlValue collects placeholders {0}, {1}, ... and sqlParams the matching values,
                // which ExecuteSqlRaw sends as database parameters.
                var sqlValue = string.Empty;
                var sqlParams = new List<object>();
                (from p in ttng.GetType().GetProperties()
                    where p.Name != "Id" && p.Name != "WaveDatas"
                    select p).ToList()
                    .ForEach(x =>
                    {
                        if (!string.IsNullOrEmpty(sqlValue)) sqlValue += ", ";
                        var value = x.GetValue(ttng);
                        // A null value is written as a literal null and takes no placeholder
                        // index, so the indexes stay dense: values (1, null, "A") give "{0}, null,
                        // {1}" with parameters [1, "A"].
                        if (value == null)
                        {
                            sqlValue += "null";
                            return;
                        }
                        sqlValue += $"{{{sqlParams.Count}}}";
                        if (typeof(DateTime) == x.PropertyType)
                        {
                            // DateTime values are passed as text in this fixed format, so
                            // fractional seconds are not stored.
                            sqlParams.Add($"{(DateTime)value:yyyy-MM-dd HH:mm:ss}");
                        }
                        else
                        {
                            sqlParams.Add(value);
                        }
                    });

                // The column list from the constructor and this value list both skip Id and
                // WaveDatas and use the order reflection returns, which keeps each value under its
                // column.
                ctx.Database.ExecuteSqlRaw($"INSERT INTO \"{nameof(T_TighteningHistory)}\" " +
                                           $"({columnTtng}) " +
                                           $"VALUES({sqlValue})", sqlParams);

                //波形データ登録
                if (WaveRegister != WaveSaveType.No && waveDatas.Count != 0)
                {
                    // In NokOnly mode, a waveform is stored only for records whose OkNok is exactly 0.
                    // Any other value, or a missing value, skips the waveform but still keeps the
                    // record.
                    if (WaveRegister == WaveSaveType.NokOnly && (!ttng.OkNok.HasValue || ttng.OkNok.Value != 0))
                    {
                        continue;
                    }
                    // The highest Id after the INSERT is taken as the row just written, and the
                    // waveform is linked to it.
                    var tableId = ctx.T_TighteningHistories.Max(x => x.Id);
                    var waveData = new T_WaveData
                    {
                        Data = waveDataRepository.Compress(waveDatas),
                        DataNum = waveDatas.Count,
                        T_TighteningHistoryId = tableId
                    };
                    // SaveChanges runs once per record inside the caller's transaction, so the
                    // waveform is committed or rolled back with its record.
                    ctx.T_WaveDatas.Add(waveData);
                    ctx.SaveChanges();
                }
            }
        }
    }
}
