/*
 * Adds maintenance history access to settings storage: read the latest history row or append one.
 */
namespace FasteningManager.DataContract.Repositories
{
    using FasteningManager.DataContract.Entities;

    public interface IMaintenanceRepository : IRepository<T_MaintenanceSetting>
    {
        T_MaintenanceHistory GetLatestHistory();
        void AddHistory(T_MaintenanceHistory history);
    }
}
