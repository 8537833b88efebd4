// Stand-in for the game's ad service, which is not rebuilt here: an interstitial request is only logged.
using UnityEngine;

public class AdsManager {

	public static AdsManager Instance = new AdsManager ();

	public void ShowAdmobInterstitial () { Debug.Log ("ad: interstitial requested"); }
}
