using UnityEngine;
using Xunit;

public class LevelEndTests : GameTest
{
    [Fact]
    public void NextAdvancesTheLevelResumesTimeAndTellsListeners()
    {
        GameConstants.currentLevel = 3;
        Time.timeScale = 0f;
        bool told = false;
        LevelEndHandler.OnNextPressed += () => told = true;
        var levelEnd = Make<LevelEndHandler>();
        Host.Step(0.1f);
        levelEnd.NextClicked();
        Assert.Equal(4, GameConstants.currentLevel);
        Assert.True(told && GameConstants.PlayLevel && GameConstants.TakeToSs);
        Assert.True(sound.buttonClickSound.isPlaying);
        Assert.Equal(1f, Time.timeScale);
    }
}
