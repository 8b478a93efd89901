/*
 * Pages, exports, deletes and summarizes tightening-history records held by an
 * ITighteningRepository, turning each T_TighteningHistory entity into a TtngDispInfo row for
 * display or CSV. Set RawSqlFilter and call Change to store the query in the repository and update
 * FilterCount, which TotalPage uses. Refresh then fills the shared PageData collection with one
 * page of rows. Output writes per-day CSV files, running up to four days in parallel. Entity2Disp
 * maps the entity fields and decodes the numeric NOK and error flags into messages joined with
 * semicolons.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using FasteningManager.Core;
using FasteningManager.Core.Converters;
using FasteningManager.Core.Logger;
using FasteningManager.Core.Mvvm;
using FasteningManager.DataContract.Entities;
using FasteningManager.DataContract.Repositories;
using FasteningManager.DataModels.DTOs;
using FasteningManager.DataModels.DTOs.Defines;
using FasteningManager.Resources.Properties;
using FasteningManager.Services.Interfaces;
using Prism.Ioc;

using Res = FasteningManager.Resources.Properties.Resources;

namespace FasteningManager.Services
{
    public class TtngHistoryService : ServiceBase, ITtngHistoryService,
        IPagingDataService<TtngDispInfo>
    {
        /// <summary>
        /// Holds the query, page size and counters. Every count, page, export and delete goes
        /// through it.
        /// </summary>
        private readonly ITighteningRepository ttngRepository;
        private readonly bool isRawSql;
        /// <summary>
        /// The same collection instance is kept for the service's lifetime. Refresh clears and
        /// refills it rather than replacing it, so bindings to it stay attached.
        /// </summary>
        public ObservableCollection<TtngDispInfo> PageData { get; private set; }

        /// <summary>
        /// Forwards to the repository, so the page size lives in one place.
        /// </summary>
        public int LimitParPage
        {
            get
            {
                return ttngRepository.LimitParPage;
            }
            set
            {
                ttngRepository.LimitParPage = value;
            }
        }
        public int TotalCount
        {
            get
            {
                if (!isRawSql)
                {
                    return ttngRepository.GetTotalCount();
                }
                else
                {
                    return ttngRepository.GetTotalCountOnRawSql();
                }
            }
        }

        public int FilterCount { get; private set; }

        /// <summary>
        /// Rounds up. For example, a FilterCount of 25 with LimitParPage 10 gives 2 + 1 = 3 pages.
        /// LimitParPage must be nonzero or the division throws.
        /// </summary>
        public int TotalPage
        {
            get
            {
                int a = (FilterCount % LimitParPage > 0) ? 1 : 0;
                return (FilterCount / LimitParPage) + a;
            }
        }

        public Expression<Func<T_TighteningHistory, bool>> Filter { get; set; }

        public string RawSqlFilter { get; set; }

        /// <summary>
        /// Tool keys compared with RecvNo * 10 + ToolNo in Output. For example, receiver 3, tool 2
        /// is 32. Output reads this even when checked ids are given, so it must be set before any
        /// export.
        /// </summary>
        public IEnumerable<int> RecvTools { get; set; }

        public TtngHistoryService(ITighteningRepository ttngRepository, ILogger logger) : base(logger)
        {
            this.ttngRepository = ttngRepository;
            PageData = new ObservableCollection<TtngDispInfo>();
            // Defaults to a filter that accepts every row, and to an empty raw SQL filter.
            Filter = ttng => true;
            RawSqlFilter = string.Empty;
        }

        /// <summary>
        /// Creates the repository trigger first and then initializes its counter, in that order.
        /// </summary>
        public void Initialize()
        {
            ttngRepository.CreateTrigger();
            ttngRepository.InitCounter();
        }

        /// <summary>
        /// Stores RawSqlFilter in the repository and keeps the matching row count, which drives
        /// TotalPage.
        /// </summary>
        public void Change()
        {
            FilterCount = ttngRepository.SetByQueryOnRawSql(RawSqlFilter);
        }

        /// <summary>
        /// Only a page number is passed, so the rows come from the query the repository already
        /// holds. The page is materialized and converted before PageData is cleared, so a failing
        /// query leaves the old page in place.
        /// </summary>
        public void Refresh(int page)
        {
            var results = ttngRepository.GetPageByQuery(page).ToArray()
                .Select(x => Entity2Disp(x)).ToArray();

            PageData.Clear();
            PageData.AddRange(results);
        }

        /// <summary>
        /// With checkedIdList null, the export covers rows matching Filter for the tools in
        /// RecvTools. Otherwise it covers only the checked ids. The file name is split apart so
        /// each output gets its own date, sequence number and timestamp.
        /// </summary>
        public void Output(string file, List<PageGridCheckedInfo> checkedIdList, CsvFormat format = default(CsvFormat))
        {
            string fileDir = Path.GetDirectoryName(file);
            string fileName = Path.GetFileNameWithoutExtension(file);
            var target = RecvTools.ToList();
            var checkIds = checkedIdList?.Select(x => x.Id).ToList();
            Expression<Func<T_TighteningHistory, bool>> checkedFilter;
            if (checkedIdList != null)
            {
                checkedFilter = x => checkedIdList.Select(y => y.Id).Contains(x.Id);
            }
            else
            {
                checkedFilter = Filter;
            }
            // Gets the distinct dates to export. Each date is then handled independently, with up
            // to four in parallel.
            var dateList = ttngRepository.GetCsvDateCount(checkedFilter);
            dateList.AsParallel().WithDegreeOfParallelism(4).ForAll(x =>
            {
                var date = x.Date;
                // Formats the date and parses it back to get an inclusive 00:00:00 to 23:59:59
                // range for that day.
                DateTime minDate = DateTime.Parse(string.Format("{0:yyyy-MM-dd} 00:00:00", date));
                DateTime maxDate = DateTime.Parse(string.Format("{0:yyyy-MM-dd} 23:59:59", date));
                Expression<Func<T_TighteningHistory, bool>> dateFilter;
                if (checkedIdList == null)
                {
                    dateFilter = ttng => ttng.DateTime >= minDate && ttng.DateTime <= maxDate &&
                    target.Any(tool => tool == ttng.RecvNo * 10 + ttng.ToolNo);
                }
                else
                {
                    dateFilter = ttng => ttng.DateTime >= minDate && ttng.DateTime <= maxDate &&
                    checkIds.Contains(ttng.Id);
                }

                // The Select is deferred, so Count and each Skip/Take below enumerate the sequence
                // again and repeat Entity2Disp.
                var outputData = ttngRepository.GetCsvPageByQuery(dateFilter)
                    .Select(y =>
                    {
                        var data = Entity2Disp(y);
                        // In the CommaAndSemiColon format, semicolons inside the joined messages become
                        // commas.
                        data.NokMessage = format == CsvFormat.CommaAndSemiColon ? data.NokMessage.Replace(';', ',') : data.NokMessage;
                        data.ErrMessage = format == CsvFormat.CommaAndSemiColon ? data.ErrMessage.Replace(';', ',') : data.ErrMessage;
                        return data;
                    });

                // Splits each day into files of at most 1,000,000 rows, rounding up. For example,
                // 2,500,001 rows give 2 + 1 = 3 files.
                var csvLineCount = outputData.Count();
                var fileCount = (csvLineCount % 1000000 > 0) ? 1 : 0;
                var maxFile = ((csvLineCount / 1000000) + fileCount);

                for (int i = 0; i < maxFile; i++)
                {
                    // Names look like name_yyyyMMdd_001_yyyyMMddHHmmss.csv in the directory of the
                    // given path. The sequence number is 1-based and zero-padded to three digits.
                    var outFile = Path.Combine(fileDir, string.Format("{0}_{1:yyyyMMdd}_{2:D3}_{3:yyyyMMddHHmmss}.csv", fileName, date, i + 1, DateTime.Now));
                    var results = outputData.Skip(1000000 * i).Take(1000000);
                    // Sets the format immediately before each write, so the writer uses the
                    // requested one.
                    CsvConverter.FormatType = format;
                    CsvConverter.ToCsvData(results, outFile, mode: WriteMode.Create);
                }
            });
        }

        /// <summary>
        /// Exports a single record to exactly the given path. It applies the same semicolon
        /// replacement as the bulk export.
        /// </summary>
        public void Output(string file, int ttngId, CsvFormat format = default(CsvFormat))
        {
            var ttng = ttngRepository.GetOne(ttngId);
            TtngDispInfo data = Entity2Disp(ttng);
            data.NokMessage = format == CsvFormat.CommaAndSemiColon ? data.NokMessage.Replace(';', ',') : data.NokMessage;
            data.ErrMessage = format == CsvFormat.CommaAndSemiColon ? data.ErrMessage.Replace(';', ',') : data.ErrMessage;
            CsvConverter.FormatType = format;
            CsvConverter.ToCsvData(new TtngDispInfo[] { data }, file, mode: WriteMode.Create);

        }

        public void Delete(List<PageGridCheckedInfo> checkedIdList)
        {
            // A null list deletes by the current RawSqlFilter. Otherwise it builds a clause such
            // as "WHERE Id IN (4,7,9)". An empty list makes Aggregate throw.
            var filter = checkedIdList == null ? RawSqlFilter :
                "WHERE Id IN (" + checkedIdList.Select(x => x.Id.ToString()).Aggregate((a, b) => a + "," + b) + ")";
            ttngRepository.DeleteByQuery(filter);
        }

        public int Count()
        {
            return ttngRepository.TotalCount();
        }

        /// <summary>
        /// Returns the total row count, the time of the oldest row and the time of the row at
        /// position pos. Either time is null when the repository returns no row.
        /// </summary>
        public (int Count, DateTime? Oldest, DateTime? ByPos) GetMaintInfo(int pos)
        {
            var c = ttngRepository.TotalCount();
            var o = ttngRepository.GetOldest()?.DateTime;
            var p = ttngRepository.GetByPosDate(pos)?.DateTime;

            return (c, o, p);
        }

        /// <summary>
        /// EntityをDTOへ変換
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        private TtngDispInfo Entity2Disp(T_TighteningHistory src)
        {
            // RecvInformation drops the last four characters of RecvSerial, so a serial shorter
            // than four characters throws. BatteryMfgDate becomes null when its text does not
            // parse. Torque values go through ConvTrqUnitFromNm, and nulls stay null.
            var data = new TtngDispInfo()
            {
                Id = src.Id,
                DateTime = src.DateTime,
                Date = src.DateTime.ToString("yyyy/MM/dd"),
                Time = src.DateTime.ToString("HH:mm:ss"),
                RecvNo = $"{Res.TreeNodeRecvNo}{src.RecvNo}",
                ToolNo = $"{Res.TreeNodeToolNo}{src.ToolNo}",
                Count = src.Count,
                RecvName = src.RecvName,
                RecvModel = src.RecvModel,
                RecvInformation = src.RecvSerial.Substring(0, src.RecvSerial.Length - 4),
                ToolModel = src.ToolModel,
                ToolIdentifier = src.ToolIdentifier,
                ComIdentifier = src.ComIdentifier,
                ControlMode = ((ControlModeValue?)src.ControlMode)?.ToControlModeString(),
                BatchNum = src.BatchNum,
                BatchCount = src.BatchCount,
                TtngPgNo = src.TighteningPgNo,
                ErrMessage = GetErrMessages(src.ErrMessage, src.ToolModel),
                OkNok = ((OkNokValue?)src.OkNok)?.ToOkNokString(),
                NokMessage = GetNokMessages(src.NokMessage, src.ToolModel),
                FwdRev = ((FwdRevValue?)src.FwdRev)?.ToFwdRevString(),
                ShutoffTrq = src.ShutoffTrq?.ConvTrqUnitFromNm(),
                UpperTrq = src.UpperTrq?.ConvTrqUnitFromNm(),
                LowerTrq = src.LowerTrq?.ConvTrqUnitFromNm(),
                ResultTrq = src.ResultTrq?.ConvTrqUnitFromNm(),
                OffsetCt = src.OffsetCt,
                OffsetDt = src.OffsetDt,
                ConvUpperTrq = src.ConvUpperTrq?.ConvTrqUnitFromNm(),
                ConvLowerTrq = src.ConvLowerTrq?.ConvTrqUnitFromNm(),
                ConvResultTrq = src.ConvResultTrq?.ConvTrqUnitFromNm(),
                CollectConvTrq = src.CollectConvTrq?.ConvTrqUnitFromNm(),
                UpperNoLoadAng = src.UpperNoLoadAng,
                LowerNoLoadAng = src.LowerNoLoadAng,
                NoLoadAng = src.NoLoadAng,
                UpperSeatedAng = src.UpperSeatedAng,
                LowerSeatedAng = src.LowerSeatedAng,
                SeatedAng = src.SeatedAng,
                ImpactCount = src.ImpactCount,
                UpperRoundPulse = src.UpperRoundPulse,
                LowerRoundPulse = src.LowerRoundPulse,
                RoundPulse = src.RoundPulse,
                UpperTtngTime = src.UpperTtngTime,
                LowerTtngTime = src.LowerTtngTime,
                WorkTime = src.WorkTime,
                TtngTime = src.TtngTime,
                BatteryLevel = src.BatteryLevel,
                BatteryMfgDate = DateTime.TryParse(src.BatteryMfgDate, out var mfgDate) ? (DateTime?)mfgDate : default,
                TotalWorkTime = src.TotalWorkTime,
                TotalImpactTime = src.TotalImpactTime,
                TotalImpactScrewCount = src.TotalImpactScrewCount,
                TotalScrewCount = src.TotalScrewCount,
            };

            return data;
        }

        private string GetNokMessages(string src, string toolModel)
        {
            // Unparsable or empty text counts as flag 0, which yields "-". Tool types other than
            // those listed always yield "-".
            uint flag = uint.TryParse(src, out var temp) ? temp : 0;

            switch (toolModel.ToToolModelNames().GetModelType())
            {
                case ToolModelType.Imp:
                    // For a nonzero flag the converters always yield at least one pair, so
                    // Aggregate always has input here. Multiple messages are joined with ';'.
                    return flag <= 0 ? "-" :
                        ConvertFlagsToImpMessages(flag).Select(x => x.nok).Aggregate((a, b) => $"{a};{b}");

                case ToolModelType.PgLorratoPlus:
                case ToolModelType.PgLorrato:

                    return flag <= 0 ? "-" :
                        ConvertFlagsToPgMessages(flag).Select(x => x.nok).Aggregate((a, b) => $"{a};{b}");

                default:
                    return "-";
            }
        }

        private string GetErrMessages(string src, string toolModel)
        {
            // Mirrors GetNokMessages but takes the error half of each message pair.
            uint flag = uint.TryParse(src, out var temp) ? temp : 0;

            switch (toolModel.ToToolModelNames().GetModelType())
            {
                case ToolModelType.Imp:
                    return flag <= 0 ? "-" :
                        ConvertFlagsToImpMessages(flag).Select(x => x.err).Aggregate((a, b) => $"{a};{b}");

                case ToolModelType.PgLorratoPlus:
                case ToolModelType.PgLorrato:                
                    return flag <= 0 ? "-" :
                        ConvertFlagsToPgMessages(flag).Select(x => x.err).Aggregate((a, b) => $"{a};{b}");

                default:
                    return "-";
            }
        }

        /// <summary>
        /// Walks the error values from largest to smallest and handles each one whose bits are all
        /// set in flags. For each, the NOK message is the largest NOK value not above the running
        /// remainder, which then drops by that error's value. So the second match is looked up
        /// against flags minus the first. When nothing matches, a single ("-", "-") pair is
        /// yielded.
        /// </summary>
        private IEnumerable<(string nok, string err)> ConvertFlagsToImpMessages(uint flags)
        {
            var nokKeys = ((TtngImpNokMsg[])Enum.GetValues(typeof(TtngImpNokMsg)))
                .OrderByDescending(x => x).ToArray();

            var errKeys = ((TtngImpErrorMsg[])Enum.GetValues(typeof(TtngImpErrorMsg)))
                .OrderByDescending(x => x);

            uint nokValue = flags;
            var count = 0;

            foreach (var err in errKeys)
            {
                if ((flags & (uint)err) != (uint)err)
                {
                    continue;
                }
                string nokString;
                // First throws if no NOK value is at or below the remainder.
                nokString = nokKeys.First(x => (uint)x <= nokValue).ToMsgString();
                yield return (nokString, err.ToMsgString());
                nokValue -= (uint)err;
                count++;
            }

            if (nokValue != 0 && count == 0)
            {
                yield return ("-", "-");
            }
        }

        private IEnumerable<(string nok, string err)> ConvertFlagsToPgMessages(uint flags)
        {
            var dictNok = CreatePgErrorMsgDictionary();
            // Matches are yielded in display order rather than by value. The NOK text for each
            // error comes from a precomputed table, not from the actual flags.
            var errKeys = ((TtngPgErrorMsg[])Enum.GetValues(typeof(TtngPgErrorMsg))).OrderBy(x => x.GetPgErrorMsgDisplayOrder());
            var count = 0;

            foreach (var err in errKeys)
            {
                if ((flags & (uint)err) != (uint)err)
                {
                    continue;
                }
                yield return (dictNok[err], err.ToMsgString());
                count++;
            }

            // When nothing matches, a single ("-", "-") pair keeps the caller's Aggregate from
            // seeing an empty sequence.
            if (count == 0)
            {
                yield return ("-", "-");
            }
        }        
        /// <summary>
        /// Pairs each PG error value with a NOK message using the same descending remainder walk as
        /// the impact converter. The walk starts from 0xFFFF instead of the actual flags, so each
        /// error maps to one fixed NOK message whatever other bits are set.
        /// </summary>
        private Dictionary<TtngPgErrorMsg, string> CreatePgErrorMsgDictionary()
        {
            var dict = new Dictionary<TtngPgErrorMsg, string>();
            var nokKeys = ((TtngPgNokMsg[])Enum.GetValues(typeof(TtngPgNokMsg))).OrderByDescending(x => x);
            uint nokValue = 0xFFFF;

            foreach (var err in ((TtngPgErrorMsg[])Enum.GetValues(typeof(TtngPgErrorMsg))).OrderByDescending(x => x))
            {
                dict[err] = nokKeys.First(x => (uint)x <= nokValue).ToMsgString();
                nokValue -= (uint)err;
            }

            return dict;
        }
    }
}
