/*
 * Exercises the level-end and pause screens by calling their button methods directly. Each test
 * then reads the shared state the game keeps: the GameConstants flags and level number, the
 * unlocked count in PlayerPrefs, Time.timeScale, the click sound and the screens' static events.
 * Each handler is built with Make, so its fields are set before Awake.
 */
using System;
using UnityEngine;
using Xunit;

public class LevelEndTests : GameTest
{
    [Fact]
    public void NextAdvancesTheLevelResumesTimeAndTellsListeners()
    {
        GameConstants.currentLevel = 3;
        // Time is stopped first, so the last check shows that Next puts timeScale back to 1.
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

    [Fact]
    public void NextOnTheLastLevelStaysAndItsVideoUnlocksNoMore()
    {
        GameConstants.currentLevel = GameConstants.TotalLevels;
        PlayerPrefs.SetInt(MyPlayerPrefs.LevelsUnlocked, GameConstants.TotalLevels);
        var end = Make<LevelEndHandler>();
        end.NextClicked();
        // 16 is GameConstants.TotalLevels; on the last level Next keeps the level number, and the
        // video then unlocks nothing past it.
        Assert.Equal(16, GameConstants.currentLevel);
        end.VideoCompleted();
        Assert.Equal(16, PlayerPrefs.GetInt(MyPlayerPrefs.LevelsUnlocked));
    }

    [Fact]
    public void VideoUnlocksTheNextLevelOnlyAfterTheHighestUnlocked()
    {
        var end = Make<LevelEndHandler>();
        end.WatchVideoClicked();
        Assert.True(GameConstants.unlockNextLevel);
        Assert.Contains("rewarded video", Log);
        PlayerPrefs.SetInt(MyPlayerPrefs.LevelsUnlocked, 3);
        GameConstants.currentLevel = 3;
        end.VideoCompleted();
        Assert.False(GameConstants.unlockNextLevel);
        Assert.Equal(4, PlayerPrefs.GetInt(MyPlayerPrefs.LevelsUnlocked));
        // From level 2, which is below the highest unlocked level (4), the video unlocks nothing
        // more, yet the level number still moves on by one to 3.
        GameConstants.currentLevel = 2;
        end.VideoCompleted();
        Assert.Equal(4, PlayerPrefs.GetInt(MyPlayerPrefs.LevelsUnlocked));
        Assert.Equal(3, GameConstants.currentLevel);
    }

    [Fact]
    public void HomeAndRestartOnPauseAndLevelEndRaiseRestartOnlyRestartPlays()
    {
        string raised = "";
        PauseHandler.OnRestartPressed += () => raised += "P";
        LevelEndHandler.OnRestartPressed += () => raised += "E";
        var pause = Make<PauseHandler>();
        var end = Make<LevelEndHandler>();
        foreach (var (home, restart) in new (Action, Action)[] { (pause.HomeClicked, pause.RestartClicked), (end.HomeClicked, end.RestartClicked) })
        {
            GameConstants.PlayLevel = false;
            home();
            Assert.False(GameConstants.PlayLevel);
            restart();
            Assert.True(GameConstants.PlayLevel);
        }
        // On each screen both home and restart raise that screen's OnRestartPressed, giving two
        // P's and then two E's.
        Assert.Equal("PPEE", raised);
    }
}
