/*
 * Drives the game through Program's helpers, which advance whole Engine frames, then checks the
 * static state on PlayerController and InGameUI.staticInstance along with objects found in the
 * scene. Begin has to come first in each test, because Controller and Player look their objects up
 * by name in the loaded level. Place drops prefabs from GameController's arrays at chosen points
 * to force a hit, a pick-up or an exit from the screen. Screen size, the player statics and
 * PlayerPrefs outlast a test, so tests are kept from running in parallel, and some values are
 * reset or read up front.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static PlayerController;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Each test loads "GamePlay" afresh and keeps its game time short of the first spawned enemy reaching the player.
public class GameTests {

	/// <summary>
	/// Both look the object up again on every access, so they follow a reloaded level; once the
	/// player is gone, Find gives null and Player throws NullReferenceException.
	/// </summary>
	static GameController Controller => GameObject.Find ("GameController").GetComponent<GameController> ();
	static PlayerController Player => GameObject.Find ("Player").GetComponent<PlayerController> ();

	/// <summary>
	/// Play(0.1f) rounds to 6 frames, enough for the level's start-up to run and the first enemy to
	/// appear.
	/// </summary>
	static void Begin () {

		Program.Load ();
		Program.Play (0.1f);
	}

	static GameObject Place (GameObject prefab, float x, float y) {

		return (GameObject)Object.Instantiate (prefab, new Vector3 (x, y, 0), Quaternion.identity);
	}

	/// <summary>
	/// Each row pairs a screen size with the expected camera size and how far the anchors move out
	/// from ±4.2. For example, 1024x768 expects size 6, with anchors at 5.2 and -5.2.
	/// </summary>
	[Theory]
	[InlineData (1280, 1024, 6.5f, 1.5f)]
	[InlineData (1024, 768, 6f, 1f)]
	[InlineData (1280, 720, 5.2f, 0.3f)]
	public void StartFitsTheCameraToTheScreen (int width, int height, float size, float anchorShift) {

		Screen.width = width;
		Screen.height = height;
		Begin ();
		InGameUI ui = InGameUI.staticInstance;

		Assert.Equal (size, Camera.main.orthographicSize);
		// The anchors are compared to three decimals, while the camera size must match exactly.
		Assert.Equal (4.2f + anchorShift, ui.upperAnchor.position.y, 3);
		Assert.Equal (-4.2f - anchorShift, ui.lowerAnchor.position.y, 3);
		Assert.Equal ("0", ui.coinsCountText.text);
		Assert.Equal (100f, playerHealthCount);
		// Restores the 1280x720 size, because Screen's statics carry over into later tests and Tap
		// checks button points against them.
		Screen.width = 1280;
		Screen.height = 720;
	}

	[Fact]
	public void TheWorldSpawnsAndRunsAtTheGameTimeScale () {

		Begin ();
		Enemy first = Object.FindObjectsOfType<Enemy> ().Single ();
		Texture texture = first.thisMaterial.mainTexture;
		float x = first.transform.position.x;
		// 12 frames are enough for the enemy's animation to swap its texture.
		Program.Play (0.2f);
		Assert.NotSame (texture, first.thisMaterial.mainTexture);
		// By now 90 frames have run since loading: enough for three enemies and the scenery
		// clones, not enough for the first enemy to reach the player.
		Program.Play (1.2f);

		Assert.Equal (1.5f, Time.timeScale);
		Assert.True (first.transform.position.x < x);
		Assert.Equal (3, Object.FindObjectsOfType<Enemy> ().Length);
		Assert.All (Object.FindObjectsOfType<Enemy> (), e => Assert.InRange (e.GetComponent<VerticalMovement> ().speed, 3, 6));
		string[] spawned = Object.FindObjectsOfType<VerticalMovement> ().Select (m => m.name).ToArray ();
		Assert.Contains ("House(Clone)", spawned);
		Assert.Contains ("BackGround(Clone)", spawned);
		Assert.Contains ("Coin(Clone)", spawned);
	}

	[Fact]
	public void WhatLeavesTheScreenIsDestroyed () {

		Begin ();
		// At x = -9 the coin starts off the left side and only moves further left.
		GameObject coin = Place (Controller.coins [0], -9, 0);
		Program.Play (0.4f);
		Assert.False (coin.activeInHierarchy);
	}

	[Fact]
	public void SpaceJumpsOnlyFromTheGroundAndTheNinjaLands () {

		Begin ();
		Program.Press (KeyCode.Space);
		Assert.Equal (playerStates.jump, presentPlayerState);
		Program.Play (0.4f);
		// This press comes while airborne. Health at 98 shows that only the first jump cost its 2
		// points.
		Program.Press (KeyCode.Space);
		Assert.Equal (98f, playerHealthCount);
		Assert.True (Player.transform.position.y > 0);
		Program.Play (1f);
		Assert.Equal (playerStates.run, presentPlayerState);
		// The landing height of -2.5 is the ground line that the other tests use when placing
		// objects.
		Assert.Equal (-2.5f, Player.transform.position.y, 2);
		Program.Press (KeyCode.Space);
		Assert.Equal (96f, playerHealthCount);
	}

	[Theory]
	[InlineData (KeyCode.B)]
	[InlineData (KeyCode.N)]
	public void AThrownWeaponKillsTheEnemyItHits (KeyCode key) {

		Begin ();
		// With the starting ammo, this press must launch nothing; the check looks for any tagged
		// projectile collider.
		Program.Press (key);
		Program.Play (0.3f);
		Assert.DoesNotContain (Object.FindObjectsOfType<Collider> (), c => c.tag == "shuriken" || c.tag == "kunai");

		PlayerController player = Player;
		// Both counts are set so one row serves either key; the sum of 1 afterwards shows exactly
		// one weapon was spent.
		player.numberOfShuriken = player.numberOfKunai = 1;
		GameObject enemy = Place (Controller.Enemies [0], 0, -2.5f);
		Program.Press (key);
		Assert.Same (player.attackTexture [0], player.playerMaterial.mainTexture);
		Program.Play (0.4f);
		InGameUI ui = InGameUI.staticInstance;
		Assert.Equal (1, player.numberOfShuriken + player.numberOfKunai);
		Assert.False (enemy.activeInHierarchy);
		// Kills, score, coins and streak after a single weapon kill.
		Assert.Equal (new[] { 1, 100, 2, 1 }, new[] { ui.kills, ui.score, ui.coins, ui.InGameKills });
	}

	[Fact]
	public void AnEnemyHurtsTheRunningNinjaAndDiesOnTheJumpingOne () {

		Begin ();
		InGameUI ui = InGameUI.staticInstance;
		// The streak is preset to 3 so that its reset to 0 on being hit can be seen.
		ui.InGameKills = 3;
		Place (Controller.Enemies [0], -4.5f, -2.5f);
		Program.Play (0.1f);
		Assert.Equal (70f, playerHealthCount);
		Assert.Equal (0, ui.InGameKills);
		// The bar only has to have shrunk, and no lower than the 0.7 that 70 health gives.
		Assert.InRange (ui.healthScaler.localScale.x, 0.7f, 0.99f);
		Assert.True (ui.blood.GetComponent<Renderer> ().material.color.a > 0f);
		Assert.NotEqual (0f, Camera.main.transform.position.x);

		Program.Press (KeyCode.Space);
		Program.Play (0.2f);
		GameObject enemy = Place (Controller.Enemies [0], -6, Player.transform.position.y);
		Program.Play (0.1f);
		Assert.False (enemy.activeInHierarchy);
		// Health plus 2 equals 70 because the jump cost 2 points: 70 - 2 = 68. So the jumping
		// ninja killed the enemy without taking damage.
		Assert.Equal (new[] { 1, 1, 70 }, new[] { ui.kills, ui.InGameKills, (int)playerHealthCount + 2 });
	}

	[Fact]
	public void PickUpsGiveCoinsAndWeapons () {

		Begin ();
		// All three are placed where the running ninja stands, so they are collected within the
		// next 6 frames.
		Place (Controller.coins [0], -6, -2.5f);
		Place (Controller.pickUps [0], -6, -2.5f);
		Place (Controller.pickUps [1], -6, -2.5f);
		Program.Play (0.1f);
		InGameUI ui = InGameUI.staticInstance;
		Assert.Equal (new[] { "1", "2", "5" }, new[] { ui.coinsCountText.text, ui.kunaiCountText.text, ui.shurikenCountText.text });
	}

	/// <summary>
	/// Sets known totals, then lets an enemy hit for 30: health goes from 20 to -10, which ends the
	/// game within 0.1 s.
	/// </summary>
	static void EndGame (InGameUI ui) {

		ui.coins = 3;
		ui.kills = 1;
		ui.score = 100;
		playerHealthCount = 20f;
		Place (Controller.Enemies [0], -4.5f, -2.5f);
		Program.Play (0.1f);
	}

	[Fact]
	public void TheGameEndsInTheScoreboard () {

		Begin ();
		bool adShown = false;
		// The ad hook is replaced by a handler that only records that it was called.
		InGameUI.showAD = (sender, e) => adShown = true;
		InGameUI ui = InGameUI.staticInstance;
		// Read before the game ends because PlayerPrefs keeps the total across tests; the game
		// should add exactly the 3 coins.
		int totalCoins = PlayerPrefs.GetInt ("TotalCoins", 0);
		EndGame (ui);
		Assert.Null (GameObject.Find ("Player"));
		Assert.False (ui.jumpBtn.activeInHierarchy);
		Assert.True (ui.scoreBoardMenu.activeInHierarchy);

		// 3.5 s lets the scoreboard finish moving in (local y -0.5) and the ad request fire.
		Program.Play (3.5f);
		Assert.True (adShown);
		Assert.Equal (-0.5f, ui.InScoreBoardMenu.transform.localPosition.y, 3);
		Assert.Equal (new[] { "Coins : 3", "Kills : 1", "Score : 100" }, new[] { ui.finalCoinsCountTxt.text, ui.finalKillsCountTxt.text, ui.finalScoreCountTxt.text });
		Assert.Equal (totalCoins + 3, PlayerPrefs.GetInt ("TotalCoins", 0));
	}

	[Fact]
	public void TheJumpAndWeaponButtonsActLikeTheKeys () {

		Begin ();
		PlayerController player = Player;
		// With no kunai, the tap still lands on the button but leaves the ninja running.
		Assert.True (Program.Tap ("kunaiBtn"));
		Assert.Equal (playerStates.run, presentPlayerState);
		player.numberOfKunai = player.numberOfShuriken = 1;
		Program.Tap ("kunaiBtn");
		Program.Play (0.3f);
		Program.Tap ("shurikenBtn");
		Program.Play (0.3f);
		Assert.Equal (0, player.numberOfKunai + player.numberOfShuriken);
		Program.Tap ("JumpBtn");
		Assert.Equal (playerStates.jump, presentPlayerState);
	}

	[Fact]
	public void TheSwordKillsAnEnemyInFront () {

		Begin ();
		GameObject enemy = Place (Controller.Enemies [0], -2.5f, -2.5f);
		Program.Tap ("SwordBtn");
		Assert.Equal (playerStates.attack1, presentPlayerState);
		Program.Play (0.2f);
		Assert.Equal (playerStates.run, presentPlayerState);
		Assert.False (enemy.activeInHierarchy);
		Assert.Equal (100f, playerHealthCount);
		Assert.Equal (1, InGameUI.staticInstance.kills);
	}

	[Fact]
	public void AButtonShowsItsPressedTextureUntilReleaseAndAnEmptyWeaponItsLock () {

		Begin ();
		InGameUI ui = InGameUI.staticInstance;
		// Texture 2 is the locked look, shown while there are no kunai; one frame after a kunai is
		// given, texture 0 returns.
		Assert.Same (ui.kunaiBtnTexture [2], ui.kunaiBtnRender.material.mainTexture);
		Player.numberOfKunai = 1;
		Engine.Frame ();
		Assert.Same (ui.kunaiBtnTexture [0], ui.kunaiBtnRender.material.mainTexture);

		// The mouse is held over the jump button for 7 frames, showing pressed texture 1, and goes
		// back to 0 one frame after release.
		Input.mousePosition = Camera.main.WorldToScreenPoint (ui.jumpBtn.transform.position);
		Program.Press (KeyCode.Mouse0);
		Program.Play (0.1f);
		Assert.Same (ui.JumpBtnTexture [1], ui.JumpBtnRender.material.mainTexture);
		Input.Release (KeyCode.Mouse0);
		Engine.Frame ();
		Assert.Same (ui.JumpBtnTexture [0], ui.JumpBtnRender.material.mainTexture);
	}

	[Fact]
	public void PauseFreezesTheGameUntilResumed () {

		Begin ();
		InGameUI ui = InGameUI.staticInstance;
		GameController controller = Controller;
		Program.Tap ("PauseBtn");
		Assert.True (ui.ResumeMenu.activeInHierarchy);
		Assert.False (ui.jumpBtn.activeInHierarchy);
		Transform enemy = Object.FindObjectsOfType<Enemy> ().First ().transform;
		float x = enemy.position.x;
		Program.Press (KeyCode.Space);
		Program.Play (0.5f);
		// While paused, the enemy stays still, TimeScale stays 0, and Space costs no health, so no
		// jump happened.
		Assert.Equal (new[] { x, 0f, 100f }, new[] { enemy.position.x, controller.TimeScale, playerHealthCount });

		Program.Tap ("ResumeBtn");
		Assert.Equal (1.5f, controller.TimeScale);
		Assert.True (ui.jumpBtn.activeInHierarchy);
		// Escape toggles the pause both ways, with the same TimeScale values as the buttons.
		Program.Press (KeyCode.Escape);
		Assert.Equal (0f, controller.TimeScale);
		Program.Press (KeyCode.Escape);
		Assert.Equal (1.5f, controller.TimeScale);
	}

	[Fact]
	public void HomeAndRetryLeaveThePauseMenuAndTheScoreboard () {

		Begin ();
		Program.Tap ("PauseBtn");
		Program.Tap ("HomeBtn");
		Assert.Equal ("Home", Application.loadedLevelName);
		Assert.Null (GameObject.Find ("Player"));

		// Loads GamePlay again, because Home left a different level.
		Begin ();
		InGameUI old = InGameUI.staticInstance;
		Program.Tap ("PauseBtn");
		Program.Tap ("RetryBtn");
		Program.Play (0.1f);
		Assert.NotSame (old, InGameUI.staticInstance);
		Assert.Equal (1.5f, Controller.TimeScale);

		EndGame (InGameUI.staticInstance);
		// Right after the game ends, the scoreboard's Retry button is either missing or off
		// screen; after 3.5 s it can be tapped.
		Assert.False (Program.Tap ("RetryBtn"));
		Program.Play (3.5f);
		Assert.True (Program.Tap ("RetryBtn"));
		Program.Play (0.1f);
		Assert.Equal (new[] { "GamePlay", "0" }, new[] { Application.loadedLevelName, InGameUI.staticInstance.coinsCountText.text });
		// The reloaded level brings health back from the end game's -10 to 100.
		Assert.Equal (100f, playerHealthCount);
	}
}
