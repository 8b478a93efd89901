/*
 * Carries a single integer serial used for tree selection.
 */
namespace FasteningManager.DataModels.DTOs
{
    public class SerializedTreeSelector
    {
        public int Serial { get; set; }
    }
}
