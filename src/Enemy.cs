/*
 * Animates an enemy by cycling its material's main texture through Zombie1runTextures while it is
 * in the run state, at a frame rate tied to a random movement speed chosen in Start. Its trigger
 * handler kills it on contact with a shuriken, a kunai or the player. On a kill it spawns
 * deadEffect, credits the shared InGameUI counters and plays a hurt sound. Contact with the player
 * kills the enemy only when the player is not running, which is the opposite of PlayerController,
 * where the player takes damage only while running.
 */
using UnityEngine;

public class Enemy : MonoBehaviour {

	public Texture[] Zombie1runTextures;
	public Material thisMaterial;
	public float textureSlideCounter;

	public enum enemyStates {  run , dead };

	public GameObject deadEffect;

	public float runAnimationSpeed;

	enemyStates presentEnemyState;
	void Start () {

		thisMaterial = GetComponent<Renderer>().material;
		presentEnemyState = enemyStates.run;

		// Integer Random.Range excludes the upper bound, so speed is 3 to 6. For example, a speed
		// of 4 gives a runAnimationSpeed of 8, or eight frames per second.
		int speed = Random.Range (3, 7);

		GetComponent<VerticalMovement> ().speed = speed;
		runAnimationSpeed = speed * 2;

	}
	
	// Update is called once per frame
	void Update () {
	

		if (presentEnemyState == enemyStates.run) {
			
			RunAnimation ();

		}




	}






	void OnTriggerEnter(Collider incoming){

		string tempName = incoming.GetComponent<Collider> ().tag ;

		if (tempName.Contains ("shuriken")) {

			presentEnemyState = enemyStates.dead;
			Destroy (incoming.gameObject, 0.1f);
			Destroy (gameObject, 0.1f);

			// The effect is dropped a random 0 to 2 units below the enemy and removed after 0.8
			// seconds. Each kill adds 100 score and 2 coins.
			GameObject tempObj = Instantiate (deadEffect, transform.position - new Vector3(0,Random.Range(0.0f,2.0f),0), transform.rotation) as GameObject;

			InGameUI.staticInstance.kills++;
			InGameUI.staticInstance.score = InGameUI.staticInstance.score + 100;
			InGameUI.staticInstance.coins = InGameUI.staticInstance.coins + 2;
			InGameUI.staticInstance.InGameKills++;
			InGameUI.staticInstance.PunchScaleForKills ();

			Destroy (tempObj , 0.8f);
			SoundController.Static.Playhurt ();
			Destroy (gameObject);

		} else if (tempName.Contains ("kunai")) {

			presentEnemyState = enemyStates.dead;

			GameObject tempObj = Instantiate (deadEffect, transform.position - new Vector3(0,Random.Range(0.0f,2.0f),0), transform.rotation) as GameObject;

			InGameUI.staticInstance.kills++;
			InGameUI.staticInstance.score = InGameUI.staticInstance.score + 100;
			InGameUI.staticInstance.coins = InGameUI.staticInstance.coins + 2;
			InGameUI.staticInstance.InGameKills++;
			InGameUI.staticInstance.PunchScaleForKills ();

			Destroy (tempObj , 0.8f);
			SoundController.Static.Playhurt ();
			Destroy (gameObject);

		} else if (tempName.Contains ("Player")) {
			
			
			if(PlayerController.presentPlayerState != PlayerController.playerStates.run){
			

					GameObject tempObj = Instantiate (deadEffect, transform.position - new Vector3(0,2.0f,0), transform.rotation) as GameObject;

					InGameUI.staticInstance.kills++;
					InGameUI.staticInstance.score = InGameUI.staticInstance.score + 100;
					InGameUI.staticInstance.coins = InGameUI.staticInstance.coins + 2;
					InGameUI.staticInstance.InGameKills++;
					InGameUI.staticInstance.PunchScaleForKills ();

					Destroy (tempObj , 0.8f);
					GetComponent<Collider> ().isTrigger = true;
					GetComponent<Renderer> ().enabled = false;
					Destroy (gameObject);
					SoundController.Static.Playhurt ();

				}
		}
		
	}



	public void RunAnimation(){

		// The counter wraps before indexing. With 4 textures, a counter of 3.2 resets to 0 while
		// 2.6 rounds to index 3, so the index stays in range as long as the array holds at least
		// one texture.
		if (textureSlideCounter > Zombie1runTextures.Length - 1) {

			textureSlideCounter = 0;

		}

		thisMaterial.mainTexture = Zombie1runTextures [Mathf.RoundToInt (textureSlideCounter)];
		textureSlideCounter = textureSlideCounter + runAnimationSpeed * Time.deltaTime;

	}




}
