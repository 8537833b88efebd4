using UnityEngine;

public class VerticalMovement : MonoBehaviour {

	public float speed;

	// Moves left by speed units a second of game time: the world scrolls toward the player.
	void Update () {

		transform.Translate (-speed * Time.deltaTime, 0.0f, 0.0f);

	}

}
