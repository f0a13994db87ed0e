/*
 * Runs the hero's attack animations and shield count. A press from GpUiManager sets an animator
 * bool and takes the canPlayAnim lock, then starts a particle coroutine for that action.
 * GetCurrentStateInfo waits a short delay and reads the clip length. GotoIdleState waits for the
 * rest of the clip, then clears the bool, requests idle, frees the lock and enables the buttons
 * again. The shield count lives in the static availableShields and is saved under the
 * AvailableShields preference.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ZeeAnimatorHandler : MonoBehaviour {
    /// <summary>
    /// Set in Awake only when empty, so the first handler to wake keeps it.
    /// </summary>
    public static ZeeAnimatorHandler instance;
    /// <summary>
    /// Reloaded from PlayerPrefs on every OnEnable, so a saved count replaces this initial 1.
    /// </summary>
    public static int availableShields = 1;

    public Animator _playerAnimator;
    public bool shouldMoveUp;
    /// <summary>
    /// Acts as a lock: it is false while an action runs and is set true again only by GotoIdleState
    /// or GotoIdleStateTiger.
    /// </summary>
    public bool canPlayAnim = true;
    public Button[] _controls;
    public Transform _playerControls;
    public Transform[] _particles;
    /// <summary>
    /// Index into _particles chosen per action: 0 for Punch, 1 for sit_anim and 3 for
    /// bothhand_throw; Shield_Throw leaves it unchanged.
    /// </summary>
    public int curentParticle;
    public bool isParticleActive;
    public bool isTigerPunched;
    public bool isPlayerShielded;
    public Transform _playerShield;
    public int totalShields;
    public Text _shieldText;
    public Button _shieldButton;
    public LauncherMechanics_Handler launcherHandler;
    public GameObject shield;

    void OnEnable () {
        // On first run this stores one shield and saves it, so the GetInt below reads a stored
        // value.
        if (!PlayerPrefs.HasKey ("AvailableShields")) {
            PlayerPrefs.SetInt ("AvailableShields", 1);
            PlayerPrefs.Save ();
        }
        // Subscribed here and removed in OnDisable, so re-enabling does not add a second handler.
        GpUiManager.OnRobotAnimPressed += OnRobotAnimPressed;
        availableShields = PlayerPrefs.GetInt ("AvailableShields", 1);
        UpdateShieldHeader (availableShields);
    }

    void OnDisable () {
        GpUiManager.OnRobotAnimPressed -= OnRobotAnimPressed;
    }

    void Awake () {
        if (instance == null) {
            instance = this;
        }
    }

    /// <summary>
    /// Uses the same lock as the robot path but reads the clip after 0.6 seconds and shows no
    /// particles.
    /// </summary>
    void OnTigerAnimPressed (string animState) {
        if (canPlayAnim) {
            canPlayAnim = false;
            _playerAnimator.SetBool (animState, true);
            StartCoroutine (GetCurrentStateInfoTiger (0.6f, animState));
        }
    }

    void OnRobotAnimPressed (string animState) {
        if (canPlayAnim) {
            canPlayAnim = false;
            _playerAnimator.SetBool (animState, true);
            Debug.Log (animState);
            if (animState == "Punch") {
                StartCoroutine (PunchParticle ());
            } else if (animState == "sit_anim") {
                curentParticle = 1;
                _particles [curentParticle].gameObject.SetActive (true);
            } else if (animState == "bothhand_throw") {
                StartCoroutine (BothHandThrow ());
            } else if (animState == "Shield_Throw") {
                StartCoroutine (HeroShieldControl ());
            }
            // The particle coroutines started above run alongside this timing chain, which fixes
            // when the action ends.
            StartCoroutine (GetCurrentStateInfo (0.75f, animState));
        }

    }

    IEnumerator GetCurrentStateInfo (float delayTime, string animState) {
        yield return new WaitForSeconds (delayTime);
        // For Punch, PunchParticle has already set the index to 0 before its first yield, so this
        // shows particle 0 at 0.75 seconds, and PunchParticle shows it again at 1 second.
        if (animState == "Punch" || animState == "sit_anim") {
            _particles [curentParticle].gameObject.SetActive (true);
        }
        isParticleActive = true;
        // Layer 0 must be playing a clip at this point, because the next line reads clip[0].
        AnimatorClipInfo[] clip = _playerAnimator.GetCurrentAnimatorClipInfo (0);
        // The remaining wait is the clip length minus the time already waited: with a 2.0 second
        // clip and a 0.75 second delay, idle comes 1.25 seconds later.
        StartCoroutine (GotoIdleState (clip [0].clip.length - delayTime, animState));
    }

    IEnumerator GotoIdleState (float delayTime, string crntAnim) {
        yield return new WaitForSeconds (delayTime);
        if (crntAnim == "Punch" || crntAnim == "sit_anim") {
            _particles [curentParticle].gameObject.SetActive (false);
        }
        isParticleActive = false;
        _playerAnimator.SetBool (crntAnim, false);
        _playerAnimator.SetBool ("shouldGoIdle", true);
        canPlayAnim = true;
        EnableControls (true);
    }

    /// <summary>
    /// This method will handle the Enabling and disabling the buttons when atimation will play
    /// </summary>
    /// <param name="status">IF button is active or not</param>
    public void EnableControls (bool status) {
        foreach (Button control in _controls) {
            control.interactable = status;
        }
    }

    IEnumerator GetCurrentStateInfoTiger (float delayTime, string animState) {
        yield return new WaitForSeconds (delayTime);
        AnimatorClipInfo[] clip = _playerAnimator.GetCurrentAnimatorClipInfo (0);
        isTigerPunched = true;
        StartCoroutine (GotoIdleStateTiger (clip [0].clip.length - delayTime, animState));
    }

    IEnumerator GotoIdleStateTiger (float delayTime, string crntAnim) {
        yield return new WaitForSeconds (delayTime);
        _playerAnimator.SetBool (crntAnim, false);
        isTigerPunched = false;
        _playerAnimator.SetBool ("shouldGoIdle", true);
        canPlayAnim = true;
        EnableControls (true);
    }

    /// <summary>
    /// This method will handle the shield activation
    /// </summary>
    public void ActivateShield () {
        // A shield is used only when at least one is left, and the lowered count is written to
        // PlayerPrefs right away.
        if (availableShields > 0) {
            EnableShield (true);
            availableShields--;
            PlayerPrefs.SetInt ("AvailableShields", availableShields);
        }
    }

    /// <summary>
    /// This boolean will handle the shields on and off
    /// </summary>
    /// <param name="status"></param>
    void EnableShield (bool status) {
        // Keeps the shield object and isPlayerShielded in step.
        _playerShield.gameObject.SetActive (status);
        isPlayerShielded = status;
    }

    /// <summary>
    /// This method will update the shield header on the basis of currentShileds availaible
    /// </summary>
    /// <param name="currentShields">Current number of shields available</param>
    public void UpdateShieldHeader (int currentShields) {
        _shieldText.text = currentShields.ToString ();
    }

    /// <summary>
    /// This method triggers when timer spawns 1 shield
    /// </summary>
    void TimerFinished () {

    }

    /// <summary>
    /// Hides the held shield for 0.7 seconds before the launcher fires, then shows it again 1
    /// second later.
    /// </summary>
    IEnumerator HeroShieldControl () {
        shield.SetActive (false);
        yield return new WaitForSeconds (0.7f);
        launcherHandler.rocketLauncher_Clicked ();
        yield return new WaitForSeconds (1f);
        shield.SetActive (true);
    }

    IEnumerator BothHandThrow () {
        // Particle 3 appears at once, and its first child shows from 1.7 to 2.7 seconds after the
        // press.
        curentParticle = 3;
        _particles [curentParticle].gameObject.SetActive (true);
        yield return new WaitForSeconds (1.7f);
        _particles [curentParticle].GetChild (0).gameObject.SetActive (true);
        yield return new WaitForSeconds (1f);
        _particles [curentParticle].GetChild (0).gameObject.SetActive (false);
    }

    IEnumerator PunchParticle () {
        curentParticle = 0;
        yield return new WaitForSeconds (1f);
        _particles [curentParticle].gameObject.SetActive (true);
    }
}
