/*
 * Reads wave data by tightening id; Compress and Decompress convert between a WaveData list and a
 * byte array, matching the byte[] Data column of T_WaveData.
 */
using FasteningManager.DataContract.Entities;
using System.Collections.Generic;

namespace FasteningManager.DataContract.Repositories
{
    public interface IWaveDataRepository : IRepository<T_WaveData>
    {
        bool CheckByTtngId(int TtngId);
        IEnumerable<WaveData> GetByTtngId(int ttngId);
        void CreateTrigger();
        void InitCounter();
        int GetCount();
        byte[] Compress(List<WaveData> waves);
        List<WaveData> Decompress(byte[] waves);
    }
}
