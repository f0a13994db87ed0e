using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays a cutscene when enabled, then swaps the dummy actors for the real ones and raises
/// ShowLevelObjective. ShowCriminals later fades to black to move the pickup point.
/// </summary>
public class TriosLevelHandler : MonoBehaviour {
    //! Cutscene camera
    public GameObject cutSceneCam;
    //! Dummy criminals
    public GameObject dummyCriminals;
    //! Dummy civilians
    public GameObject dummyCivilians;
    //! Civilian picking game object
    public GameObject pickingPosition1;
    //! For origin of Civilian
    public GameObject realCivilian;
    //! For origin of Criminal
    public GameObject realCriminals;
    //! Criminal picking Game object
    public GameObject pickingPosition2;
    //! Second origin of Civilian
    public GameObject realCivilian2;
    //! Objective delayTime
    public float delayTime;
    //! Fading Amount
    public float fadeAmount;
    //! Fading delay time
    public float fadeDelay;
    //! Black Image for fading
    public Image blackImage;
    //! Color
    Color temp;

    /// <summary>
    /// This delegate will be invoke when level objective will be showed
    /// </summary>
    public delegate void ShowObjective ();
    /// <summary>
    /// This event when will fire when level objective will be showed
    /// </summary>
    public static event ShowObjective ShowLevelObjective;

    void OnEnable () {
        // The cutscene restarts every time this object is enabled.
        StartCoroutine (PoliceStationHandling ());
    }

    IEnumerator PoliceStationHandling () {
        SetSound (true);
        realCriminals.SetActive (false);
        dummyCriminals.SetActive (true);
        cutSceneCam.SetActive (true);
        // The three waits add up to delayTime, so delayTime should be at least 2.5. For example,
        // with 6 the shot plays at 3.5 s, the criminals run at 4.5 s and the cutscene ends at 6 s.
        yield return new WaitForSeconds (delayTime - 2.5f);
        // Relies on child order: child 0 of dummyCivilians and children 0 and 1 of dummyCriminals
        // must carry the Animation and splineMove components.
        dummyCivilians.transform.GetChild (0).GetComponent<Animation> ().Play ("GotShot");
        yield return new WaitForSeconds (1);
        dummyCriminals.transform.GetChild (0).GetComponent<SWS.splineMove> ().StartMove ();
        dummyCriminals.transform.GetChild (1).GetComponent<SWS.splineMove> ().StartMove ();
        dummyCriminals.transform.GetChild (0).GetComponent<Animation> ().Play ("run");
        dummyCriminals.transform.GetChild (1).GetComponent<Animation> ().Play ("run");
        yield return new WaitForSeconds (1.5f);
        cutSceneCam.SetActive (false);
        dummyCriminals.SetActive (false);
        dummyCivilians.SetActive (false);
        pickingPosition1.SetActive (true);
        realCivilian.SetActive (true);
        // Turns off the same cutscene track that was turned on at the start, before the objective
        // is raised.
        SetSound (false);
        if (ShowLevelObjective != null) {
            ShowLevelObjective ();
        }
    }

    IEnumerator FadeInOutHandler () {
        blackImage.gameObject.SetActive (true);
        temp.a = 0;
        blackImage.color = temp;
        blackImage.gameObject.SetActive (true);
        yield return new WaitForSeconds (0.5f);
        // Alpha rises by fadeAmount every fadeDelay until it passes 0.9, so fadeAmount must be
        // positive. For example, 0.1 takes about 10 steps.
        while (temp.a <= 0.9f) {
            temp = blackImage.color;
            temp.a += fadeAmount;
            blackImage.color = temp;
            yield return new WaitForSeconds (fadeDelay);
        }
        // Listeners run while the screen is dark, then receive the new pickup point.
        if (OnExitPickingPosition != null) {
            OnExitPickingPosition ();
        }
        if (SetPickUpPosition != null) {
            SetPickUpPosition (pickingPosition2.transform);
        }
        yield return new WaitForSeconds (1);
        // Fades back out at the same rate until alpha drops below 0.01.
        while (temp.a >= 0.01f) {
            temp = blackImage.color;
            temp.a -= fadeAmount;
            blackImage.color = temp;
            yield return new WaitForSeconds (fadeDelay);
        }
        blackImage.gameObject.SetActive (false);
    }

    /// <summary>
    /// Picks a cutscene track by level. Levels without a case use SetCutScene9. The same check
    /// value switches a track on at the start and off at the end.
    /// </summary>
    void SetSound (bool check) {
        if (GameConstants.currentLevel == 3) {
            SoundManager.instance.SetCutScene6 (check);
        } else if (GameConstants.currentLevel == 8) {
            SoundManager.instance.SetCutScene7 (check);
        } else if (GameConstants.currentLevel == 5) {
            SoundManager.instance.SetCutScene8 (check);
        } else if (GameConstants.currentLevel == 10) {
            SoundManager.instance.SetCutScene9 (check);
        } else if (GameConstants.currentLevel == 7) {
            SoundManager.instance.SetCutScene7 (check);
        } else if (GameConstants.currentLevel == 11) {
            SoundManager.instance.SetCutScene6 (check);
        } else {
            SoundManager.instance.SetCutScene9 (check);
        }
    }

    public void ShowCriminals () {

        // The fade runs as a coroutine, so the real civilian and criminals appear at once, before
        // the screen goes dark.
        StartCoroutine (FadeInOutHandler ());
        realCivilian2.SetActive (true);
        realCriminals.SetActive (true);
    }

    /// <summary>
    /// This delegate will be invoke when player will exit from Picking position
    /// </summary>
    public delegate void ExitPickingPosition ();
    /// <summary>
    /// This event when will fire when player will exit from Picking position
    /// </summary>
    public static event ExitPickingPosition OnExitPickingPosition;

    /// <summary>
    /// This delegate will be invoke when player will soon reach the Picking position
    /// </summary>
    public delegate void PickingUpPosition (Transform pickPoint);
    /// <summary>
    /// This event will will fire when player will soon reach the Picking position
    /// </summary>
    public static event PickingUpPosition SetPickUpPosition;
    /// <summary>
    /// This method will handle the Display Picking Position object when player will soon reach at that position
    /// </summary>
    public void ShowPickingPosition () {
        pickingPosition2.SetActive (true);
    }
}
