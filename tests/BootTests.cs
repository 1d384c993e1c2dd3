using UnityEngine;
using Xunit;

public class BootTests
{
    [Fact]
    public void BootReachesTheMainMenu()
    {
        EngineLoop.Reset();
        Example.Scenes.Register();
        EngineLoop.LoadFirstScene();
        EngineLoop.Run(1f);
        Assert.Equal(GamePhase.MAIN_MENU, FSMManager.Instance.currentPhase);
    }
}
