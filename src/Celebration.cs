/// <summary>
/// Marks a component whose character can play a celebration animation.
/// </summary>
public interface Celebration
{
}
