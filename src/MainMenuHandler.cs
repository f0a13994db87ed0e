/*
 * Drives the main menu. Start may show the rate-us dialogue and starts the menu music. Escape
 * shows the exit ad. The buttons play the click sound and either open their dialogues or hand over
 * to level selection.
 */
using UnityEngine;
using System.Collections;

public class MainMenuHandler : MonoBehaviour {
    
    private bool once;

    public GameObject settingsDialogue;
    
    public GameObject levelSelection;

    public GameObject rateUsDialogue;

    public GameObject storeDialogue;

    void Awake()
    {
        

    }


    void Start () {
        ShowRateUsDialogue();
        SoundManager.instance.SetMainMenuMusic(true);
    }
    /// <summary>
    /// once blocks repeat exit ads while Escape is held; EnableExitAd clears it one second later.
    /// </summary>
    void Update()
    {
        // Check if Back was pressed this frame
        if (Input.GetKey(KeyCode.Escape) && once==false)
        {
            once = true;
            ConsoliPELDERIXUtills.showExitAd();
            StartCoroutine("EnableExitAd");
        }
    }


    IEnumerator EnableExitAd(){
        yield return new WaitForSeconds(1f);
        once = false;
    }
    
	public void AboutUsClicked(){
		SoundManager.instance.PlayButtonClickSound ();
	}

    public void StoreClicked()
    {
        SoundManager.instance.PlayButtonClickSound();
        storeDialogue.SetActive(true);
    }

    public void SettingsClicked(){
		SoundManager.instance.PlayButtonClickSound ();
        settingsDialogue.SetActive(true);
    }

    public void PlayButtonClicked(){
		SoundManager.instance.PlayButtonClickSound ();
		SoundManager.instance.SetMainMenuMusic (false);
		SoundManager.instance.SetSelectionScreenMusic (true);
        levelSelection.SetActive(true);
        this.gameObject.SetActive(false);
    }

    void ShowRateUsDialogue()
    {
        // RateIt counts menu starts from 1 and is bumped every time. While RateUs is 0, the
        // dialogue shows on the 3rd, 6th, 9th start and so on, since only those counts divide by
        // 3.
        if (PlayerPrefs.GetInt("RateUs", 0) == 0 && PlayerPrefs.GetInt("RateIt", 1) % 3 == 0)
        {

            rateUsDialogue.SetActive(true);

        }
        PlayerPrefs.SetInt("RateIt", PlayerPrefs.GetInt("RateIt", 1) + 1);

    }

    
    public void MoreGames()
    {
        SoundManager.instance.PlayButtonClickSound();
        Application.OpenURL(ConsoliAds.Instance.MoreFunURL());
    }

}
