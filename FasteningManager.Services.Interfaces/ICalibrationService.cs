/*
 * Holds the current calibration history filter both as a LINQ expression and as raw SQL text.
 * Output writes the rows named in a PageGridCheckedInfo list to a file in the given CsvFormat.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using FasteningManager.DataContract.Entities;
using FasteningManager.DataModels.DTOs;
using FasteningManager.DataModels.DTOs.Defines;

namespace FasteningManager.Services.Interfaces
{
    /// <summary>
    /// 校正履歴サービス
    /// </summary>
    public interface ICalibrationService
    {
        Expression<Func<T_CalibrationHistory, bool>> Filter { get; set; }
        string RawSqlFilter { get; set; }

        void Initialize();
        void UpdateLatest();
        void Output(string file, List<PageGridCheckedInfo> checkedIdList, CsvFormat format);
    }
}
