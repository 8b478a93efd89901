/*
 * Adds no members; all behaviour for T_LogTool rows comes from DatabaseRepositoryBase.
 */
using FasteningManager.DataContract.Entities;
using FasteningManager.DataContract.Repositories;

namespace FasteningManager.Repositories
{
    public class LogToolRepository : DatabaseRepositoryBase<T_LogTool>, ILogToolRepository
    {
    }
}
