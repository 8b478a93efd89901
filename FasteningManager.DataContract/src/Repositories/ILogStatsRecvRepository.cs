using FasteningManager.DataContract.Entities;

namespace FasteningManager.DataContract.Repositories
{
    /// <summary>
    /// Receiver statistics log rows.
    /// </summary>
    public interface ILogStatsRecvRepository : IRepository<T_LogStatsRecv>
    {
    }
}
