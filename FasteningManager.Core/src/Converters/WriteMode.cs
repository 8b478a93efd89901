/*
 * Declares three write options as a plain enum, valued 0, 1 and 2 in declaration order.
 */
namespace FasteningManager.Core.Converters
{
    public enum WriteMode
    {
        Create,
        Append,
        AppendCreate
    }
}
