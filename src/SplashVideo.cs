/*
 * Plays a full-screen splash movie at startup, then loads the scene named by sceneToLoad.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SplashVideo : MonoBehaviour
{
    public string sceneToLoad;
    
    void Start()
    {
        Handheld.PlayFullScreenMovie("PELDERIX.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);

        // Reached after the movie ends or input cancels it, because playback pauses Unity on
        // handheld devices.
        SceneManager.LoadScene(sceneToLoad);

        Debug.Log("Loading..." + sceneToLoad);

    }
}
