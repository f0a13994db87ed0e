/*
 * Stops a spline-driven traffic car and its wheel animations while a collider tagged Player or
 * Enemy is inside this trigger, and starts both again when one leaves.
 */
using UnityEngine;
using SWS;

public class TrafficController : MonoBehaviour {
    public splineMove car;
    public Animation[] wheelAnims;

    void OnTriggerEnter (Collider other) {
        if (other.tag.Equals ( "Player") || other.tag.Equals ("Enemy")) {
            car.Pause (0);
            for (int i = 0; i < wheelAnims.Length; i++) {
                wheelAnims [i].Stop ();
            }
        }
    }

    /// <summary>
    /// Pausing again on every physics step keeps the car stopped if one tagged collider exits while
    /// another is still inside.
    /// </summary>
    void OnTriggerStay (Collider other) {
        if (other.tag.Equals ( "Player") || other.tag.Equals ("Enemy")) {
            car.Pause (0);
            for (int i = 0; i < wheelAnims.Length; i++) {
                wheelAnims [i].Stop ();
            }
        }
    }

    void OnTriggerExit (Collider other) {
        if (other.tag.Equals ( "Player") || other.tag.Equals ("Enemy")) {
            car.Resume ();
            for (int i = 0; i < wheelAnims.Length; i++) {
                wheelAnims [i].Play ();
            }
        }
    }
}
