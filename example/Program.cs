using System;
using System.Linq;
using UnityEngine;

// The host's part: registers and loads the GamePlay level, runs frames of 1/60 s and reads typed lines: a
// number plays that many seconds, a key or a button's name presses or taps it. After each line it prints
// what the screen shows.
public static class Program {

	static readonly string[] keys = { "Space", "B", "N", "Escape" };
	static readonly string[] buttons = { "JumpBtn", "SwordBtn", "kunaiBtn", "shurikenBtn", "PauseBtn", "ResumeBtn", "HomeBtn", "RetryBtn" };

	public static void Main (string[] args) {

		if (args.Length > 0) {

			string[] size = args [0].Split ('x');
			Screen.width = int.Parse (size [0]);
			Screen.height = int.Parse (size [1]);
		}

		Load ();
		string line;

		while ((line = Console.ReadLine ()) != null) {

			line = line.Trim ();
			if (float.TryParse (line, out float seconds)) Play (seconds);
			else if (keys.Contains (line)) Press (Enum.Parse<KeyCode> (line));
			else if (!buttons.Contains (line)) Console.WriteLine ("unknown: " + line);
			else if (!Tap (line)) Console.WriteLine ("not on screen: " + line);
			Console.WriteLine (Hud ());
		}
	}

	public static void Load () {

		Engine.levels ["GamePlay"] = GamePlayScene.Build;
		Engine.Load ("GamePlay");
	}

	public static void Play (float seconds) {

		for (int i = (int)Math.Round (seconds * 60); i > 0; i--) Engine.Frame ();
	}

	public static void Press (KeyCode key) {

		Input.Press (key);
		Engine.Frame ();
	}

	// The mouse goes down over the button for one frame and up the next; one more frame shows what it did.
	public static bool Tap (string name) {

		GameObject button = GameObject.Find (name);
		if (button == null) return false;

		Vector3 point = Camera.main.WorldToScreenPoint (button.transform.position);
		if (point.x < 0 || point.y < 0 || point.x > Screen.width || point.y > Screen.height) return false;

		Input.mousePosition = point;
		Press (KeyCode.Mouse0);
		Input.Release (KeyCode.Mouse0);
		Engine.Frame ();
		Engine.Frame ();
		return true;
	}

	public static string Hud () {

		string line = "level " + Application.loadedLevelName;
		InGameUI ui = GameObject.Find ("InGameUI")?.GetComponent<InGameUI> ();
		if (ui == null) return line;

		if (ui.inGameCoinsDisplay.activeInHierarchy)
			line += $" | coins {ui.coinsCountText.text} kunai {ui.kunaiCountText.text} shuriken {ui.shurikenCountText.text} streak {ui.InGameKillsTxt.text} health {PlayerController.playerHealthCount}";
		if (ui.ResumeMenu.activeInHierarchy) line += " | paused";
		if (ui.scoreBoardMenu.activeInHierarchy)
			line += $" | scoreboard {ui.finalCoinsCountTxt.text}, {ui.finalKillsCountTxt.text}, {ui.finalScoreCountTxt.text}";
		line += $" | player {PlayerController.presentPlayerState} | camera {ui.mainCam.orthographicSize} | ";

		var onScreen = UnityEngine.Object.FindObjectsOfType<Renderer> ().Where (r => r.isVisible && r.name.EndsWith ("(Clone)")).GroupBy (r => r.name.Replace ("(Clone)", ""));
		return line + string.Join (", ", onScreen.Select (g => g.Key + " " + g.Count ()));
	}
}
