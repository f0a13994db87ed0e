using System.Collections;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Blast cutscene: explosion and car swap, then after 5 seconds the picking spot appears and
/// ShowLevelObjective is raised.
/// </summary>
public class petrolPumpBlastHandler : MonoBehaviour {
    //! show Objective Texts
    public delegate void ShowObjective ();
    //! Event called in order to show Level Objective
    public static event ShowObjective ShowLevelObjective;
    //! Explosion Particle effect
    public GameObject explosionParticles;
    //! at the begin of show scene, repaired car will be of petrol power 
    public GameObject repairedCar;
    //! Damage car after explosion
    public GameObject damagedCar;
    // Spot of total enclosement
    public GameObject pickingSpot;
    //! Cut scene playing camera
    public GameObject cutSceneCam;
    //! First exp before blast in the event that make player confusd that explosion has been stoped
    public GameObject exp_1;
    //! Petrol station wroker who resembly for the petrol power car
    public GameObject petrol_worker;
    //! Animator reference
    public Animator anim;
    //! For Bomb explosion
    public GameObject bomber;

    void Start () {
        // Also started by last_waypoint_event, so the blast sequence can run twice.
        StartCoroutine (BlastHandler ());
    }

    IEnumerator BlastHandler () {
        // The cutscene track stays on through the 5-second wait.
        SoundManager.instance.SetCutScene2 (true);
        explosionParticles.SetActive (true);
        SoundManager.instance.PlayBlastSound ();
        damagedCar.SetActive (true);
        repairedCar.SetActive (false);
        yield return new WaitForSeconds (5);
        pickingSpot.SetActive (true);
        cutSceneCam.SetActive (false);
        SoundManager.instance.SetCutScene2 (false);
        if(ShowLevelObjective!=null)
        {
            ShowLevelObjective();
        }
    }

    /// <summary>
    /// This Evnet will fire only when animation will complete of 1st phase
    /// </summary>
    public void last_waypoint_event ()
    {
        // Called when the first animation phase ends: shows the first explosion, hides the bomber,
        // then runs the blast sequence.
        exp_1.SetActive(true);
        bomber.SetActive(false);
        StartCoroutine (BlastHandler ());
    }
}
