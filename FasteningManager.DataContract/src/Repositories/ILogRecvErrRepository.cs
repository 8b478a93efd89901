using FasteningManager.DataContract.Entities;

namespace FasteningManager.DataContract.Repositories
{
    /// <summary>
    /// Receiver error log rows.
    /// </summary>
    public interface ILogRecvErrRepository : IRepository<T_LogRecvErr>
    {
    }
}
