/*
 * Build creates every object of the GamePlay scene in one pass and assigns each one to the field
 * of the script that uses it. Make underlies all the helpers: it names, parents and places an
 * object, and its width and height become the x and y scale. Moving, Button and Text build on Make
 * to produce scrolling prefabs, tappable buttons and labels.
 */
using System.Linq;
using UnityEngine;

// What the GamePlay scene file held, built in code: camera, HUD and menus, ground, player, game controller
// with its prefabs, sound controller. Art and sounds are blank placeholders named after what they show.
public static class GamePlayScene {

	public static void Build () {

		// Camera.main finds the camera by this tag. Its z of -10 is lower than that of any other
		// object, which all lie between -6 and 0.
		GameObject cameraObj = Make ("Main Camera", null, 0, 0, -10, 1, 1);
		cameraObj.tag = "MainCamera";

		// The InGameUI object is created before the player's, whose Start reads InGameUI.staticInstance.
		InGameUI ui = new GameObject ("InGameUI").AddComponent<InGameUI> ();
		ui.mainCam = cameraObj.AddComponent<Camera> ();
		// At 4.2 units below and above the centre, the anchors stay inside the default
		// orthographic half-height of 5. Their z of -5 puts their buttons ahead of the world at z
		// 0 for a raycast.
		ui.lowerAnchor = Make ("lowerAnchor", null, 0, -4.2f, -5, 1, 1).transform;
		ui.upperAnchor = Make ("upperAnchor", null, 0, 4.2f, -5, 1, 1).transform;

		// The bottom-row buttons step 1.7 units left from x 7.5. Each takes two textures named
		// after it, or three where the last argument is 3, as shurikenBtn0 to shurikenBtn2.
		ui.jumpBtn = Button ("JumpBtn", ui.lowerAnchor, 7.5f, 0, out ui.JumpBtnRender, out ui.JumpBtnTexture);
		ui.swordBtn = Button ("SwordBtn", ui.lowerAnchor, 5.8f, 0, out ui.swordBtnRender, out ui.swordBtnTexture);
		ui.shurikenBtn = Button ("shurikenBtn", ui.lowerAnchor, 4.1f, 0, out ui.shurikenBtnRender, out ui.shurikenBtnTexture, 3);
		ui.kunaiBtn = Button ("kunaiBtn", ui.lowerAnchor, 2.4f, 0, out ui.kunaiBtnRender, out ui.kunaiBtnTexture, 3);
		ui.pauseBtn = Button ("PauseBtn", ui.upperAnchor, 7.5f, 0, out _, out _);

		ui.health = Make ("health", ui.upperAnchor, -7, 0, 0, 1, 1);
		ui.healthScaler = Make ("healthBar", ui.health.transform, 0, 0, 0, 1, 1).transform;
		ui.healthScaler.gameObject.AddComponent<Renderer> ();
		ui.coinsCountText = Text ("coinsCount", ui.upperAnchor, -4, 0);
		ui.kunaiCountText = Text ("kunaiCount", ui.upperAnchor, -2, 0);
		ui.shurikenCountText = Text ("shurikenCount", ui.upperAnchor, 0, 0);
		ui.InGameKillsTxt = Text ("killsCount", ui.upperAnchor, 3, 0);
		ui.inGameCoinsDisplay = ui.coinsCountText.gameObject;
		ui.inGameKunaiDisplay = ui.kunaiCountText.gameObject;
		ui.inGameShurikenDisplay = ui.shurikenCountText.gameObject;
		ui.inGameKillsTxtDisplay = ui.killForPunchScale = ui.InGameKillsTxt.gameObject;

		// HomeBtn and RetryBtn exist in both menus. GameObject.Find returns only active objects,
		// so a name resolves to the button of whichever menu is showing.
		ui.ResumeMenu = Make ("ResumeMenu", null, 0, 0, -6, 1, 1);
		Button ("ResumeBtn", ui.ResumeMenu.transform, 0, 1.5f, out ui.resumeBtnRender, out ui.resumeBtnTexture);
		Button ("HomeBtn", ui.ResumeMenu.transform, -2, -1, out ui.homeBtnRender, out ui.homeBtnTexture);
		Button ("RetryBtn", ui.ResumeMenu.transform, 2, -1, out ui.retryBtnRender, out ui.retryBtnTexture);
		ui.ResumeMenu.SetActive (false);

		// The scoreboard waits above the screen until it slides in.
		ui.scoreBoardMenu = Make ("scoreBoardMenu", null, 0, 0, -6, 1, 1);
		// A local y of 12 is 7 units past the top edge of a view with a half-height of 5.
		ui.InScoreBoardMenu = Make ("InScoreBoardMenu", ui.scoreBoardMenu.transform, 0, 12, 0, 1, 1);
		ui.finalCoinsCountTxt = Text ("finalCoins", ui.InScoreBoardMenu.transform, 0, 2);
		ui.finalKillsCountTxt = Text ("finalKills", ui.InScoreBoardMenu.transform, 0, 1);
		ui.finalScoreCountTxt = Text ("finalScore", ui.InScoreBoardMenu.transform, 0, 0);
		Button ("HomeBtn", ui.InScoreBoardMenu.transform, -2, -2, out _, out _);
		Button ("RetryBtn", ui.InScoreBoardMenu.transform, 2, -2, out _, out _);
		ui.scoreBoardMenu.SetActive (false);

		// At 20 by 12, the overlay covers the 17.8 by 10 view of a 1280 by 720 screen, and alpha 0
		// keeps it unseen.
		ui.blood = Make ("blood", null, 0, 0, -4, 20, 12);
		ui.blood.AddComponent<Renderer> ().material.color.a = 0;

		// The ground's top is -4.5 + 0.5 = -4, the same as the bottom of the player (y -2.5,
		// height 3). Gravity's first step therefore pushes the player just into the ground, and
		// the physics pass sets it back on top.
		GameObject ground = Make ("groundCollider", null, 0, -4.5f, 0, 40, 1);
		ground.AddComponent<Collider> ();

		GameObject playerObj = Make ("Player", null, -6, -2.5f, 0, 2, 3);
		playerObj.tag = "Player";
		PlayerController player = playerObj.AddComponent<PlayerController> ();
		player.playerMaterial = playerObj.AddComponent<Renderer> ().material;
		playerObj.AddComponent<Collider> ();
		playerObj.AddComponent<Rigidbody> ();
		playerObj.AddComponent<AudioSource> ();
		player.runTextures = Textures ("ninjaRun", 5);
		player.jumpTexture = Textures ("ninjaJump", 3);
		player.attackTexture = Textures ("ninjaAttack", 6);
		player.runAnimationSpeed = 10;
		player.jumpAnimatedSpeed = 5;
		player.AttackAnimSpeed = 30;
		player.shootingTarget = Make ("shootingTarget", playerObj.transform, 2, 0, 0, 1, 1).transform;
		// VerticalMovement moves by -speed a second, so -12 sends thrown weapons right at 12 units
		// a second, or 0.2 a frame at time scale 1. The speeds of 1 to 3 below scroll the world
		// left, and the enemy's speed of 0 leaves it standing still.
		player.shuriken = Moving ("Shuriken", -12, 0, 0, 0.5f, 0.5f, true);
		player.shuriken.tag = "shuriken";
		player.kunai = Moving ("Kunai", -12, 0, 0, 1, 0.4f, true);
		player.kunai.tag = "kunai";

		GameController controller = new GameObject ("GameController").AddComponent<GameController> ();
		controller.TimeScale = 1.5f;
		controller.Houses = new[] { Moving ("House", 2, 16, -1.5f, 6, 5, false) };
		controller.backGroundObjs = new[] { Moving ("BackGround", 1, 20, 0, 20, 10, false) };
		controller.coins = new[] { Moving ("Coin", 3, 0, 0, 0.8f, 0.8f, true) };
		controller.coins [0].tag = "Coins";
		controller.pickUps = new[] { Moving ("KunaiPickUp", 3, 0, 0, 1, 1, true), Moving ("ShurikenPickUp", 3, 0, 0, 1, 1, true) };
		GameObject enemy = Moving ("Enemy", 0, 12, -2.5f, 2, 3, true);
		Enemy zombie = enemy.AddComponent<Enemy> ();
		zombie.Zombie1runTextures = Textures ("zombieRun", 6);
		// The renderer added after Engine.Prefab still belongs to the prefab and is copied into
		// each instance.
		zombie.deadEffect = Engine.Prefab (Make ("DeadEffect", null, 0, 0, 0, 2, 1));
		zombie.deadEffect.AddComponent<Renderer> ();
		controller.Enemies = new[] { enemy };

		// The AudioSource is added first because SoundController's Start fetches it from this same
		// object.
		GameObject soundObj = new GameObject ("SoundController");
		soundObj.AddComponent<AudioSource> ();
		SoundController sound = soundObj.AddComponent<SoundController> ();
		sound.hurtSound = Clip ("hurt");
		sound.clickSound = Clip ("click");
		sound.singleJumpSound = Clip ("singleJump");
		sound.attack1Sound = Clip ("attack1");
		sound.weaponThrowSound = Clip ("weaponThrow");
		sound.coinHitSound = Clip ("coinHit");
		sound.pickUpSound = Clip ("pickUp");
	}

	/// <summary>
	/// The parent is set before localPosition, so x, y and z are offsets from the parent; the z
	/// scale is always 1.
	/// </summary>
	static GameObject Make (string name, Transform parent, float x, float y, float z, float width, float height) {

		GameObject obj = new GameObject (name);
		obj.transform.parent = parent;
		obj.transform.localPosition = new Vector3 (x, y, z);
		obj.transform.localScale = new Vector3 (width, height, 1);
		return obj;
	}

	// A prefab that scrolls left at its speed and is destroyed once off-screen.
	static GameObject Moving (string name, float speed, float x, float y, float width, float height, bool trigger) {

		GameObject obj = Engine.Prefab (Make (name, null, x, y, 0, width, height));
		obj.AddComponent<Renderer> ().material.mainTexture = new Texture { name = name };
		obj.AddComponent<VerticalMovement> ().speed = speed;
		obj.AddComponent<DestroyGameObject> ();
		if (trigger) obj.AddComponent<Collider> ().isTrigger = true;
		return obj;
	}

	static GameObject Button (string name, Transform parent, float x, float y, out Renderer render, out Texture[] textures, int count = 2) {

		GameObject obj = Make (name, parent, x, y, 0, 1.5f, 1.5f);
		textures = Textures (name, count);
		render = obj.AddComponent<Renderer> ();
		render.material.mainTexture = textures [0];
		obj.AddComponent<Collider> ().isTrigger = true;
		return obj;
	}

	static TextMesh Text (string name, Transform parent, float x, float y) {

		return Make (name, parent, x, y, 0, 1, 1).AddComponent<TextMesh> ();
	}

	static Texture[] Textures (string name, int count) {

		// Textures ("ninjaRun", 5) gives ninjaRun0 through ninjaRun4.
		return Enumerable.Range (0, count).Select (i => new Texture { name = name + i }).ToArray ();
	}

	static AudioClip Clip (string name) {

		return new AudioClip { name = name };
	}
}
