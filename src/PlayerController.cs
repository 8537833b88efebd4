/*
 * Runs the player as a state machine over the static presentPlayerState, drawing each state as a
 * flip-book of textures on playerMaterial. Commands come from the B, N and Space keys or from
 * flags that InGameUI sets on button presses; each flag is cleared here once taken. Sword,
 * shuriken and kunai attacks spawn an object at shootingTarget partway through the attack
 * animation, and the thrown weapons use up ammo. Ground collisions re-enable jumping. Triggers
 * from enemies, coins and pickups change health, InGameUI's coins and ammo, and health at or below
 * 0 calls InGameUI.GameEnd and destroys the player.
 */
using System;
using UnityEngine;

public class PlayerController : MonoBehaviour {


	public Texture[] runTextures;
	public Texture[] jumpTexture;
	public Texture[] attackTexture;

	public Material playerMaterial;


	public float textureSlideCounter;
	public float runAnimationSpeed;
	public float jumpAnimatedSpeed;

	public float AttackAnimSpeed;



	//Attack Variables
	public Transform shootingTarget;

	public GameObject shuriken;

	public GameObject kunai;

	bool canShoot = true;

	public int numberOfShuriken;

	public int numberOfKunai;

	bool canShoot1 = true;

	bool canShoot2 = true;


	public InGameUI InGameUiChild;

	public GameController gameControllerInstance;

	public bool canJump;

	public enum playerStates { run, jump, ideal, attack1, attack2, attack3, dead };

	public static playerStates presentPlayerState;

	/// <summary>
	/// Static, like presentPlayerState, so other scripts can read it without a reference. Statics
	/// outlive a scene reload such as Retry, which is why Start resets both.
	/// </summary>
	public static float playerHealthCount = 100.0f;

	void Start () {

		playerHealthCount = 100.0f;
		numberOfKunai = 0;
		numberOfShuriken = 0;
		textureSlideCounter = 0.0f;
		InGameUiChild = InGameUI.staticInstance;
		presentPlayerState = playerStates.run;
		gameControllerInstance = GameObject.Find ("GameController").GetComponent<GameController>();

	}


	
	// Update is called once per frame

	void Update () {

		// While TimeScale is below 1, which includes 0 when paused, input, animation and attacks
		// are all frozen.
		if (gameControllerInstance != null && gameControllerInstance.TimeScale < 1f) {

			return;
		
		}

		// The sword cannot restart itself or interrupt a jump, but the shuriken and kunai checks
		// below have no such guard. Later checks win: if both weapon flags are set in one frame
		// the state ends as attack3, and a jump overrides both.
		if (InGameUiChild.isSwordAttack == true && presentPlayerState != playerStates.attack1 && 
			presentPlayerState != playerStates.jump) {

			presentPlayerState = playerStates.attack1;
			canShoot = true;
			textureSlideCounter = 0;
			InGameUiChild.isSwordAttack = false;
		}

		if (Input.GetKeyDown(KeyCode.B) || InGameUiChild.isShurikenAttack == true) {

			presentPlayerState = playerStates.attack2;

			canShoot1 = true;
			textureSlideCounter = 0;
			InGameUiChild.isShurikenAttack = false;

		
		}


		if (Input.GetKeyDown(KeyCode.N) || InGameUiChild.isKunaiAttack == true) {

			presentPlayerState = playerStates.attack3;

			canShoot2 = true;
			textureSlideCounter = 0;
			InGameUiChild.isKunaiAttack = false;
		}


		// A jump needs canJump, which only ground contact restores. It mutes the running audio
		// until landing and costs 2 health.
		if ((Input.GetKeyDown (KeyCode.Space) && canJump == true) || (InGameUiChild.isJump == true && canJump == true)) {
			
			rigidbody.AddForce (Vector3.up * 500);
			presentPlayerState = playerStates.jump;
			InGameUiChild.isJump = false;
			canJump = false;
			audio.volume = 0;
			SoundController.Static.PlaySingleJumpSound ();
			playerHealthCount = playerHealthCount - 2.0f;
			InGameUiChild.UpdateHealth ();


		}


		switch (presentPlayerState) {
		case playerStates.run:

			RunAnimation ();

			break;

		case playerStates.jump:

			JumpAnimation ();
			break;

		case playerStates.attack1:

			Attack1Animation ();
			break;

		case playerStates.attack2:

			Attack2Animation ();
			break;

		case playerStates.attack3:

			Attack3Animation ();
			break;

		}


	}

	void RunAnimation() {


		// A looping frame counter, as in Enemy: it resets before indexing, so the rounded index
		// stays within the array.
		if (textureSlideCounter > runTextures.Length - 1) {

			textureSlideCounter = 0;

		}

		playerMaterial.mainTexture = runTextures [Mathf.RoundToInt (textureSlideCounter)];
		textureSlideCounter = textureSlideCounter + runAnimationSpeed * Time.deltaTime;

	}


	void JumpAnimation () {

		if (textureSlideCounter > jumpTexture.Length - 1) {

			textureSlideCounter = 0;

		}

		playerMaterial.mainTexture = jumpTexture [Mathf.RoundToInt (textureSlideCounter)];
		textureSlideCounter = textureSlideCounter + jumpAnimatedSpeed * Time.deltaTime;
	}


	void Attack1Animation () {

		// Attack animations play once and hand back to run when the counter passes the last frame.
		// The spawn happens on the frame the counter reaches 3. With four or more frames the
		// counter always gets there first, and the canShoot flags, reset when the attack starts,
		// allow one spawn per attack.
		if (textureSlideCounter > attackTexture.Length - 1) {

			presentPlayerState = playerStates.run;

		} else {
			
			playerMaterial.mainTexture = attackTexture [Mathf.RoundToInt (textureSlideCounter)];

			textureSlideCounter = textureSlideCounter + AttackAnimSpeed * Time.deltaTime;

			if (textureSlideCounter >= 3.0f && canShoot == true) {

				canShoot = false;

				// The sword reuses the shuriken prefab as an invisible object at the shooting
				// point that is destroyed after 0.1 seconds.
				GameObject TempObj = Instantiate (shuriken, shootingTarget.position, shootingTarget.rotation) as GameObject;
				SoundController.Static.PlayAttack1 ();

				canShoot = false;

				Destroy (TempObj, 0.1f);
				TempObj.GetComponent<Renderer>().enabled = false;

			}

		}

	}


	void Attack2Animation () {

		if (textureSlideCounter > attackTexture.Length - 1) {

			presentPlayerState = playerStates.run;

		} else {
			
			playerMaterial.mainTexture = attackTexture [Mathf.RoundToInt (textureSlideCounter)];

			textureSlideCounter = textureSlideCounter + AttackAnimSpeed * Time.deltaTime;

			// With no shuriken the animation still plays but nothing is thrown. The B key reaches
			// this point even when the button is locked.
			if (textureSlideCounter >= 3.0f && canShoot1 == true && numberOfShuriken > 0) {


				canShoot1 = false;

				Instantiate (shuriken, shootingTarget.position, shootingTarget.rotation);

				numberOfShuriken--;
				SoundController.Static.playWeaponThrow ();



				canShoot1 = false;

			}

		}

	}



	void Attack3Animation () {

		if (textureSlideCounter > attackTexture.Length - 1) {

			presentPlayerState = playerStates.run;

		} else {
			
			playerMaterial.mainTexture = attackTexture [Mathf.RoundToInt (textureSlideCounter)];

			textureSlideCounter = textureSlideCounter + AttackAnimSpeed * Time.deltaTime;

			if (textureSlideCounter >= 3.0f && canShoot2 == true && numberOfKunai > 0) {


				canShoot2 = false;

				Instantiate (kunai, shootingTarget.position, shootingTarget.rotation);


				numberOfKunai--;
				SoundController.Static.playWeaponThrow ();

			}
		
		}

	}

	void OnCollisionEnter (Collision incoming) {

		string tempName = incoming.collider.name ;


		// Landing on a groundCollider ends a jump, allows the next one and restores the audio
		// volume.
		if (tempName.Contains ("groundCollider")) {


			if (presentPlayerState == playerStates.jump) {
								
				presentPlayerState = playerStates.run;
			}
			canJump = true;
			audio.volume = 1;


		}


	}




	void OnTriggerEnter(Collider incoming){


		// Enemy contact hurts only while running; in other states the enemy's own trigger kills it
		// instead. Each hit costs 30 health and resets the on-screen kill count.
		if (incoming.collider.name.Contains ("Enemy") && presentPlayerState == playerStates.run) {

			playerHealthCount = playerHealthCount - 30f;
			InGameUiChild.UpdateHealth ();
			InGameUiChild.showBloodMarks ();
			InGameUiChild.InGameKills = 0;

		} 

		// This is checked on every trigger, not only on enemy hits. From 100 health, four running
		// hits reach -20 and end the game, and fewer are needed if jumps have each cost 2.
		if (playerHealthCount <= 0.0f) {

			InGameUiChild.GameEnd ();
			presentPlayerState = playerStates.dead;
			audio.Stop ();

			Destroy (gameObject);

		}

		if (incoming.tag.Contains ("Coins")) {

			InGameUiChild.coins = InGameUiChild.coins + 1;
			SoundController.Static.playCoinHit ();
			Destroy (incoming.gameObject);

		} else if (incoming.name.Contains ("KunaiPickUp")) {

			// Pickup amounts come from saved preferences, with defaults of 2 kunai and 5 shuriken.
			numberOfKunai = numberOfKunai + PlayerPrefs.GetInt("kunaiCount", 2);
			SoundController.Static.playPickUp ();
			Destroy (incoming.gameObject);

		} else if (incoming.name.Contains ("ShurikenPickUp")) {

			numberOfShuriken = numberOfShuriken + PlayerPrefs.GetInt("shurikenCount", 5);
			SoundController.Static.playPickUp ();
			Destroy (incoming.gameObject);

		}

	}

}
