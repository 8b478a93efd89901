/*
 * Extends paged and generic tightening history access with per-receiver aggregates, tool
 * timelines, CSV export helpers and a separate counting path.
 */
using FasteningManager.DataContract.Entities;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace FasteningManager.DataContract.Repositories
{
    public interface ITighteningRepository : IPagingRepository<T_TighteningHistory>, IRepository<T_TighteningHistory>
    {
        string GetLatestComIdentifier(int recvNo, int toolNo);
        /// <summary>
        /// Each tuple holds two ints and a double, computed for receiver recv against the DateTime
        /// latest.
        /// </summary>
        IEnumerable<(int, int, double)> AggregateNok(int recv, DateTime latest);
        IEnumerable<(int, int, double)> AggregateRev(int recv, DateTime latest);
        IEnumerable<T_TighteningHistory> GetTimelineData(int recvNo, int toolNo, DateTime latest);
        /// <summary>
        /// Same inputs as GetTimelineData; the name marks it as the form without reversing.
        /// </summary>
        IEnumerable<T_TighteningHistory> GetTimelineDataNotReverse(int recvNo, int toolNo, DateTime latest);
        IEnumerable<int> GetReceiversTools();
        /// <summary>
        /// Raw SQL counterpart of GetReceiversTools, both returning plain ints.
        /// </summary>
        IEnumerable<int> GetReceiversToolsOnRawSql();

        IEnumerable<DateTime> GetCsvDateCount(Expression<Func<T_TighteningHistory, bool>> filter);
        IEnumerable<T_TighteningHistory> GetCsvPageByQuery(Expression<Func<T_TighteningHistory, bool>> query);
        /// <summary>
        /// CreateTrigger, InitCounter and TotalCount form a counting path apart from the inherited
        /// Count and GetTotalCount.
        /// </summary>
        void CreateTrigger();
        void InitCounter();
        int TotalCount();
        /// <summary>
        /// GetOldest and GetByPosDate each return a single row, one by age and one by an integer
        /// position.
        /// </summary>
        T_TighteningHistory GetOldest();
        T_TighteningHistory GetByPosDate(int pos);
    }
}
