/*
 * Runs data collection either on a timer or from a window, reporting progress through a callback
 * and returning a DataCollectResult. WindowAsync and GetMaximum both take a list of
 * DataCollectKind.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FasteningManager.Services.Interfaces
{
    /// <summary>
    /// データ収集サービス
    /// </summary>
    public interface IDataCollectService
    {
        bool IsRunning { get; }
        bool IsAbort { get; }

        Task<DataCollectResult> TimerAsync();
        Task<DataCollectResult> WindowAsync(Action<int> onProgressChanged, List<DataCollectKind> dataKinds);
        int GetMaximum(List<DataCollectKind> dataKinds);
        void CancelAsync();
        void Abort();
    }
}
