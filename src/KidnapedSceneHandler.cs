/*
 * Plays a timed cutscene. After 5 s the car's Animation is enabled. 0.4 s later the man appears in
 * a stable pose with a death sound. 0.5 s after that the door clip plays, and 4 s later the
 * cutscene camera, man and car are switched off while the picking spot and DummyMan are switched
 * on. ShowLevelObjective listeners are told at the end, about 9.9 seconds after Start.
 */
using UnityEngine;
using System.Collections;

public class KidnapedSceneHandler : MonoBehaviour {
    public GameObject man;
    public GameObject DummyMan;
	public GameObject cutSceneCam;
	public GameObject pickingSpot;
	public SWS.splineMove JokerCar;

	private Animation Anim;
	private Animator stableAnim;

	public delegate void ShowObjective();
	public static event ShowObjective ShowLevelObjective;

	// Use this for initialization
	void Start () {
		// Both components are cached before the coroutine starts, since the coroutine uses them
		// directly.
		Anim = JokerCar.gameObject.GetComponent<Animation> ();
		stableAnim = man.GetComponent<Animator> ();
		StartCoroutine(StartAmbulanceScene());
	}

	IEnumerator StartAmbulanceScene() {

		SoundManager.instance.SetCutScene1 (true);
        yield return new WaitForSeconds (5f);
		Anim.enabled = true;
        yield return new WaitForSeconds (0.4f);
        man.SetActive(true);
        stableAnim.SetBool ("isStable", true);
		SoundManager.instance.PlayDeathSound ();
		yield return new WaitForSeconds (0.5f);
		Anim.Play ("CarDoorClos");
		yield return new WaitForSeconds (4f);
		cutSceneCam.SetActive (false);
		pickingSpot.SetActive (true);
		man.SetActive (false);
		DummyMan.SetActive (true);
		JokerCar.gameObject.SetActive (false);
		SoundManager.instance.SetCutScene1 (false);
		if (ShowLevelObjective != null) {
			ShowLevelObjective ();
		}
    }
	
}
