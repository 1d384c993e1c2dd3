/// <summary>
/// Where a character skin is shown, which sets how CharacterSkin animates it.
/// </summary>
public enum CharacterSkinType
{
    InGame,
    Shop,
    Celebration,
    RagDoll
}
