/*
 * Holds WaveDataList as an observable list. RefreshWaveData and IsExistWaveData act on a
 * TtngDispInfo row, and Output writes to a file in a CsvFormat.
 */
using System.Collections.ObjectModel;
using FasteningManager.DataModels.DTOs;
using FasteningManager.DataModels.DTOs.Defines;

namespace FasteningManager.Services.Interfaces
{
    /// <summary>
    /// 波形データサービス
    /// </summary>
    public interface IWaveDataService
    {
        ObservableCollection<WaveDispInfo> WaveDataList { get; }

        void Initialize();
        bool IsExistWaveData(TtngDispInfo row);
        void Output(string file, CsvFormat format);
        void RefreshWaveData(TtngDispInfo row);
    }
}
