// Stand-in for the Android platform bridge (not rebuilt): each call only logs its name and argument.
using UnityEngine;

public class U3dCallAndroid {
	static void Call(string call) {
		Debug.Log("U3dCallAndroid." + call);
	}

	public static void showRateGame () { Call("showRateGame"); }
	public static void rateGame () { Call("rateGame"); }
	public static void showRateGameExit () { Call("showRateGameExit"); }
	public static void ShowMoreGames () { Call("ShowMoreGames"); }
	public static void ShareOther () { Call("ShareOther"); }
	public static void OpenDownload (string package) { Call("OpenDownload " + package); }
	public static void OpenExitAds () { Call("OpenExitAds"); }
}
