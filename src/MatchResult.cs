/// <summary>
/// Five outcomes of a match, including InProgress and Forfeit.
/// </summary>
public enum MatchResult
{
    Success,
    Defeat,
    Draw,
    InProgress,
    Forfeit
}
