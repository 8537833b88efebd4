using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Each test loads "GamePlay" afresh and keeps its game time short of the first spawned enemy reaching the player.
public class GameTests {

	[Theory]
	[InlineData (1280, 1024, 6.5f, 1.5f)]
	[InlineData (1024, 768, 6f, 1f)]
	[InlineData (1280, 720, 5.2f, 0.3f)]
	public void StartFitsTheCameraToTheScreen (int width, int height, float size, float anchorShift) {

		Screen.width = width;
		Screen.height = height;
		Program.Load ();
		Program.Play (0.1f);
		InGameUI ui = InGameUI.staticInstance;

		Assert.Equal (size, Camera.main.orthographicSize);
		Assert.Equal (4.2f + anchorShift, ui.upperAnchor.position.y, 3);
		Assert.Equal (-4.2f - anchorShift, ui.lowerAnchor.position.y, 3);
		Assert.Equal ("0", ui.coinsCountText.text);
		Assert.Equal (100f, PlayerController.playerHealthCount);
		Screen.width = 1280;
		Screen.height = 720;
	}

	[Fact]
	public void TheWorldSpawnsAndRunsAtTheGameTimeScale () {

		Program.Load ();
		Program.Play (0.1f);
		Enemy first = Object.FindObjectsOfType<Enemy> ().Single ();
		Texture texture = first.thisMaterial.mainTexture;
		float x = first.transform.position.x;
		Program.Play (1.4f);

		Assert.Equal (1.5f, Time.timeScale);
		Assert.True (first.transform.position.x < x);
		Assert.NotSame (texture, first.thisMaterial.mainTexture);
		Assert.Equal (3, Object.FindObjectsOfType<Enemy> ().Length);
		Assert.All (Object.FindObjectsOfType<Enemy> (), e => Assert.InRange (e.GetComponent<VerticalMovement> ().speed, 3, 6));
		string[] spawned = Object.FindObjectsOfType<VerticalMovement> ().Select (m => m.name).ToArray ();
		Assert.Contains ("House(Clone)", spawned);
		Assert.Contains ("BackGround(Clone)", spawned);
		Assert.Contains ("Coin(Clone)", spawned);
	}
}
