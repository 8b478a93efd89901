/*
 * Collects tightening history for a receiver and tool into a caller-supplied context. It is
 * governed by a cancel flag, a maximum count and wave-saving settings, and DeleteWave runs
 * synchronously on the same context type.
 */
using System.Threading.Tasks;
using FasteningManager.DataModels.DTOs.Defines;
using FasteningManager.Impl.Db;

namespace FasteningManager.Services.Interfaces
{
    /// <summary>
    /// 締付履歴採取サービス
    /// </summary>
    public interface ITtngCollectService
    {
        bool IsCancel { get; set; }
        int MaxCount { get; set; }
        WaveSaveType WaveRegister { get; set; }
        int WaveRegisterLimit { get; set; }

        Task<DataCollectResult> Collect(DataBaseContext ctx, int recvNo, int toolNo);
        DataCollectResult DeleteWave(DataBaseContext ctx);
    }
}
