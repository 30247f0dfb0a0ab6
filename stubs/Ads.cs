// Stand-in for the ad service (not rebuilt): shows no ads, only logs what it is asked.
using UnityEngine;

public class Ads : MonoBehaviour {
	public static Ads ads;

	void Awake () {
		ads = this;
	}

	public void showAllAds () {
		Debug.Log("Ads.showAllAds");
	}

	public void displayAdmob () {
		Debug.Log("Ads.displayAdmob");
	}
}
