/*
 * Runs the level selection screen. It shows or hides each card's first two children based on the
 * saved unlock count. It starts a chosen level by setting GameConstants and switching to the robot
 * selection object. It also handles the unlock-all purchase and the rewarded-video entry, with
 * purchase results coming back through PurchaseSuccessful and PurchaseFailed because this object
 * is passed to the purchase call.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelSelectionScript : MonoBehaviour, IGSSInAppPurchases{
	public Transform levelCards;
    public GameObject unlockAllButton; 
    private int levelNo;
    public GameObject robotSelection;
    public GameObject simpleLevels;
    public GameObject contractLevels;
    public GameObject tickImage;

    string unlockAllLevels = "com.pelderix.fighter.captain.flyingrobot.games.unlock_all_levels";

    void Awake(){
        // This check runs before the first-run setup below, so it reads the count saved by an
        // earlier session.
        if (PlayerPrefs.GetInt(MyPlayerPrefs.LevelsUnlocked, 0) == GameConstants.TotalLevels)
        {
            unlockAllButton.SetActive(false);
        }

        // On the first run the saved count becomes 1, and isFirstTime is set so this runs only
        // once.
        if (PlayerPrefs.GetInt(MyPlayerPrefs.isFirstTime, 0) == 0)
        {
            Debug.Log("IsFirstTime");
            PlayerPrefs.SetInt(MyPlayerPrefs.LevelsUnlocked, 1);
            PlayerPrefs.SetInt(MyPlayerPrefs.isFirstTime, 1);
        }

		unlockLevels ();
	}

	void unlockLevels(){        
        // Card i counts as unlocked when i is at most the saved count, and its first two children
        // are hidden; e.g. with a count of 3, cards 0 to 3 hide them and card 4 onward shows them.
        for (int i = 0; i < levelCards.childCount; i++){
            if (i <=  PlayerPrefs.GetInt(MyPlayerPrefs.LevelsUnlocked, 0))
            {
                levelCards.GetChild(i).GetChild(0).gameObject.SetActive(false);
                levelCards.GetChild(i).GetChild(1).gameObject.SetActive(false);
            }
            else {
                levelCards.GetChild(i).GetChild(0).gameObject.SetActive(true);
                levelCards.GetChild(i).GetChild(1).gameObject.SetActive(true);
            }
        }
	}  


    public void backButtonPressed()
    {
		SoundManager.instance.PlayButtonClickSound ();
        Resources.UnloadUnusedAssets();
        SceneManager.LoadScene("Loading");
    }

    public void watchVideoToPlay(int value)
    {
        SoundManager.instance.PlayButtonClickSound();
        // levelNo is kept until startWatchVideoLevel reads it.
        levelNo = value;
        ConsoliPELDERIXUtills.showRewardedVideo();
    }

    public void startWatchVideoLevel()
    {
        GameConstants.isWatchVideoLevel = true;
        // Uses the last levelNo stored by watchVideoToPlay or LevelCardClicked.
        GameConstants.currentLevel = levelNo;
        robotSelection.SetActive(true);
        this.gameObject.SetActive(false);
    }

    public void unloackAllButtonClicked()
    {
        SoundManager.instance.PlayButtonClickSound();
        string itemId = unlockAllLevels;

        Debug.Log("Going to Purchase " + itemId);
        PELDERIXInAppPurchases.PurchaseItem(itemId, this);
    }

    public void PurchaseSuccessful(string id)
    {
        // Only the unlock-all product is acted on; it saves TotalLevels as the unlock count and
        // redraws the cards.
        if (id.Equals(unlockAllLevels))
        {
            PlayerPrefs.SetInt(MyPlayerPrefs.LevelsUnlocked, GameConstants.TotalLevels);
            unlockAllButton.SetActive(false);
            unlockLevels();
            
            ConsoliPELDERIXUtills.logScreen(ConsoliAds.Instance.productName + " => Store => Unlock All Levels Purchased");
            Debug.Log("Unlock All Levels Purchased");
        }
    }

    public void PurchaseFailed(string id)
    {
    }

    public void LockClicked()
    {
		SoundManager.instance.PlayButtonClickSound ();
    }


    public void LevelCardClicked(int levelNumber)
    {
        levelNo = levelNumber;
        SoundManager.instance.PlayButtonClickSound();
		// Numbers above TotalLevels open regardless of the saved count; others need the count to
		// reach them, e.g. a count of 3 opens level 3 but not 4.
		if (PlayerPrefs.GetInt (MyPlayerPrefs.LevelsUnlocked, 0) >= levelNo
            || levelNumber > GameConstants.TotalLevels) {
            GameConstants.isWatchVideoLevel = false;
            GameConstants.currentLevel = levelNo;
			robotSelection.SetActive (true);
			this.gameObject.SetActive (false);
		}
    }
    
    /// <summary>
    /// Switches from the simple to the contract level group and hides tickImage, which
    /// ContractsButtonDown showed on press.
    /// </summary>
    public void ContractsButtonUp()
    {
        SoundManager.instance.PlayButtonClickSound();
        ConsoliPELDERIXUtills.logScreen(ConsoliAds.Instance.productName + " => Contracts button pressed.");
        simpleLevels.SetActive(false);
        contractLevels.SetActive(true);
        tickImage.SetActive(false);
    }
    public void ContractsButtonDown()
    {
        tickImage.SetActive(true);
    }
    public void BackToSimpleLevelsPressed()
    {
        SoundManager.instance.PlayButtonClickSound();
        simpleLevels.SetActive(true);
        contractLevels.SetActive(false);
    }
}
