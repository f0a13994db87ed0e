/*
 * While isForce is set, each physics step moves the object backward along its own axis.
 */
using UnityEngine;

public class AddForceEnemy : MonoBehaviour {

	public bool isForce;

	void FixedUpdate () {
		if (isForce) {
			// Moves at 0.7 units per second.
			this.transform.Translate (Vector3.back * Time.deltaTime * 0.7f);
		}
	}

}
