using FasteningManager.DataContract.Entities;

namespace FasteningManager.DataContract.Repositories
{
    /// <summary>
    /// Tool error log rows.
    /// </summary>
    public interface ILogToolErrRepository : IRepository<T_LogToolErr>
    {
    }
}
