using FasteningManager.DataContract.Entities;

namespace FasteningManager.DataContract.Repositories
{
    /// <summary>
    /// Tool statistics log rows.
    /// </summary>
    public interface ILogStatsToolRepository : IRepository<T_LogStatsTool>
    {
    }
}
