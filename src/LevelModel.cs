/*
 * Holds the per-level settings that LevelHandler reads from each level's child object when the
 * level starts.
 */
using UnityEngine;

public class LevelModel : MonoBehaviour {

	public bool isShootingLevel;
	public bool isRescueLevel;
    public string objectiveText;
	public Transform startPosition;
	public Transform pickingPosition;
	public int criminalCount;
	public bool isDualLevel;
}
