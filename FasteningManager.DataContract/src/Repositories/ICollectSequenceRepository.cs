/*
 * Adds lookup of the single collect sequence row for a receiver and tool pair.
 */
using FasteningManager.DataContract.Entities;

namespace FasteningManager.DataContract.Repositories
{
    public interface ICollectSequenceRepository : IRepository<T_CollectSequence>
    {
        T_CollectSequence GetOne(int recvNo, int toolNo);
    }
}
