/*
 * OkGraph is the only analysis graph stage filter value.
 */
namespace FasteningManager.DataModels.DTOs.Defines
{
    /// <summary>
    /// 分析グラフの段階（ComboBoxExpansionのフィルター値）
    /// </summary>
    public enum FragmentationStep
    {
        OkGraph,
    }
}
