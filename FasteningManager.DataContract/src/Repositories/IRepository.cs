/*
 * Generic data access for entities derived from T_EntityBase: reads, min or max by a key selector,
 * add, update, and deletes by item, predicate, raw SQL or with a related property loaded.
 */
using FasteningManager.DataContract.Entities;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace FasteningManager.DataContract.Repositories
{
    public interface IRepository<T> where T : T_EntityBase
    {
        string ConnectionString { get; set; }
        IEnumerable<T> GetAll();
        IEnumerable<T> GetByQuery(Expression<Func<T, bool>> query);

        T GetOne(int id);
        T GetOneWithRelation<TProperty>(int id, Expression<Func<T, TProperty>> property);

        /// <summary>
        /// Returns one entity holding the largest selected value among rows passing the filter;
        /// GetMinElement below mirrors it.
        /// </summary>
        T GetMaxElement<TProperty>(Expression<Func<T, TProperty>> property, Expression<Func<T, bool>> filter);

        T GetMinElement<TProperty>(Expression<Func<T, TProperty>> property, Expression<Func<T, bool>> filter);

        void Add(T item);
        void AddRange(IEnumerable<T> items);

        void Update(T item);

        void Delete(T item);
        void DeleteRange(IEnumerable<T> items);
        void DeleteByQuery(Expression<Func<T, bool>> query);
        void DeleteByQuery(string query);
        /// <summary>
        /// Takes a property selector so the related data named by it is handled along with rows
        /// matching the query.
        /// </summary>
        void DeleteByQueryWithRelation<TProperty>(Expression<Func<T, TProperty>> property, Expression<Func<T, bool>> query);


        int Count();

        /// <summary>
        /// Works on a DbContext passed in by the caller rather than on ConnectionString, and
        /// returns an int.
        /// </summary>
        int Vacuum(DbContext ctx);

        void ChangeJournalMode();
    }
}
