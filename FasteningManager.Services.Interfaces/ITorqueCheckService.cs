/*
 * Keeps a LINQ filter and its raw SQL text, the selected receiver and tool numbers, and an
 * InputChanged callback. Delete takes the checked-row list.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using FasteningManager.DataContract.Entities;
using FasteningManager.DataModels.DTOs;

namespace FasteningManager.Services.Interfaces
{
    /// <summary>
    /// トルクチェック履歴サービス
    /// </summary>
    public interface ITorqueCheckService
    {
        Expression<Func<T_TorqueCheckHistory, bool>> Filter { get; set; }
        string RawSqlFilter { get; set; }
        int RecvNo { get; set; }
        int ToolNo { get; set; }
        Action InputChanged { get; set; }

        void Delete(List<PageGridCheckedInfo> checkedIdList);
    }
}
