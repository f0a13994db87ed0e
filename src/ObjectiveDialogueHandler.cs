/*
 * Shows a level objective in a dialogue. SetObjectiveText fills the text field, and OK sets the
 * time scale back to 1 and passes this dialogue to ShowControls listeners. The dialogue sound
 * plays on Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class ObjectiveDialogueHandler : MonoBehaviour {
    
    private string objectiveText;

	public delegate void ShowGamePlayControls(GameObject dialogueReference);
	public static event ShowGamePlayControls ShowControls;

	public Text objectiveTextField;

	void Start()
	{
		SoundManager.instance.PlayDialogueBoxSound ();
	}

    public void SetObjectiveText(string text)
    {
        objectiveText = text;
        objectiveTextField.text = objectiveText;
    }

    public void OkButtonClicked()
    {
		SoundManager.instance.PlayButtonClickSound ();
    	Time.timeScale = 1f;
		if (ShowControls != null) {
			ShowControls (this.gameObject);
		}

    }

}
