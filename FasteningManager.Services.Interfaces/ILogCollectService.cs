/*
 * Collects one LogCollectType for a receiver and tool into a caller-supplied DataBaseContext and
 * returns a DataCollectResult. IsCancel, MaxCount and SaveCount are settable state on the shared
 * singleton.
 */
using System.Threading.Tasks;
using FasteningManager.Impl.Db;

namespace FasteningManager.Services.Interfaces
{
    /// <summary>
    /// ログ採取サービス
    /// </summary>
    public interface ILogCollectService
    {
        bool IsCancel { get; set; }
        int MaxCount { get; set; }
        int SaveCount { get; set; }

        void SetMode(LogCollectType logType, int recvNo, int toolNo);
        Task<DataCollectResult> Collect(DataBaseContext ctx, LogCollectType logType, int recvNo, int toolNo);
    }
}
