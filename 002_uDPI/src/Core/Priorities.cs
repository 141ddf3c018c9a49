/*
 * Request priority levels, numbered from Critical = 0 up to None = 4.
 */
namespace uDPI.Core
{
    public enum Priorities
    {
        Critical = 0,
        High,
        Medium,
        Low,
        None,
    }
}
