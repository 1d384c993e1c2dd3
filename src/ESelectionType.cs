/// <summary>
/// How PitchManager picks its pitch: the one equipped in the shop, or one of its random pitches.
/// </summary>
public enum ESelectionType
{
    PLAYER_SELECTED,
    RANDOM
}
