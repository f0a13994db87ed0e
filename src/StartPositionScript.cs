/*
 * Copies the position and rotation of the current level's first child onto this object on Awake.
 */
using UnityEngine;

public class StartPositionScript : MonoBehaviour {

	public GameObject Levels;
	// Use this for initialization

	private void Awake()
	{
        // Levels must have a child at index currentLevel, and that child must have its own child.
        transform.position = Levels.transform.GetChild(GameConstants.currentLevel).GetChild(0).transform.position;
        transform.rotation = Levels.transform.GetChild(GameConstants.currentLevel).GetChild(0).transform.rotation;
    }
}
