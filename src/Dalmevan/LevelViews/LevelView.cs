namespace Dalmevan.LevelViews
{
    /// <summary>
    /// Plain view, named where only View's static helpers are used.
    /// </summary>
    public class LevelView : View<LevelView>
    {
    }
}
