using UnityEngine;

public class TutorialWalkPoint : MonoBehaviour {
    //! boolean just to run the script once
    bool once;
    //! TutorialHandler Script reference
    public TutorialHandler tutorialHandler;
    //! To check if level will complete on touching the waypoint
    public bool isLevelComplete;

    /// <summary>
    /// Acts only once per waypoint and only for the Player tag. isLevelComplete chooses between the
    /// final point and ending the joystick step.
    /// </summary>
    void OnTriggerEnter (Collider other) {
        if (other.tag.Equals ("Player") && !once) {
            once = true;
            if (isLevelComplete) {
                tutorialHandler.FinalPointReached ();
            } else {
                tutorialHandler.JoyStickTutorialEnd ();
            }
        }
    }
}
