/*
 * Selects between bar and line graph kinds.
 */
namespace FasteningManager.DataModels.DTOs.Defines
{
    public enum GraphType
    {
        /// <summary>
        /// BarGraph is 0 and LineGraph 1.
        /// </summary>
        BarGraph = 0,
        LineGraph,
    }
}
