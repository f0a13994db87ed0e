using UnityEngine;

/// <summary>
/// The hero's Animator: the pick-up flag, and the controller used while carrying a person.
/// </summary>
public class HeroCtrl : MonoBehaviour {

	public Animator heroAnimator;
	public RuntimeAnimatorController carryingPersonController;

	public void SetPickUpAnimValue(bool check)
	{
		heroAnimator.SetBool ("PickUp", check);
	}

	public void ChangeAnimator()
	{
		heroAnimator.runtimeAnimatorController = carryingPersonController;
	}
}
