/*
 * Name-value pair that Execute adds to a request as a parameter.
 */
namespace FasteningManager.Impl.Rest
{
    public class RequestParameter
    {
        public string Name { get; set; }
        public object Value { get; set; }
    }
}
