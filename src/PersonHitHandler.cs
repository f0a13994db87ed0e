/*
 * Plays the person-hit cutscene. After walkingDelay the walker starts along its spline. After
 * hitDelay it stops and stumbles with a sound, and the wheel animations stop. Six seconds later
 * the cutscene camera and walker are swapped for the real injured person and the picking spot, and
 * ShowLevelObjective listeners are told.
 */
using UnityEngine;
using System.Collections;

public class PersonHitHandler : MonoBehaviour {

	public GameObject walkingPerson;
	public GameObject realInjuredPerson;
	public GameObject pickingSpot;
	public GameObject cutSceneCam;
	public Animation[] wheelAnims;
    public GameObject trafficCar;

	public float hitDelay;
	public float walkingDelay;

	private Animator walk;
	private SWS.splineMove walkingPersonMovement;

	public delegate void ShowObjective();
	public static event ShowObjective ShowLevelObjective;

    void Awake()
    {
        // The traffic car stays off from Awake until the cutscene ends, when PersonHit turns it
        // on.
        trafficCar.SetActive(false);
    }

    void Start () {
		walkingPersonMovement = walkingPerson.GetComponent<SWS.splineMove> ();
		walk = walkingPerson.GetComponent<Animator> ();
		StartCoroutine(PersonHit());
	}
	
	IEnumerator PersonHit() {
		SoundManager.instance.SetCutScene4 (true);
		yield return new WaitForSeconds(walkingDelay);
		walkingPersonMovement.StartMove ();
		yield return new WaitForSeconds(hitDelay);
		walkingPersonMovement.Stop();
		SoundManager.instance.PlayOuchSound ();
		walk.SetBool ("Stumble", true);

		for(int i = 0; i < wheelAnims.Length; i++){			
			wheelAnims [i].Stop ();
		}


		yield return new WaitForSeconds(6f);
		cutSceneCam.SetActive (false);
		pickingSpot.SetActive (true);
		realInjuredPerson.SetActive (true);
		walkingPerson.SetActive (false);
		SoundManager.instance.SetCutScene4 (false);
		if (ShowLevelObjective != null) {
			ShowLevelObjective ();
		}
        trafficCar.SetActive(true);

    }

}
