using FasteningManager.DataContract.Entities;

namespace FasteningManager.DataContract.Repositories
{
    /// <summary>
    /// Receiver log rows.
    /// </summary>
    public interface ILogRecvRepository : IRepository<T_LogRecv>
    {
    }
}
