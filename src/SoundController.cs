/*
 * Plays the scene's sound effects as one-shots through the AudioSource on its own object. Start
 * publishes the instance as Static and caches that source, so the play methods work only after
 * Start has run.
 */
using UnityEngine;

public class SoundController : MonoBehaviour {

	public static SoundController Static;

	public AudioClip hurtSound;
	public AudioClip clickSound;
	public AudioClip singleJumpSound;
	public AudioClip attack1Sound;
	public AudioClip weaponThrowSound;
	public AudioClip coinHitSound;
	public AudioClip pickUpSound;

	/// <summary>
	/// This stays null until Start, so a play call made before then throws.
	/// </summary>
	AudioSource thisAudio;

	void Start () {

		Static = this;
		thisAudio = GetComponent<AudioSource> ();

	}

	public void Playhurt () {

		thisAudio.PlayOneShot (hurtSound);
	}

	public void PlayClickSound () {

		thisAudio.PlayOneShot (clickSound);
	}

	public void PlaySingleJumpSound () {

		thisAudio.PlayOneShot (singleJumpSound);
	}

	public void PlayAttack1 () {

		thisAudio.PlayOneShot (attack1Sound);
	}

	public void playWeaponThrow () {

		thisAudio.PlayOneShot (weaponThrowSound);
	}

	public void playCoinHit () {

		thisAudio.PlayOneShot (coinHitSound);
	}

	public void playPickUp () {

		thisAudio.PlayOneShot (pickUpSound);
	}

}
