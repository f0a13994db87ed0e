/*
 * Handles the pause menu buttons, each of which resets Time.timeScale to 1 and plays the click
 * sound. Resume hides the menu and passes it to ShowGameControls listeners. Home and Restart both
 * raise OnRestartPressed, and Restart sets GameConstants.PlayLevel first.
 */
using UnityEngine;

public class PauseHandler : MonoBehaviour {

	public delegate void RestartButtonPressed(); 
	public static event RestartButtonPressed OnRestartPressed;

	public delegate void ShowControls(GameObject dialogueReference);
	public static event ShowControls ShowGameControls;


	public void ResumeClicked(){
        
        Time.timeScale = 1f;
		SoundManager.instance.PlayButtonClickSound ();

		this.gameObject.SetActive (false);

		if (ShowGameControls != null) {
			ShowGameControls (this.gameObject);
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

}
