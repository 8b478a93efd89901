using System;
using System.Threading.Tasks;

namespace FasteningManager.DataContract.Repositories
{
    /// <summary>
    /// Looks for receivers on the network and reports each one through ReceiverFound while the
    /// search runs.
    /// </summary>
    public interface ILiveReceiverRepository
    {
        /// <summary>
        /// 探索のタイムアウト時間
        /// nullで制限無し
        /// </summary>
        TimeSpan? Timeout { get; set; }

        /// <summary>
        /// あろまレシーバー発見イベント
        /// </summary>
        event EventHandler<LiveReceiverInfo> ReceiverFound;

        /// <summary>
        /// レシーバー探索
        /// </summary>
        Task StartSearchAsync(IProgress<int> progress);
    }
}
