/*
 * Fades LoadingLayer out by lowering its alpha by alphaDecreaseAmount every 0.05 seconds until it
 * reaches zero; e.g. 0.05 per step clears a full layer in about one second.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class LoadingHandler : MonoBehaviour {

	public Image LoadingLayer;
	public float alphaDecreaseAmount;

	void Start () {
		StartCoroutine(LoadIt());
	}

	IEnumerator LoadIt(){

		while (LoadingLayer.color.a > 0) {
			Color temp = LoadingLayer.color;
			temp.a -= alphaDecreaseAmount;
			LoadingLayer.color = temp;
			yield return new WaitForSeconds (0.05f);
		}
	}

}
