/*
 * Manages collection sequence numbers; Clear acts on one receiver number.
 */
namespace FasteningManager.Services.Interfaces
{
    /// <summary>
    /// 収集シーケンス番号管理サービス
    /// </summary>
    public interface ICollectSequenceManagerService
    {
        void Initialize();
        void Clear(int recvNo);
    }
}
