/*
 * Handles the level-end buttons: each resets Time.timeScale to 1, plays the click sound and sets
 * GameConstants flags before raising OnNextPressed or OnRestartPressed for listeners. The
 * rewarded-video path can raise the saved unlock count before it falls through to NextClicked.
 */
using UnityEngine;

public class LevelEndHandler : MonoBehaviour {
	
	public delegate void NextButtonPressed(); 
	public static event NextButtonPressed OnNextPressed;

	public delegate void RestartButtonPressed(); 
	public static event RestartButtonPressed OnRestartPressed;

	public void NextClicked(){
		GameConstants.TakeToSs = true;
		GameConstants.PlayLevel = true;
		SoundManager.instance.PlayButtonClickSound ();

        Time.timeScale = 1f;
        // The level index stops at TotalLevels: with 10 levels, Next on level 10 leaves it at 10.
        if (GameConstants.currentLevel != GameConstants.TotalLevels)
        {
            GameConstants.currentLevel += 1;
        }

        // A level opened by watching a video overrides the flags set above, setting takeToMm and
        // clearing PlayLevel and TakeToSs.
        if (GameConstants.isWatchVideoLevel)
        {
            GameConstants.isWatchVideoLevel = false;
            GameConstants.takeToMm = true;
            GameConstants.PlayLevel = false;
            GameConstants.TakeToSs = false;
        }

        if (OnNextPressed != null){
			OnNextPressed();
		}
	}

	public void HomeClicked(){
		Time.timeScale = 1f;
		SoundManager.instance.PlayButtonClickSound ();
		if (OnRestartPressed != null) {
			OnRestartPressed();
		}
	}

	public void RestartClicked(){
		GameConstants.PlayLevel = true;
		Time.timeScale = 1f;
		SoundManager.instance.PlayButtonClickSound ();
		if (OnRestartPressed != null) {
			OnRestartPressed();
		}
	}

    public void WatchVideoClicked()
    {
        Time.timeScale = 1f;
        SoundManager.instance.PlayButtonClickSound();
        GameConstants.unlockNextLevel = true;
        ConsoliPELDERIXUtills.showRewardedVideo();
    }
    public void VideoCompleted()
    {
        GameConstants.unlockNextLevel = false;
        // Unlocks one more level only when the saved count equals the current level and is below
        // the total; e.g. saved 4, current 4, total 10 saves 5, while saved 6 on level 4 is left
        // alone.
        if (PlayerPrefs.GetInt(MyPlayerPrefs.LevelsUnlocked, 0) == GameConstants.currentLevel && PlayerPrefs.GetInt(MyPlayerPrefs.LevelsUnlocked, 0) < GameConstants.TotalLevels)
        {
            PlayerPrefs.SetInt(MyPlayerPrefs.LevelsUnlocked, GameConstants.currentLevel + 1);
        }
        NextClicked();
    }

    

}
