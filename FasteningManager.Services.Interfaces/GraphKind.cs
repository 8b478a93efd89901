/*
 * Graph kind chosen through IGraphDataService.SetGraphKind; bar, line and wave-data kinds share
 * one service.
 */
namespace FasteningManager.Services.Interfaces
{
    /// <summary>
    /// グラフ種別
    /// </summary>
    public enum GraphKind
    {
        NokBar,
        RevBar,
        TrqLine,
        WorkLine,
        RndLine,
        OkLine,
        BatJobBar,
        GrpSeqBar,
        WaveDataLine,
    }
}
