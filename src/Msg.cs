/*
 * Shows a message box when "PopMsg" is broadcast with a text and an index. It ends the round by
 * setting Player.bGameOver, saves gun bullets, fills the label, activates the box and shows ads
 * 0.2 seconds later. Update then waits for the OK texture, hides the box and, for index 1 or 2,
 * sets Play.bBack so Play returns to the menu.
 */
using UnityEngine;

public class Msg : MonoBehaviour {
	
	public GameObject[] msgObjs;
	public UILabel msgLabel;
	public GUITexture okTexture;
	
	bool bShowMsg = false;
	/// <summary>
	/// Index from the last PopMsg; 1 and 2 make the OK press send play back to the menu, any other
	/// only closes the box.
	/// </summary>
	int msgIndex = 0;
	
	// Use this for initialization
	void Start () {
		Messenger<string, int>.AddListener("PopMsg", PopMsg);
	}
	
	// Update is called once per frame
	void Update () {
		if(bShowMsg) {
			if(GameData.hitGuiTexture(okTexture)) {
				foreach(GameObject go in msgObjs) {
					go.SetActiveRecursively(false);
				}
				bShowMsg = false;
				
				if(msgIndex == 1) {
					Play.bBack = true;	
				}else if(msgIndex == 2) {	// game over
					Play.bBack = true;
				}
				Messenger.Broadcast("buttonClick");
			}
		}
	}
	
	void InvokeAds() {
		Ads.ads.showAllAds();
	}
	
	public void PopMsg(string msg, int msgi) {
		// The rate prompt shows on each popup while the saved rateCount is at most 3, and the
		// count rises by one each time.
		if(GameData.rateCount <= 3) {
			U3dCallAndroid.showRateGame();
			GameData.saveRateCount(GameData.rateCount + 1);
		}
		GameData.saveGunBullets();
		Player.bGameOver = true;
		msgIndex = msgi;
		msgLabel.text = msg;
		bShowMsg = true;
		foreach(GameObject go in msgObjs) {
			go.SetActiveRecursively(true);
		}
		
		
		// display ads
		Invoke("InvokeAds", 0.2f);
	}
}
