/*
 * Declares paging and counting for T, mostly in both an expression-filter form and a raw SQL
 * string form, so callers choose LINQ predicates or SQL text.
 */
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace FasteningManager.DataContract.Repositories
{
    public interface IPagingRepository<T>
    {
        int LimitParPage { get; set; }
        int GetTotalCount();
        int GetFilterCount(Expression<Func<T, bool>> filter);
        int GetPageCount(Expression<Func<T, bool>> filter);
        int GetTotalCountOnRawSql();

        int GetFilterCountOnRawSql(string filter);
        int GetPageCountOnRawSql(string filter);
        IEnumerable<T> GetPage(int page);
        int SetByQueryOnRawSql(string query);

        IEnumerable<T> GetPageByQuery(int page, Expression<Func<T, bool>> query);
        /// <summary>
        /// This overload takes an OffsetId alone, with no page number or filter.
        /// </summary>
        IEnumerable<T> GetPageByQuery(int OffsetId);
        IEnumerable<T> GetPageByQueryOnRawSql(int page, string query);
    }
}
