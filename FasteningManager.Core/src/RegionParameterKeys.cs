/*
 * Holds two string keys whose values match their constant names exactly.
 */
namespace FasteningManager.Core
{
    public static class RegionParameterKeys
    {
        public const string PageDataGridData = "PageDataGridData";
        public const string GraphKind = "GraphKind";
    }
}
