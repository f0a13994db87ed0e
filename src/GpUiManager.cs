using UnityEngine;

/// <summary>
/// Gameplay UI: a robot move button tells listeners the animation state to play.
/// </summary>
public class GpUiManager : MonoBehaviour {

	public delegate void RobotAnimPressed(string animState);
	public static event RobotAnimPressed OnRobotAnimPressed;

	public void RobotAnimButtonClicked(string animState)
	{
		if (OnRobotAnimPressed != null) {
			OnRobotAnimPressed (animState);
		}
	}
}
