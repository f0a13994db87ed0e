/*
 * Holds one AudioSource for each music track, cut scene and effect, and gives each source a method
 * that plays it or stops it. The first instance to run Awake becomes the static instance and is
 * marked to outlive scene loads. A later instance is neither registered nor kept. Music and cut
 * scenes have Set methods that take a bool and go through SetSound, while the one-shot effects
 * have only Play methods.
 */
using UnityEngine;

/// <summary>
/// Music and sound effects, one AudioSource each; the first instance is kept across scenes.
/// </summary>
public class SoundManager : MonoBehaviour {

	/// <summary>
	/// Set by the first SoundManager to run Awake and never cleared here, so it keeps pointing at
	/// that object across scene loads.
	/// </summary>
	public static SoundManager instance;

	public AudioSource mainMenuMusic;
	public AudioSource selectionScreenMusic;
	public AudioSource gpMusic;
	public AudioSource cutScene1;
	public AudioSource cutScene2;
	public AudioSource cutScene4;
	public AudioSource cutScene6;
	public AudioSource cutScene7;
	public AudioSource cutScene8;
	public AudioSource cutScene9;
	public AudioSource rocketFiredSound;
	public AudioSource miniGunFiredSound;
	public AudioSource buttonClickSound;
	public AudioSource dialogueBoxSound;
	public AudioSource deathSound;
	public AudioSource ouchSound;
	public AudioSource blastSound;

	/// <summary>
	/// A later SoundManager stays in its scene but is neither registered nor marked to survive
	/// loads, so the next load removes it.
	/// </summary>
	void Awake () {
		if (instance == null) {
			instance = this;
			DontDestroyOnLoad (gameObject);
		}
	}

	/// <summary>
	/// Plays the source when check is true and stops it when false.
	/// </summary>
	void SetSound (AudioSource source, bool check) {
		if (check) {
			source.Play ();
		} else {
			source.Stop ();
		}
	}

	public void SetMainMenuMusic (bool check) { SetSound (mainMenuMusic, check); }
	public void SetSelectionScreenMusic (bool check) { SetSound (selectionScreenMusic, check); }
	public void SetGp (bool check) { SetSound (gpMusic, check); }
	public void SetCutScene1 (bool check) { SetSound (cutScene1, check); }
	public void SetCutScene2 (bool check) { SetSound (cutScene2, check); }
	public void SetCutScene4 (bool check) { SetSound (cutScene4, check); }
	public void SetCutScene6 (bool check) { SetSound (cutScene6, check); }
	public void SetCutScene7 (bool check) { SetSound (cutScene7, check); }
	public void SetCutScene8 (bool check) { SetSound (cutScene8, check); }
	public void SetCutScene9 (bool check) { SetSound (cutScene9, check); }
	public void SetRocketFiredSound (bool check) { SetSound (rocketFiredSound, check); }
	public void SetMiniGunFiredSound (bool check) { SetSound (miniGunFiredSound, check); }

	/// <summary>
	/// The one-shot effects have only Play methods, and nothing here stops them.
	/// </summary>
	public void PlayButtonClickSound () { buttonClickSound.Play (); }
	public void PlayDialogueBoxSound () { dialogueBoxSound.Play (); }
	public void PlayDeathSound () { deathSound.Play (); }
	public void PlayOuchSound () { ouchSound.Play (); }
	public void PlayBlastSound () { blastSound.Play (); }
}
