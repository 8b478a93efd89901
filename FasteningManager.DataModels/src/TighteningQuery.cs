/*
 * Names one receiver number and the tool numbers to query under it.
 */
namespace FasteningManager.DataModels.DTOs
{
    public class TighteningQuery
    {
        public int RecvNo { get; set; }

        public int[] ToolNos { get; set; }
    }
}
