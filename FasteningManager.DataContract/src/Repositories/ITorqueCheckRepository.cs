using FasteningManager.DataContract.Entities;

namespace FasteningManager.DataContract.Repositories
{
    /// <summary>
    /// Torque check storage with paging added on top of the basic repository operations.
    /// </summary>
    public interface ITorqueCheckRepository : IPagingRepository<T_TorqueCheckHistory>, IRepository<T_TorqueCheckHistory>
    {
    }
}
