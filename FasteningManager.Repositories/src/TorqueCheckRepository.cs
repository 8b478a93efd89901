/*
 * Reads torque check history rows as counts, pages and page counts, either through LINQ filter
 * expressions or through raw SQL text placed after the table name. LimitParPage is the page size
 * shared by every paging and page-count method, and page numbers start at 1. Each method opens its
 * own database context from the inherited connection string. SetByQueryOnRawSql and the
 * one-argument GetPageByQuery hand off to the base class's work paging, with DateTime ascending as
 * the order.
 */
using FasteningManager.DataContract.Entities;
using FasteningManager.DataContract.Repositories;
using FasteningManager.Impl.Db;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO.Compression;

namespace FasteningManager.Repositories
{
	public class TorqueCheckRepository : DatabaseRepositoryBase<T_TorqueCheckHistory>,ITorqueCheckRepository
	{
        /// <summary>
        /// Page size, 1 by default; a value of zero makes the page-count methods throw
        /// DivideByZeroException.
        /// </summary>
        public int LimitParPage { get; set; }
		public TorqueCheckRepository() : base() {
			LimitParPage = 1;
		}
        public int GetTotalCount() {
			DataBaseContext db = new DataBaseContext(ConnectionString);
			int count = db.T_TorqueCheckHistories.Count();
			return count;
        }

		public int GetFilterCount(Expression<Func<T_TorqueCheckHistory, bool>> filter)
		{
			DataBaseContext db = new DataBaseContext(ConnectionString);
			int count = db.T_TorqueCheckHistories.Where(filter).Count();
			return count;
		}

		public int GetPageCount(Expression<Func<T_TorqueCheckHistory, bool>> filter) {
			DataBaseContext db = new DataBaseContext(ConnectionString);
			int count = db.T_TorqueCheckHistories.Where(filter).Count();
			// Pages are counted from count + 1: with 10 rows and a page size of 3, 11 % 3 = 2
			// gives a remainder of 1, and 11 / 3 + 1 = 4 pages; with 0 rows the result stays 1.
			int remiander = (count + 1) % LimitParPage > 0 ? 1 : 0;
			int countPage = 1;
			if (count + 1 > LimitParPage)
			{
				countPage = ((count + 1) / LimitParPage) + remiander;
			}
			return countPage;
		}

		public int GetTotalCountOnRawSql(){
			int count = 0;
			DataBaseContext db = new DataBaseContext(ConnectionString);
			using (var connection = db.Database.GetDbConnection()) {
				connection.Open();
				using (var command = connection.CreateCommand()) {
					// The table name comes from the entity type's name, so the table must be named
					// exactly like the class.
					command.CommandText = "SELECT count(Id) FROM " + typeof(T_TorqueCheckHistory).Name;
					count = Convert.ToInt32(command.ExecuteScalar());
				}
			}
			return count;
		}

		public int GetFilterCountOnRawSql(string filter)
		{
			int count = 0;
			DataBaseContext db = new DataBaseContext(ConnectionString);
			using (var connection = db.Database.GetDbConnection())
			{
				connection.Open();
				using (var command = connection.CreateCommand())
				{
					// The filter text is placed as given after the table name, so it must be a
					// complete SQL clause such as a WHERE clause, or empty for all rows.
					command.CommandText = "SELECT count(Id) FROM " + typeof(T_TorqueCheckHistory).Name +" "+ filter+" ";
					count = Convert.ToInt32(command.ExecuteScalar());
				}
			}
			return count;
		}

		public int GetPageCountOnRawSql(string filter)
		{
			int count = 0;
			int remiander;
			DataBaseContext db = new DataBaseContext(ConnectionString);
			using (var connection = db.Database.GetDbConnection())
			{
				connection.Open();
				using (var command = connection.CreateCommand())
				{
					command.CommandText = "SELECT count(Id) FROM " + typeof(T_TorqueCheckHistory).Name + " " + filter + " ";
					count = Convert.ToInt32(command.ExecuteScalar());	
				}
			}
			// Plain ceiling division: 10 rows with a page size of 3 give 10 / 3 = 3 plus a
			// remainder of 1, so 4 pages; 0 rows give 0 pages.
			remiander = count % LimitParPage > 0 ? 1 : 0;
			int countPage = count / LimitParPage + remiander;
			return countPage;
		}

        public IEnumerable<T_TorqueCheckHistory> GetPage(int page)
        {
			DataBaseContext db = new DataBaseContext(ConnectionString);
			// Page 2 with a page size of 3 skips 3 rows and takes the next 3 in DateTime order;
			// the query runs only when the result is enumerated.
			var checkHistories = (from x in db.T_TorqueCheckHistories
								  orderby x.DateTime
								  select x).Skip(LimitParPage * (page - 1)).Take(LimitParPage).AsEnumerable();
			return checkHistories;
		}

		public IEnumerable<T_TorqueCheckHistory> GetPageByQuery(int page, Expression<Func<T_TorqueCheckHistory, bool>> query)
		{
			DataBaseContext db = new DataBaseContext(ConnectionString);
			var checkHistories = (from x in db.T_TorqueCheckHistories.Where(query)
								  orderby x.DateTime
								  select x).Skip(LimitParPage * (page-1)).Take(LimitParPage).AsEnumerable();
			return checkHistories;
		}

		public int SetByQueryOnRawSql(string query) => SetWorkPaging(query, "DateTime ASC");

		public IEnumerable<T_TorqueCheckHistory> GetPageByQuery(int page) => GetWorkPage(page, LimitParPage);

        public IEnumerable<T_TorqueCheckHistory> GetPageByQueryOnRawSql(int page, string query)
		{
			DataBaseContext db = new DataBaseContext(ConnectionString);
			// The query text sits between the table name and ORDER BY, so it may hold only a WHERE
			// clause; page 3 with a page size of 5 gives LIMIT 5 OFFSET 10, and ToArray runs the
			// query at once.
			var checkHistories = db.T_TorqueCheckHistories.FromSqlRaw("SELECT * FROM " + typeof(T_TorqueCheckHistory).Name + " " + query + " ORDER BY DateTime ASC " +
				string.Format("LIMIT {0} ", LimitParPage)+
				string.Format("OFFSET {0}",LimitParPage *(page-1))
				).ToArray();
			return checkHistories;

		}
	}
}
