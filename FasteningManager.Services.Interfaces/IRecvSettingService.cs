/*
 * Keeps two observable receiver lists: receivers allocated locally by number and receivers found
 * by a live search, whose progress comes as integers. RegisterLocalReceiver and
 * DeleteLocalReceiver return a success flag, while DeleteLocalReceiverForce is a synchronous
 * variant without one.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using FasteningManager.DataModels.DTOs;

namespace FasteningManager.Services.Interfaces
{
    /// <summary>
    /// 受信器設定サービス
    /// </summary>
    public interface IRecvSettingService
    {
        ObservableCollection<ReceiverAllocation> LocalReceiverList { get; }
        ObservableCollection<ReceiverDetail> LiveReceiverList { get; }

        void Initialize();
        void RefreshLocalReceivers();
        Task<bool> RegisterLocalReceiver(int recvNo, ReceiverDetail recv, string passwd);
        Task<bool> DeleteLocalReceiver(int recvNo);
        void DeleteLocalReceiverForce(int recvNo);
        void ClearLiveReceivers();
        Task SearchLiveReceiversAsync(Action<int> onProgressChanged);
    }
}
