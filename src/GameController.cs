/*
 * Spawns randomly chosen prefabs from five arrays on fixed repeating timers started in Start, and
 * sets the global time scale from the TimeScale field every frame.
 */
using UnityEngine;

public class GameController : MonoBehaviour {

	public float TimeScale; 
	public GameObject[] Houses;
	public GameObject[] Enemies;
	public GameObject[] backGroundObjs;
	public GameObject[] coins;
	public GameObject[] pickUps;

	void Start () {
		
		// Each spawner fires immediately, then repeats every 12, 1, 6, 5 and 11 seconds
		// respectively.
		InvokeRepeating ("CreateNewHouse", 0f, 12f);

		InvokeRepeating ("CreateNewEnemy" , 0f, 1f );

		InvokeRepeating ("CreateBackGround" , 0f, 6f );

		InvokeRepeating ("CreateCoins" , 0.0f, 5f );

		InvokeRepeating ("CreateNewPickUps" , 0f, 11f );


	}

	void CreateNewHouse(){

		// The integer Random.Range excludes its maximum, so indexes stay within the array; an
		// empty array throws.
		Instantiate (Houses [Random.Range (0, Houses.Length)]);

	}


	void CreateNewEnemy(){
		
		Instantiate(Enemies[Random.Range(0 , Enemies.Length)]);		
	}
		

	void CreateBackGround(){
		
		Instantiate(backGroundObjs[Random.Range(0 , backGroundObjs.Length)]);

	}


	void CreateCoins ( ){
	
		// Coins start at x 11 and a random height between 0.5 and 2.8.
		Instantiate(coins[Random.Range(0 , coins.Length)], new Vector3(11, Random.Range(0.5f,2.8f), -2) , Quaternion.identity);

	}


	void CreateNewPickUps(){

		Instantiate(pickUps[Random.Range(0 , pickUps.Length)], new Vector3(11f, Random.Range(0.5f,2.8f), -2) , Quaternion.identity);

	}



	void Update () {

		// Because this runs every frame, any other change to Time.timeScale lasts at most one
		// frame.
		Time.timeScale = TimeScale;

	} 




}
