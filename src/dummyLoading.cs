/*
 * Waits one second after the scene starts, then loads the GamePlay scene asynchronously.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class dummyLoading : MonoBehaviour {

	void Start () {
        StartCoroutine ("DelayInLoading");
	}

    IEnumerator DelayInLoading () {
        yield return new WaitForSeconds (1f);
        SceneManager.LoadSceneAsync ("GamePlay");
    }
}
