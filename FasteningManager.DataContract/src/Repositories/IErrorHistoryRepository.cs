/*
 * Serves ToolErrorInfo results drawn from two tables, T_LogRecvErr and T_LogToolErr, so most
 * members take one filter per table. These two-filter overloads sit beside the single-filter
 * members inherited from IPagingRepository<ToolErrorInfo>.
 */
using FasteningManager.DataContract.Entities;
using FasteningManager.DataModels.DTOs;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace FasteningManager.DataContract.Repositories
{
    public interface IErrorHistoryRepository : IPagingRepository<ToolErrorInfo>
    {
        string ConnectionString { get; set; }

        int GetFilterCount(Expression<Func<T_LogRecvErr, bool>> filterRecv, Expression<Func<T_LogToolErr, bool>> filterTool);

        int GetPageCount(Expression<Func<T_LogRecvErr, bool>> filterRecv, Expression<Func<T_LogToolErr, bool>> filterTool);

        /// <summary>
        /// Takes separate raw SQL strings for the receiver and tool tables, unlike the inherited
        /// single-string form.
        /// </summary>
        int SetByQueryOnRawSql(string recvquery, string toolquery);

        IEnumerable<ToolErrorInfo> GetPageByQuery(int page, Expression<Func<T_LogRecvErr, bool>> recvquery, Expression<Func<T_LogToolErr, bool>> toolquery);

        IEnumerable<ToolErrorInfo> GetByQuery(Expression<Func<T_LogRecvErr, bool>> recvquery, Expression<Func<T_LogToolErr, bool>> toolquery);

        void DeleteByQuery(Expression<Func<T_LogRecvErr, bool>> recvquery, Expression<Func<T_LogToolErr, bool>> toolquery);

        /// <summary>
        /// Deletes by raw SQL, one string per table; the overload above does the same with
        /// predicates.
        /// </summary>
        void DeleteByQuery(string recvquery, string toolquery);

        /// <summary>
        /// Returns a sequence of DateTime values, not a number, for rows matching both filters.
        /// </summary>
        IEnumerable<DateTime> GetCsvDateCount(Expression<Func<T_LogRecvErr, bool>> filterRecv, Expression<Func<T_LogToolErr, bool>> filterTool);

        IEnumerable<ToolErrorInfo> GetCsvPageByQuery(Expression<Func<T_LogRecvErr, bool>> recvquery, Expression<Func<T_LogToolErr, bool>> toolquery);

    }
}
