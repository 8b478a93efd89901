/*
 * Looks up the collection-order record for one RecvNo and ToolNo pair, opening a context per call
 * and disposing it after the query has run.
 */
using System.Linq;
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;

using FasteningManager.DataContract.Entities;
using FasteningManager.DataContract.Repositories;
using FasteningManager.Impl.Db;

namespace FasteningManager.Repositories
{
    /// <summary>
    /// データ収集順のリポジトリです
    /// </summary>
    public class CollectSequenceRepository : DatabaseRepositoryBase<T_CollectSequence>, ICollectSequenceRepository
    {
        /// <summary>
        /// 対象のデータ項目を取得します。
        /// </summary>
        public T_CollectSequence GetOne(int recvNo, int toolNo)
        {
            using (var db = new DataBaseContext(ConnectionString))
            {
                // First throws when no row matches, and when several match it returns whichever
                // row the database yields first, since no ordering is given.
                return db.T_CollectSequences.Where(x => x.RecvNo == recvNo).Where(x => x.ToolNo == toolNo).First();
            }
        }
    }
}
