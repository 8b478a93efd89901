/*
 * Handles maintenance settings through the base class and also keeps a maintenance history table.
 * It reads the newest history entry and appends new ones, each in its own short-lived context.
 */
using System.Linq;
using FasteningManager.DataContract.Entities;
using FasteningManager.DataContract.Repositories;
using FasteningManager.Impl.Db;
using Microsoft.EntityFrameworkCore;

namespace FasteningManager.Repositories
{
    public class MaintenanceRepository : DatabaseRepositoryBase<T_MaintenanceSetting>, IMaintenanceRepository
    {
        public T_MaintenanceHistory GetLatestHistory()
        {
            using (var db = new DataBaseContext(this.ConnectionString))
            {
                // The newest entry is the one with the highest Id. AsNoTracking returns a detached
                // row, and the result is null when the table is empty.
                return db.T_MaintenanceHistorys.AsNoTracking().OrderByDescending(x => x.Id).FirstOrDefault();
            }
        }

        public void AddHistory(T_MaintenanceHistory history)
        {
            using (var db = new DataBaseContext(this.ConnectionString))
            {
                db.T_MaintenanceHistorys.Add(history);
                db.SaveChanges();
            }
        }
    }
}
