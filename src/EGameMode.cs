/// <summary>
/// Three match modes, with underlying values 0, 1 and 2 in declaration order.
/// </summary>
public enum EGameMode
{
    TOUCHDOWN_STREAK,
    BEST_OF_SERIE,
    TIME_BREAK
}
