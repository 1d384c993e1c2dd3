/*
 * Four capacity states, ordered from Empty as 0 to Overflowed as 3.
 */
namespace History
{
    public enum Capacity
    {
        Empty,
        StillAvailable,
        Full,
        Overflowed
    }
}
