using UnityEngine;
using System.Collections;

/// <summary>
/// Shakes its transform around where it stood; the intensity falls by shakeDecay every frame and the
/// transform is put back when it reaches zero.
/// </summary>
public class ShakeCamera : MonoBehaviour {

	public float shakeIntensity;
	public float shakeDecay = 0.002f;
	public bool isShakeRunning;

	public void DoShake()
	{
		StartCoroutine (Shake ());
	}

	IEnumerator Shake()
	{
		isShakeRunning = true;
		Vector3 originPosition = transform.position;
		while (shakeIntensity > 0) {
			transform.position = originPosition + Random.insideUnitSphere * shakeIntensity;
			shakeIntensity -= shakeDecay;
			yield return null;
		}
		transform.position = originPosition;
		isShakeRunning = false;
	}
}
