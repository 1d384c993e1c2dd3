/// <summary>
/// Who steers a player: the user (Human), a computer-run team leader (FakeHuman, which bumps and
/// takes the ball like the user, or Boss) or a plain computer player (IA).
/// </summary>
public enum PlayerType
{
    Human,
    FakeHuman,
    IA,
    Boss,
}
