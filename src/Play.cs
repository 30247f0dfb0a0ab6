/*
 * Runs the in-game HUD while GameData.gameState is GAMEPLAY. Each frame it first checks
 * Player.bGameOver and then only waits for bBack, set by the message box, before leaving play.
 * Otherwise it swaps the zoom slider and buttons to match Player.bSight and Player.bHide and
 * handles the HUD buttons in order. updatePlayData copies bullets, medkits, coins, health and
 * level into the labels and also runs on the "updatePlayData" message. DoBack clears gangster
 * objects, saves bullets and switches to the menu page.
 */
using UnityEngine;

public class Play : MonoBehaviour {
	
	public GameObject[] playObjs;
	public GameObject[] menuObjs;
	public GameObject[] storeObjs;
	
	public GUITexture backTexture;	
	public GUITexture hideTexture;	
	public GUITexture noHideTexture;	
	public GUITexture medicalTexture;	
	public GUITexture[] gunsTexture;
	public GUITexture switchTexture;	
	
	public UILabel gunClip;
	public UILabel medicalCount;
	public UILabel coinsCount;
	public UILabel level;
	
	public UISlider bloodValue;
	public UILabel bloodV;

	public UISlider cameraFovS;
	public GUITexture levelTexture;
	private float preCameraFovSV;
	bool bInit = false;
	
	// on Back, receive from messageBox
	public static bool bBack = false;
	void Start() {
		Messenger.AddListener("updatePlayData", updatePlayData);
		
		// Slider value 0 gives fovmin and 1 gives fovmax; with fovmin 20 and fovmax 60, 0.5 maps
		// to 40.
		preCameraFovSV = cameraFovS.sliderValue;
		GameData.fov = cameraFovS.sliderValue * (GameData.fovmax - GameData.fovmin) + GameData.fovmin;
	}
		
	public void updatePlayData() {
		// Shows bullets and clip size of the selected gun, both arrays indexed by curSelectedGun.
		gunClip.text = "" + GameData.gunBullets[GameData.curSelectedGun] + "/"+GameData.gunsBulletsClip[GameData.curSelectedGun];
		medicalCount.text = "" + GameData.medicalCount;
		coinsCount.text = "" + GameData.coinCount;
		// The medkit code caps lifeValue at 100, so scaling by 0.01 puts full health at slider
		// value 1.
		bloodValue.sliderValue = Player.lifeValue * 0.01f;
		bloodV.text = ""+Player.lifeValue+"/100";
		
		// Level label and icon appear only in DEFAULT_MODE; the active checks toggle them only
		// when the mode changes.
		if(GameData.curMode == GameMode.DEFAULT_MODE) {
			if(!level.gameObject.active) {
				level.gameObject.SetActiveRecursively(true);
				levelTexture.gameObject.SetActiveRecursively(true);
			}
			level.text = "" + GameData.level_DefaultMode;	
		} else {
			if(level.gameObject.active) {
				level.gameObject.SetActiveRecursively(false);
				levelTexture.gameObject.SetActiveRecursively(false);
			}
		}
	}
	
	public void DoCameraFovS()  {
		// Changes under 0.05 are ignored and preCameraFovSV moves only when a change is applied,
		// so slow drags still update once they add up.
		if(Mathf.Abs(preCameraFovSV -cameraFovS.sliderValue) >= 0.05f) {
			GameData.fov = cameraFovS.sliderValue * (GameData.fovmax - GameData.fovmin) + GameData.fovmin;
			preCameraFovSV = cameraFovS.sliderValue;
			Camera.mainCamera.fov = GameData.fov;
		}
	}
	
	private void DoBack() {
		// Cleared first so the game-over branch in Update does not call DoBack again next frame.
		bBack = false;
		
		GameObject[] levelObj;	
		// Dead and live gangster objects are both destroyed before leaving play.
		levelObj = GameObject.FindGameObjectsWithTag("GangstersDeath");
		foreach(GameObject go in levelObj) {
			Destroy(go.gameObject);
		}
		
		// destroy all gangsters
		levelObj = GameObject.FindGameObjectsWithTag("Gangsters");
		foreach(GameObject go in levelObj) {
			Destroy(go.gameObject);
		}
		
		GameData.saveGunBullets();
		
		// With the state at GAMEMENU this Update returns early and MenuSniper takes input from the
		// next frame.
		GameData.gameState = GameState.GAMEMENU;
		switchPage(playObjs, menuObjs);
		Ads.ads.showAllAds();
		Ads.ads.displayAdmob();
		
		Messenger.Broadcast("buttonClick");
	}
	
	// Update is called once per frame
	void Update () {
		// handle touch event
		if(GameData.gameState != GameState.GAMEPLAY) {
			bInit = false;			
			return;
		}

		// After game over only the bBack flag is served; all HUD input stays blocked.
		if(Player.bGameOver) {
			if(bBack) {
				DoBack();
			}
			return;
		}
		
		// While sighting, the zoom slider replaces the switch and back buttons; the active checks
		// toggle them only on a change.
		if(Player.bSight) {
			if(!cameraFovS.gameObject.active) {
				cameraFovS.gameObject.SetActiveRecursively(true);
				switchTexture.gameObject.SetActiveRecursively(false);
				backTexture.gameObject.SetActiveRecursively(false);
			}
		} else {
			if(cameraFovS.gameObject.active) {
				cameraFovS.gameObject.SetActiveRecursively(false);
				switchTexture.gameObject.SetActiveRecursively(true);
				backTexture.gameObject.SetActiveRecursively(true);
			}
		}

		
		// bInit is reset on leaving play and after a weapon switch, so the icon and labels refresh
		// for the current gun.
		if(bInit == false) {
			foreach(GUITexture go in gunsTexture) {
				go.gameObject.SetActiveRecursively(false);
			}
			gunsTexture[GameData.curSelectedGun].gameObject.SetActiveRecursively(true); 
			updatePlayData();
			bInit = true;
		}
		
		if(Player.bHide) {
			hideTexture.gameObject.SetActiveRecursively(true);
			noHideTexture.gameObject.SetActiveRecursively(false);
		} else {
			hideTexture.gameObject.SetActiveRecursively(false);
			noHideTexture.gameObject.SetActiveRecursively(true);
		}
		
		// back to main menu and stop game
		if(GameData.hitGuiTexture(backTexture) || Input.GetKeyDown(KeyCode.Escape)) {
		
			// The back button or Escape leaves play at any time outside game over.
			DoBack();
		} else if(GameData.hitGuiTexture(medicalTexture)) {
			// Ignored at full health or with no kits; otherwise adds 20 health capped at 100, so
			// 90 becomes 100, and saves the reduced count.
			if(Player.lifeValue >= 100 || GameData.medicalCount <= 0) {
				return;
			}
			Messenger.Broadcast("DrinkMedkitSound");
			Player.lifeValue += 20;
			if(Player.lifeValue > 100) {
				Player.lifeValue = 100;
			}
			GameData.medicalCount -= 1;
			GameData.saveMedical(GameData.medicalCount);
			updatePlayData();
		} else if(GameData.hitGuiTexture(hideTexture)) {
			// Both hide buttons flip bHide and send a message by name to the object named _Player:
			// hideTexture sends DoNoHide, noHideTexture sends DoHide.
			Player.bHide = !Player.bHide;
			Messenger.Broadcast("buttonClick");
			GameObject player = GameObject.Find("_Player");
			if(player) {
				player.SendMessage("DoNoHide");
			}
		} else if(GameData.hitGuiTexture(noHideTexture)) {
			Player.bHide = !Player.bHide;
			Messenger.Broadcast("buttonClick");
			GameObject player = GameObject.Find("_Player");
			if(player) {
				player.SendMessage("DoHide");
			}
		} else if(GameData.hitGuiTexture(switchTexture)) {
			if(Player.bGameOver) {
				return;
			}
			// Gun 6 switches to 7, gun 7 switches to curSelectedAwp, and any other gun switches to
			// 6.
			if(GameData.curSelectedGun == 6) {
				Messenger<int>.Broadcast("switchWeapon", 7);
			} else if(GameData.curSelectedGun == 7) {
				Messenger<int>.Broadcast("switchWeapon", GameData.curSelectedAwp);
			} else {
				Messenger<int>.Broadcast("switchWeapon", 6);
			}
			// Forces the icon and label refresh above on the next frame for the new gun.
			bInit = false;
			Messenger.Broadcast("buttonClick");		
		}
	}
		
	/// <summary>
	/// Deactivates every object of the current page, then activates every object of the next; an
	/// object in both arrays ends up active.
	/// </summary>
	void switchPage(GameObject[] curPage, GameObject[] nextPage) {
		foreach(GameObject go in curPage) {
			go.SetActiveRecursively(false);	
		}
		foreach(GameObject go in nextPage) {
			go.SetActiveRecursively(true);	
		}
	}
	

}
