/*
 * Runs the in-game HUD and menus, and through staticInstance acts as the shared score keeper that
 * Enemy and PlayerController update. Start finds the player and game controller, then fits the
 * orthographic camera and the HUD anchors to the screen aspect. Each Update handles the Escape
 * pause toggle and refreshes the health bar, weapon button looks and counters. It then raycasts
 * mouse presses and releases onto buttons, found by collider name: presses set flags that
 * PlayerController consumes, and releases run the menu actions. GameEnd switches to the score
 * board, counts its totals up with iTween and saves the coins.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class InGameUI : MonoBehaviour {


	public Camera mainCam;
	public string hitObjName;

	public int coins;
	public int kills;
	public int kunai;
	public int shuriken;
	public int score;
	public int InGameKills;

	public int finalCoinsToDispaly;
	public int finalKillsToDispaly;
	public int finalScoreToDispaly;

	public TextMesh coinsCountText;

	public TextMesh kunaiCountText;
	public TextMesh shurikenCountText;

	public TextMesh finalCoinsCountTxt;
	public TextMesh finalKillsCountTxt;
	public TextMesh finalScoreCountTxt;

	public TextMesh InGameKillsTxt;

	public GameObject ResumeMenu;
	public GameObject pauseBtn;
	public GameObject scoreBoardMenu;
	public GameObject InScoreBoardMenu;


	public GameObject kunaiBtn;
	public GameObject shurikenBtn;
	public GameObject swordBtn;
	public GameObject jumpBtn;
	public GameObject health;
	public GameObject inGameCoinsDisplay;
	public GameObject inGameKunaiDisplay;
	public GameObject inGameShurikenDisplay;
	public GameObject killForPunchScale;
	public GameObject inGameKillsTxtDisplay;

	public GameObject blood;
	public GameObject cameraForShake;



	public Renderer resumeBtnRender,homeBtnRender,retryBtnRender,JumpBtnRender,kunaiBtnRender,
						shurikenBtnRender ,swordBtnRender;

	/// <summary>
	/// Texture index 0 is the normal look and index 1 the pressed look. The kunai and shuriken
	/// arrays also need index 2, the locked look shown when out of ammo.
	/// </summary>
	public Texture[] resumeBtnTexture,homeBtnTexture,retryBtnTexture,JumpBtnTexture,
						kunaiBtnTexture,shurikenBtnTexture,swordBtnTexture;

	public PlayerController playerControllerChild;
	public GameController gameControllerChild;

	/// <summary>
	/// Set when a button is pressed, then read and cleared by PlayerController, which turns each
	/// flag into a jump or an attack.
	/// </summary>
	public bool isJump,  isKunaiAttack,  isShurikenAttack  ,isSwordAttack;

	public Transform healthScaler;

	public Transform bloodPosition;
	/// <summary>
	/// Assigned in Start. Enemy and PlayerController reach the counters, the health bar and the
	/// effects through it.
	/// </summary>
	public static InGameUI staticInstance;
	public Transform lowerAnchor;
	public Transform upperAnchor;


	static Dictionary<String , int> dic;
	static Dictionary<String , int > Coinsbd;
	float healthCount;
	float materialCutoff;
	Ray rayObj;
	RaycastHit hitObject;

	/// <summary>
	/// Raised by fireADD with a null sender and null arguments. Nothing is raised if no handler is
	/// attached.
	/// </summary>
	public static EventHandler showAD;

	void Start () {


		playerControllerChild = GameObject.Find ("Player").GetComponent<PlayerController>();
		gameControllerChild = GameObject.Find ("GameController").GetComponent<GameController> ();
		staticInstance = this;


		// Aspect is width over height. 5:4 (1.25) gets the largest view and anchors pushed out 1.5
		// units, 16:9 (about 1.78) gets size 5.2 and 0.3, and anything between, such as 4:3, gets
		// 6 and 1.
		if (Camera.main.aspect <= 1.25f) {


			mainCam.orthographicSize = 6.5f;

			lowerAnchor.Translate (0.0f,-1.5f,0.0f);
			upperAnchor.Translate (0.0f,1.5f,0.0f);

		} else if (Camera.main.aspect >= 1.5f) {
		
			mainCam.orthographicSize = 5.2f;

			lowerAnchor.Translate (0.0f,-0.3f,0.0f);
			upperAnchor.Translate (0.0f,0.3f,0.0f);

		} else {

			mainCam.orthographicSize = 6f;

			lowerAnchor.Translate (0.0f,-1f,0.0f);
			upperAnchor.Translate (0.0f,1f,0.0f);


		}



		Debug.Log ("current screen aspect " + Camera.main.aspect);

	}

	void finalCaliculation () {

		// Counts the score-board figures up from 0 over 2 seconds: score starts at 1 s, coins at
		// 1.5 s and kills at 2 s. The update callbacks only store the value, and Update writes it
		// into the text meshes.
		iTween.ValueTo(gameObject,iTween.Hash("delay",1.5f, "from" ,0 , "to" , coins ,"time" , 2.0f, "onupdate",
			"onUpdateCoinsCount","onstarttarget" , gameObject));

		iTween.ValueTo(gameObject,iTween.Hash("delay",2f, "from" ,0 , "to" , kills ,"time" , 2.0f, "onupdate",
			"onUpdateKillsCount","onstarttarget" , gameObject));

		iTween.ValueTo(gameObject,iTween.Hash("delay",1f, "from" ,0 , "to" , score ,"time" , 2.0f, "onupdate",
			"onUpdateScoreCount","onstarttarget" , gameObject));


		// Adds this run's coins to the total kept across sessions.
		PlayerPrefs.SetInt ("TotalCoins", PlayerPrefs.GetInt ("TotalCoins", 0) + coins);

	}



	void onUpdateCoinsCount (int Coinsvalue) {

		finalCoinsToDispaly = Coinsvalue; 

	}


	void onUpdateKillsCount (int Killsvalue) {

		finalKillsToDispaly = Killsvalue; 
	}


	void onUpdateScoreCount (int Scorevalue) {

		finalScoreToDispaly = Scorevalue; 

	}




	/// <summary>
	/// Hides the HUD, shows the score board, slides the inner panel into place after a 4 second
	/// delay, and raises showAD 3 seconds later through Invoke.
	/// </summary>
	public void GameEnd () {
		AdsManager.Instance.ShowAdmobInterstitial ();

			finalCaliculation ();
			DisableUiGameEnd ();
			scoreBoardMenu.SetActive (true);
			iTween.MoveTo (InScoreBoardMenu, iTween.Hash ("islocal", true, "position", new Vector3(0.0f, -0.5f, 0f), "delay", 4.0f, "time", 0.5f,"oncomplete" , 
			"finalCaliculation" , "onstarttarget" , gameObject));
			Invoke ("fireADD", 3);



	}


	void fireADD() {
		if (showAD != null) {
			showAD (null, null);
		}
	}




	// Update is called once per frame
	void Update () {

		// Escape toggles pause. A TimeScale above 0 is paused by setting it to 0; otherwise play
		// resumes at 1.5, the same value used by the resume and retry buttons.
		if(Input.GetKeyDown(KeyCode.Escape)){

			if (gameControllerChild.TimeScale > 0.0f) {

				gameControllerChild.TimeScale = 0.0f;
				ResumeMenu.SetActive (true);
				pauseBtn.SetActive (false);
				DisableUi ();

			} else {

				ResumeMenu.SetActive (false);
				pauseBtn.SetActive (true);
				EnableUi ();
				gameControllerChild.TimeScale = 1.5f;

			}


		}
		
		// The HUD refresh runs every frame, including while paused, so the counters and the health
		// bar keep tracking the shared values.
		UpdateHealth ();

		LockWaponsTexture ();

		coinsCountText.text = coins.ToString ();

		kunaiCountText.text = playerControllerChild.numberOfKunai.ToString ();
		shurikenCountText.text = playerControllerChild.numberOfShuriken.ToString ();

		InGameKillsTxt.text = InGameKills.ToString ();

		finalCoinsCountTxt.text = "Coins : " + finalCoinsToDispaly.ToString ();
		finalKillsCountTxt.text = "Kills : " + finalKillsToDispaly.ToString ();
		finalScoreCountTxt.text = "Score : " + finalScoreToDispaly.ToString ();


		// Press phase: the raycast finds a button by collider name and shows its pressed texture.
		// Gameplay buttons also set a flag, and kunai and shuriken react only while the player has
		// ammo.
		if (Input.GetKeyDown (KeyCode.Mouse0)) {

			rayObj = mainCam.ScreenPointToRay (Input.mousePosition);


			if (Physics.Raycast (rayObj, out hitObject)) {

				hitObjName = 
					hitObject.collider.name;

				switch (hitObjName) {

				case "ResumeBtn":


					SoundController.Static.PlayClickSound ();
					resumeBtnRender.material.mainTexture = resumeBtnTexture [1];
					break;

				case "PauseBtn":
					SoundController.Static.PlayClickSound ();

					break;

				case "HomeBtn":
					SoundController.Static.PlayClickSound ();
					homeBtnRender.material.mainTexture = homeBtnTexture [1];

					break;

				case "RetryBtn":
					SoundController.Static.PlayClickSound ();

					retryBtnRender.material.mainTexture = retryBtnTexture [1];

					break;

				case "JumpBtn":

					JumpBtnRender.material.mainTexture = JumpBtnTexture [1];

					isJump = true;

					break;


				case "kunaiBtn":

					if (playerControllerChild.numberOfKunai > 0) {
						
						// This pressed texture lasts only until the next Update, where
						// LockWaponsTexture puts back texture 0 or 2.
						kunaiBtnRender.material.mainTexture = kunaiBtnTexture [1];
						isKunaiAttack = true;

					}

					break;


				case "shurikenBtn":

					if (playerControllerChild.numberOfShuriken > 0) {

						shurikenBtnRender.material.mainTexture = shurikenBtnTexture [1];
						isShurikenAttack = true;
					}

					break;


				case "SwordBtn":

					swordBtnRender.material.mainTexture = swordBtnTexture [1];
					isSwordAttack = true;

					break;

				}


			}
		}


	
			// Release phase: textures return to normal first. The menu action runs only if the
			// release lands on a button, so a press released away from every button does nothing.
			if (Input.GetKeyUp (KeyCode.Mouse0)) {



				OriginalTextures ();

				rayObj = mainCam.ScreenPointToRay (Input.mousePosition);


				if (Physics.Raycast (rayObj, out hitObject)) {


					hitObjName = 
						hitObject.collider.name;


					switch (hitObjName) {

					case "ResumeBtn":

						ResumeMenu.SetActive (false);
						pauseBtn.SetActive (true);
						EnableUi ();
						gameControllerChild.TimeScale = 1.5f;

						break;

					case "PauseBtn":

						print ("Pause Button Pressed");

						// This button only pauses. Resuming is left to ResumeBtn, because the
						// pause button is hidden while paused.
						if (gameControllerChild.TimeScale > 0.0f) {

							gameControllerChild.TimeScale = 0.0f;
							ResumeMenu.SetActive (true);
							pauseBtn.SetActive (false);
							DisableUi ();


						}
						break;

					case "HomeBtn":

							Application.LoadLevelAsync ("Home");

						break;

					case "RetryBtn":

							gameControllerChild.TimeScale = 1.5f;
							Application.LoadLevel ("GamePlay");

						break;

					case "JumpBtn":


						break;


					case "kunaiBtn":


						break;


					case "shurikenBtn":


						break;


					case "SwordBtn":

						break;


					}

				




				}



			
		}



	} 

	/// <summary>
	/// Kunai and shuriken are left out because LockWaponsTexture sets their textures every frame.
	/// </summary>
	void OriginalTextures(){

		resumeBtnRender.material.mainTexture = resumeBtnTexture [0];
		homeBtnRender.material.mainTexture = homeBtnTexture [0];
		retryBtnRender.material.mainTexture = retryBtnTexture [0];
		swordBtnRender.material.mainTexture = swordBtnTexture [0];
		JumpBtnRender.material.mainTexture = JumpBtnTexture [0];


	}


	/// <summary>
	/// Shows index 2, the locked look, when the player has no ammo of that kind, and index 0
	/// otherwise.
	/// </summary>
	void LockWaponsTexture(){


		if ( playerControllerChild.numberOfShuriken <= 0 ) {

			shurikenBtnRender.material.mainTexture = shurikenBtnTexture [2];

		} else {


			shurikenBtnRender.material.mainTexture = shurikenBtnTexture [0];


		}

		if (playerControllerChild.numberOfKunai <= 0) {

			kunaiBtnRender.material.mainTexture = kunaiBtnTexture [2];


		} else {


			kunaiBtnRender.material.mainTexture = kunaiBtnTexture [0];


		}

	}

	/// <summary>
	/// Unlike DisableUi, this also hides the pause button and the resume menu, so neither can be
	/// used on the score board.
	/// </summary>
	void DisableUiGameEnd () {

		pauseBtn.SetActive (false);
		ResumeMenu.SetActive (false);
		kunaiBtn.SetActive (false);
		shurikenBtn.SetActive (false);
		swordBtn.SetActive (false);
		jumpBtn.SetActive (false);
		health.SetActive (false);
		inGameCoinsDisplay.SetActive (false);
		inGameKunaiDisplay.SetActive (false);
		inGameShurikenDisplay.SetActive (false);
		inGameKillsTxtDisplay.SetActive (false);


	}


	void DisableUi () {

		kunaiBtn.SetActive (false);
		shurikenBtn.SetActive (false);
		swordBtn.SetActive (false);
		jumpBtn.SetActive (false);
		health.SetActive (false);
		inGameCoinsDisplay.SetActive (false);
		inGameKunaiDisplay.SetActive (false);
		inGameShurikenDisplay.SetActive (false);
		inGameKillsTxtDisplay.SetActive (false);

		}



	void EnableUi () {

		kunaiBtn.SetActive (true);
		shurikenBtn.SetActive (true);
		swordBtn.SetActive (true);
		jumpBtn.SetActive (true);
		health.SetActive (true);
		inGameCoinsDisplay.SetActive (true);
		inGameKunaiDisplay.SetActive (true);
		inGameShurikenDisplay.SetActive (true);
		inGameKillsTxtDisplay.SetActive (true);

	}


	public void PunchScaleForKills () {

		iTween.PunchScale (killForPunchScale, iTween.Hash ("amount" , new Vector3 (0.5f, 1f, 0f) , "time" , 1f , "easetype" , iTween.EaseType.easeInBounce));
	}

	public void UpdateHealth () {

		// Maps health 0 to 100 onto a bar width of 0 to 1, so 70 gives 0.7. Each call moves the x
		// scale Time.deltaTime*3 of the way toward that width, so the bar slides rather than
		// jumps.
		healthCount	= PlayerController.playerHealthCount / 100;
		healthScaler.localScale = new Vector3 ( Mathf.Lerp (healthScaler.localScale.x, healthCount,Time.deltaTime * 3f), 1, 1);


	}

	public void showBloodMarks () {

		// Fades the blood overlay in over 0.3 s, then FadeOut on this object fades it out over 0.2
		// s, while the main camera shakes for 0.2 s.
		iTween.FadeTo(blood , iTween.Hash ("alpha" , 1 , "time" ,0.3f , "oncomplete" , "FadeOut" , "oncompletetarget", gameObject));
		iTween.ShakePosition (Camera.main.gameObject, new Vector3(1f,1f,1f), 0.2f);

	}

	public void FadeOut() {

		iTween.FadeTo(blood , iTween.Hash ("alpha" , 0 , "time" ,0.2f ));
	}



}
