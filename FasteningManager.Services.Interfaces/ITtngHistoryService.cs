/*
 * Keeps LINQ and raw SQL filters and a receiver-tool list. Output writes either checked rows or
 * one history by Id, and GetMaintInfo returns a count, the oldest date and the date at a position,
 * with both dates nullable.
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
    /// 締付履歴サービス
    /// </summary>
    public interface ITtngHistoryService
    {
        Expression<Func<T_TighteningHistory, bool>> Filter { get; set; }
        string RawSqlFilter { get; set; }
        IEnumerable<int> RecvTools { get; set; }

        void Initialize();
        void Output(string file, List<PageGridCheckedInfo> checkedIdList, CsvFormat format);
        void Output(string file, int ttngId, CsvFormat format);
        void Delete(List<PageGridCheckedInfo> checkedIdList);
        int Count();
        (int Count, DateTime? Oldest, DateTime? ByPos) GetMaintInfo(int pos);
    }
}
