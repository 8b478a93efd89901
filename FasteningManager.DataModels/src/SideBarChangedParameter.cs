/*
 * Reports a receiver and tool number pair and whether it is selected.
 */
namespace FasteningManager.DataModels.DTOs
{
    public class SideBarChangedParameter
    {
        public int RecvNo { get; set; }
        public int ToolNo { get; set; }
        public bool IsSelect { get; set; }
    }
}
