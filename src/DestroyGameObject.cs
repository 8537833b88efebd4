/*
 * Destroys its own object once no camera renders it anymore.
 */
using UnityEngine;

public class DestroyGameObject : MonoBehaviour {

	void OnBecameInvisible(){

		Destroy(gameObject);

		}


}
