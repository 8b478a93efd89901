using FasteningManager.DataContract.Entities;

namespace FasteningManager.DataContract.Repositories
{
    /// <summary>
    /// Tool log rows.
    /// </summary>
    public interface ILogToolRepository : IRepository<T_LogTool>
    {
    }
}
