using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CnControls;
using GSSVer3;

/// <summary>
/// Runs the tutorial as a chain: fade and reset, joystick walk, touchpad hints, fly, walk to the
/// final point, then fly again to finish. tutorialTexts needs at least 7 entries.
/// </summary>
public class TutorialHandler : MonoBehaviour {
    //! TutorialTexts
    public string[] tutorialTexts;
    //! Joystick Button
    public GameObject joyStickButton;
    //! Fly Button
    public GameObject FlyButton;
    //! Touch Details Game Object
    public GameObject[] touchDetails;
    //! UI for Text
    public Text tutorialTextField;
    //! Tutorial Heading
    public GameObject tutorialHeading;
    //! Starting Position of Hero
    public Transform StartPosition;
    //! Black Image to show FadeinOut effect
    public Image blackImage;
    //! Color 
    Color temp;
    //! Delay time of starting the tutorial
    public float fadeDelay;
    //! Amount by which image will get fade
    public float fadeAmount;
    //! transform Position of Player
    public Transform myPlayer;
    //! Pointer to fly the Hero
    public GameObject pointerToFly;
    //! Player Point Game Object
    public GameObject playerPoint;
    //! Map Game Object
    public GameObject mapData;
    //! Second Position of Waypoint y Hero to Walk on
    public GameObject secondPosition;
    //! boolean to check whether Hero is flying or not
    bool isFlying;
    /// <summary>
    /// This delegate will get invoke while Joystick will be Disabled
    /// </summary>
    public delegate void JoyStickManager ();
    /// <summary>
    /// This event will fire while Joystick will be Disabled
    /// </summary>
    public static event JoyStickManager DisableJoyStick;
    /// <summary>
    /// This delgate will get invoke while Level will be completed
    /// </summary>
    public delegate void LevelComplete ();
    /// <summary>
    /// This event will fire while Level will be completed
    /// </summary>
    public static event LevelComplete LevelCompleteHandler;

    void Start () {
        SoundManager.instance.SetGp (true);
        StartCoroutine (StartTutorial ());
    }

    /// <summary>
    /// Text entry 0 is set even when the prompt is being hidden.
    /// </summary>
    void JoyStickTutorial (bool check) {
        tutorialHeading.SetActive (check);
        tutorialTextField.text = tutorialTexts [0];
        joyStickButton.SetActive (check);
    }

    void ResetPosition () {
        myPlayer.position = StartPosition.position;
        myPlayer.rotation = StartPosition.rotation;
    }

    public void JoyStickTutorialEnd () {
        playerPoint.SetActive (false);
        JoyStickTutorial (false);
        // Sends a pointer-up to the joystick before listeners disable it.
        joyStickButton.GetComponent<SimpleJoystick> ().OnPointerUp ();
        if (DisableJoyStick != null) {
            DisableJoyStick ();
        }
        StartCoroutine (FadeInOut ());
    }

    /// <summary>
    /// The first click starts the flight hints. Any later click, such as after FinalPointReached
    /// shows the button again, ends the tutorial.
    /// </summary>
    public void FlyButtonClicked () {
        FlyButton.SetActive (false);
        if (!isFlying) {
            isFlying = true;
            tutorialTextField.text = tutorialTexts [3];
            touchDetails [0].SetActive (true);
            pointerToFly.SetActive (true);
            StartCoroutine (PointerToFlyHandler ());
        } else {
            tutorialHeading.SetActive (false);
            StartCoroutine (CompleteLevel ());
        }
    }

    public void FinalPointReached () {
        mapData.SetActive (false);
        secondPosition.SetActive (false);
        JoyStickTutorial (false);
        joyStickButton.GetComponent<SimpleJoystick> ().OnPointerUp ();
        if (DisableJoyStick != null) {
            DisableJoyStick ();
        }
        tutorialHeading.SetActive (true);
        tutorialTextField.text = tutorialTexts [6];
        FlyButton.SetActive (true);
    }

    /// <summary>
    /// Fades to black, moves the player to StartPosition while hidden, fades back in, then shows
    /// the joystick step. fadeAmount must be positive or the loops never end.
    /// </summary>
    IEnumerator StartTutorial () {
        blackImage.gameObject.SetActive (true);
        temp.a = 0;
        blackImage.color = temp;
        blackImage.gameObject.SetActive (true);
        yield return new WaitForSeconds (0.5f);
        while (temp.a <= 0.9f) {
            temp = blackImage.color;
            temp.a += fadeAmount;
            blackImage.color = temp;
            yield return new WaitForSeconds (fadeDelay);
        }
        yield return new WaitForSeconds (0.5f);
        ResetPosition ();
        yield return new WaitForSeconds (0.5f);

        while (temp.a >= 0.01f) {
            temp = blackImage.color;
            temp.a -= fadeAmount;
            blackImage.color = temp;
            yield return new WaitForSeconds (fadeDelay);
        }
        blackImage.gameObject.SetActive (false);
        JoyStickTutorial (true);
    }

    /// <summary>
    /// The level completes 4 seconds after the finishing click. Deactivating this object one second
    /// later also stops its coroutines.
    /// </summary>
    IEnumerator CompleteLevel () {
        yield return new WaitForSeconds (4);
        if (LevelCompleteHandler != null) {
            LevelCompleteHandler ();
        }
        yield return new WaitForSeconds (1);
        gameObject.SetActive (false);
    }

    /// <summary>
    /// Pointer shows for 6 s, then the joystick returns with text 4. Six seconds later, text 5
    /// appears with the map and the second waypoint.
    /// </summary>
    IEnumerator PointerToFlyHandler () {
        yield return new WaitForSeconds (6);
        tutorialTextField.text = tutorialTexts [4];
        pointerToFly.SetActive (false);
        joyStickButton.SetActive (true);
        yield return new WaitForSeconds (6);
        tutorialTextField.text = tutorialTexts [5];
        mapData.SetActive (true);
        secondPosition.SetActive (true);
    }

    /// <summary>
    /// Shows every touch hint for 6 seconds. touchDetails needs at least one entry, because
    /// FlyButtonClicked reuses entry 0.
    /// </summary>
    IEnumerator TouchPadTutorial () {
        tutorialHeading.SetActive (true);
        tutorialTextField.text = tutorialTexts [1];
        for (int i = 0; i < touchDetails.Length; i++) {
            touchDetails [i].SetActive (true);
        }
        yield return new WaitForSeconds (6);
        for (int i = 0; i < touchDetails.Length; i++) {
            touchDetails [i].SetActive (false);
        }
        tutorialTextField.text = tutorialTexts [2];
        FlyButton.SetActive (true);
    }

    /// <summary>
    /// This method handles the FadeInOut method
    /// </summary>
    /// <returns></returns>
    IEnumerator FadeInOut () {
        // Same fade and reset as StartTutorial, but it ends in the touchpad step instead of the
        // joystick step.
        temp.a = 0;
        blackImage.color = temp;
        blackImage.gameObject.SetActive (true);
        yield return new WaitForSeconds (0.5f);
        while (temp.a <= 0.9f) {
            temp = blackImage.color;
            temp.a += fadeAmount;
            blackImage.color = temp;
            yield return new WaitForSeconds (fadeDelay);
        }
        yield return new WaitForSeconds (0.5f);
        ResetPosition ();
        yield return new WaitForSeconds (0.5f);

        while (temp.a >= 0.01f) {
            temp = blackImage.color;
            temp.a -= fadeAmount;
            blackImage.color = temp;
            yield return new WaitForSeconds (fadeDelay);
        }
        blackImage.gameObject.SetActive (false);
        StartCoroutine (TouchPadTutorial ());
    }




}
