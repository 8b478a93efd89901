/*
 * Handles error history from two sources, receiver errors and tool errors, each with its own LINQ
 * filter and raw SQL filter text. Output writes the rows listed by PageGridCheckedInfo to a file
 * in a CsvFormat, and Delete takes the same kind of list.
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
    /// エラー履歴サービス
    /// </summary>
    public interface IErrorHistoryService
    {
        Expression<Func<T_LogRecvErr, bool>> FilterRecv { get; set; }
        Expression<Func<T_LogToolErr, bool>> FilterTool { get; set; }
        string RawSqlFilterRecv { get; set; }
        string RawSqlFilterTool { get; set; }
        IEnumerable<int> RecvTools { get; set; }

        void Output(string file, List<PageGridCheckedInfo> checkedIdList, CsvFormat format);
        void Delete(List<PageGridCheckedInfo> checkedIdList);
    }
}
