/*
 * Loads the impact records of one tightening row from the repository and turns them into display
 * rows, each with a rotation speed computed against the row before it. The rows are kept in an
 * observable list, and that list is written to CSV. Initialize prepares the repository's trigger
 * and counter. RefreshWaveData replaces the list's contents, and Output exports whatever the last
 * refresh left there.
 */
using FasteningManager.Core;
using FasteningManager.Core.Logger;
using FasteningManager.Core.Mvvm;
using FasteningManager.DataContract.Repositories;
using FasteningManager.DataModels.DTOs;
using FasteningManager.Services.Interfaces;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using FasteningManager.Core.Converters;
using FasteningManager.DataModels.DTOs.Defines;
using System;

namespace FasteningManager.Services
{
    public class WaveDataService : ServiceBase, IWaveDataService
    {
        private readonly IWaveDataRepository waveDataRepository;
        /// <summary>
        /// Created once in the constructor and only cleared and refilled afterwards, so anything
        /// bound to this instance keeps seeing current data.
        /// </summary>
        public ObservableCollection<WaveDispInfo> WaveDataList { get; }
        public WaveDataService(IWaveDataRepository waveDataRepository, ILogger logger) : base(logger)
        {
            this.waveDataRepository = waveDataRepository;
            WaveDataList = new ObservableCollection<WaveDispInfo>();
        }

        /// <summary>
        /// カウンタトリガーの作成と初期値の設定を行う
        /// </summary>
        public void Initialize()
        {
            waveDataRepository.CreateTrigger();
            waveDataRepository.InitCounter();
        }

        /// <summary>
        /// 波形データの存在チェック
        /// </summary>
        /// <param name="row"></param>
        public bool IsExistWaveData(TtngDispInfo row) => waveDataRepository.CheckByTtngId(row.Id);

        /// <summary>
        /// 波形リストをCSVへ出力する
        /// </summary>
        /// <param name="file"></param>
        public void Output(string file, CsvFormat format = CsvFormat.PerioudAndComma)
        {
            // The format is set on the converter before writing, so it must come first. The rows,
            // with their header, are added under the tightening row already in the file, in
            // ImpCount order.
            CsvConverter.FormatType = format;
            CsvConverter.ToCsvData(WaveDataList.OrderBy(x => x.ImpCount), file, "-", WriteMode.AppendCreate);
        }

        /// <summary>
        /// Each record's WorkTime is divided by 10; for example, 25 becomes 2.5. Its angle is split
        /// at the row's NoLoadAng: with NoLoadAng 360, an angle of 400 gives NoLoadAngle 360 and
        /// SeatedAngle 40, while an angle of 300 gives 300 and 0.
        /// </summary>
        public void RefreshWaveData(TtngDispInfo row)
        {
            var data = waveDataRepository
                .GetByTtngId(row.Id)
                .Select(x =>
                {
                    WaveDispInfo y;
                    return y = new WaveDispInfo()
                    {
                        RecvNo = row.RecvNo,
                        RecvName = row.RecvName,
                        RecvModel = row.RecvModel,
                        RecvInformation = row.RecvInformation,
                        Count = row.Count,
                        Date = row.Date,
                        Time = row.Time,
                        ToolNo = row.ToolNo,
                        ToolModel = row.ToolModel,
                        ToolIdentifier = row.ToolIdentifier,
                        ComIdentifier = row.ComIdentifier,
                        ImpCount = x.TotalImpact,
                        TtngTime = (double)x.WorkTime / 10,
                        ResultTrq = x.TtngTrq.ConvTrqUnitFromNm(),
                        NoLoadAngle = (double)((x.TtngAngle <= row.NoLoadAng) ? x.TtngAngle : row.NoLoadAng),
                        SeatedAngle = (double)((x.TtngAngle <= row.NoLoadAng) ? 0 : x.TtngAngle - row.NoLoadAng),
                    };
                })
                .OrderBy(x => x.ImpCount)
                .ToList();

            // Rev表示のために擬似的に要素([0])を追加のちに落とす
            data.Insert(0, new WaveDispInfo()
            {
                RecvNo = row.RecvNo,
                RecvName = row.RecvName,
                RecvModel = row.RecvModel,
                RecvInformation = row.RecvInformation,
                Count = row.Count,
                Date = row.Date,
                Time = row.Time,
                ToolNo = row.ToolNo,
                ToolModel = row.ToolModel,
                ToolIdentifier = row.ToolIdentifier,
                ComIdentifier = row.ComIdentifier,
                ImpCount = 0,
                TtngTime = 0,
                ResultTrq = 0,
                NoLoadAngle = 0,
                SeatedAngle = 0,
                Rpm = 0,
            });

            // Rev表示のために[0]から一つずつずらして現在の情報と比較して回転数の表示を行うためリストの作成
            var source = data.Zip(data.Skip(1), (p, n) =>
            new WaveDispInfo()
            {
                RecvNo = n.RecvNo,
                RecvName = n.RecvName,
                RecvModel = n.RecvModel,
                RecvInformation = n.RecvInformation,
                Count = row.Count,
                Date = row.Date,
                Time = row.Time,
                ToolNo = n.ToolNo,
                ToolModel = n.ToolModel,
                ToolIdentifier = n.ToolIdentifier,
                ComIdentifier = n.ComIdentifier,
                ImpCount = n.ImpCount,
                TtngTime = n.TtngTime,
                ResultTrq = n.ResultTrq,
                NoLoadAngle = n.NoLoadAngle,
                SeatedAngle = n.SeatedAngle,
                Rpm = CalcRoundCount(p, n),
            });

            // The property has no setter, so the existing collection is emptied and refilled in
            // place.
            WaveDataList.Clear();
            WaveDataList.AddRange(source);
        }

        // 回転数算出
        private double CalcRoundCount(WaveDispInfo previous, WaveDispInfo current)
        {
            // Adding the two parts gives back the record's full TtngAngle, because the split in
            // RefreshWaveData always sums to it.
            var current_angle = current.NoLoadAngle + current.SeatedAngle;
            var previous_angle = previous.NoLoadAngle + previous.SeatedAngle;
            // Degrees become revolutions by dividing by 360.
            var theta = (current_angle - previous_angle) / 360;
            var time = (current.TtngTime - previous.TtngTime) / 60;

            // Revolutions are divided by the time difference scaled by 1/60, then multiplied by
            // 1000. For example, going from 0 to 720 degrees while TtngTime goes from 0 to 2.0
            // gives 2 / (2/60) * 1000 = 60000. If two rows share a TtngTime, the double division
            // returns Infinity or NaN instead of throwing.
            return theta / time * 1000;
        }
    }
}
