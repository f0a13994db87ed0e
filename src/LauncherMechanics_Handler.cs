/*
 * Spawns the rocket prefab on button presses. The launcher path turns the fire button off through
 * SetRocketButton and turns it back on ten seconds later. The fire-ball path moves the spawn point
 * next to the captain first and has no cooldown.
 */
using UnityEngine;
using System.Collections;

public class LauncherMechanics_Handler : MonoBehaviour {

    public delegate void SetRocketFireButton(bool check);
    public static event SetRocketFireButton SetRocketButton;

    public GameObject rocketSpawn_Point;

    public GameObject rocket;

    public GameObject captain;

    public void rocketLauncher_Clicked()
    {
        Debug.Log("rocket ball");
        if (SetRocketButton != null)
        {
            SetRocketButton(false);
        }
        StartCoroutine(activeRocketButton());
        StartCoroutine(delayedRocketFire());
    }
    IEnumerator activeRocketButton()
    {
        yield return new WaitForSeconds(10f);

        if (SetRocketButton != null)
        {
            SetRocketButton(true);
        }
    }
    IEnumerator delayedRocketFire()
    {
        SoundManager.instance.SetRocketFiredSound(true);
        yield return new WaitForSeconds(0f);
        Instantiate(rocket, rocketSpawn_Point.transform.position, rocket.transform.rotation);
        
    }
    public void FireBall_Clicked()
    {
        Debug.Log("fire ball");
        SoundManager.instance.SetRocketFiredSound(true);
        // Moves the shared spawn point to the captain's position plus one on x and y; later
        // launcher shots also spawn from this moved point.
        rocketSpawn_Point.transform.position = new Vector3(captain.transform.position.x + 1f, captain.transform.position.y + 1f, captain.transform.position.z);
        Instantiate(rocket, rocketSpawn_Point.transform.position, rocket.transform.rotation);
    }

}
