/*
 * Drives the main menu while GameData.gameState is GAMEMENU. On the first menu frame it fills the
 * labels and the gun icon, then each frame it matches the two sound textures to the sound flag and
 * tests the menu buttons in a fixed else-if order, so at most one press is handled per frame. Most
 * buttons set the state to GAMESTORE, choose a store page through Store.storeState, hide the menu
 * objects, show the store objects and broadcast "switchStore" with GAMEMENU as the state to return
 * to. Map buttons first record the chosen map and its level in GameData, while the rest call
 * U3dCallAndroid and Ads hooks.
 */
using UnityEngine;

public class MenuSniper : MonoBehaviour {
	
	/// <summary>
	/// Hidden as a group by switchPage when the menu hands over to the store page in storeObj.
	/// </summary>
	public GameObject[] menuObj;
	public GameObject[] mainGameObj;

	public GameObject[] storeObj;

	/// <summary>
	/// Map prefabs; CreateMap instantiates the one at the index it is given.
	/// </summary>
	public GameObject[] maps;

	public GUITexture settingTexture;
	public GUITexture addMedicalTexture;
	public GUITexture addCoinsTexture;
	public GUITexture switchWeaponsTexture;
	public GUITexture modeTexture;
	public GUITexture soundOpenTexture;
	public GUITexture soundCloseTexture;
	public GUITexture rateTexture;
	/// <summary>
	/// Update reads entries 0, 1 and 2, so this array needs at least three elements.
	/// </summary>
	public GUITexture[] mapsTexture;
	
	public UILabel medicalCount;
	public UILabel coinsCount;
	public UILabel mode;
	
	/// <summary>
	/// Cleared whenever the menu is not the active state, so the labels and gun icon are refreshed
	/// on the first menu frame after each return.
	/// </summary>
	bool bInit = false;
	/// <summary>
	/// One icon per gun, indexed by GameData.curSelectedGun; only the selected one is left active.
	/// </summary>
	public GUITexture[] gunsTexture;
	public GUITexture exitTexture;

	public GUITexture moreTexture;
	public GUITexture shareTexture;
	public GUITexture mygame;

	/// <summary>
	/// Set in Start to the instance that started last; null until some instance has started.
	/// </summary>
	public static MenuSniper menuSniper;

	// Use this for initialization
	void Start () {
		menuSniper = this;
	}
	// Update is called once per frame
	void Update () {
		// handle touch event
		if(GameData.gameState != GameState.GAMEMENU) {
			// Outside the menu state the flag is reset and all menu input is skipped.
			bInit = false;
			return;
		}
		// Escape counts only if the menu showed last frame, so the press that left play is not handled twice.
		bool bShown = bInit;
		// First menu frame: copy medkit count, coins and mode into the labels and show only the
		// selected gun's icon.
		if(bInit == false) {
			medicalCount.text = "" + GameData.medicalCount;
			coinsCount.text = "" + GameData.coinCount;
			mode.text = "Mode:" + GameData.curMode;
			foreach(GUITexture go in gunsTexture) {
				go.gameObject.SetActiveRecursively(false);
			}
			// GameData.curSelectedGun must be a valid index into gunsTexture.
			gunsTexture[GameData.curSelectedGun].gameObject.SetActiveRecursively(true);
			bInit = true;
		}

		// sound
		if(GameData.isSound) {
			// Exactly one sound texture is active, matching GameData.isSound; a press below flips
			// the flag and this block swaps the textures on the next frame.
			soundOpenTexture.gameObject.SetActiveRecursively(true);
			soundCloseTexture.gameObject.SetActiveRecursively(false);
		} else {
			soundOpenTexture.gameObject.SetActiveRecursively(false);
			soundCloseTexture.gameObject.SetActiveRecursively(true);
		}

		// Earlier branches win, so if two textures report a hit in the same frame only the first
		// in this chain runs.
		if(GameData.hitGuiTexture(settingTexture)) {
			GameData.gameState = GameState.GAMESTORE;
			Store.storeState = StoreState.StoreSetting;
			switchPage(menuObj, storeObj);
			Messenger<GameState>.Broadcast("switchStore", GameState.GAMEMENU);
			Messenger.Broadcast("buttonClick");	
		} else if(GameData.hitGuiTexture(addMedicalTexture)) {
			GameData.gameState = GameState.GAMESTORE;
			Store.storeState = StoreState.StoreMedical;
			switchPage(menuObj, storeObj);
			Messenger<GameState>.Broadcast("switchStore", GameState.GAMEMENU);
			Messenger.Broadcast("buttonClick");	
		} else if(GameData.hitGuiTexture(addCoinsTexture)) {
			GameData.gameState = GameState.GAMESTORE;
			Store.storeState = StoreState.StoreCoins;
			switchPage(menuObj, storeObj);
			Messenger<GameState>.Broadcast("switchStore", GameState.GAMEMENU);
			// Besides opening the coins page, this branch adds 1000 to the saved coin count, shows
			// a message and broadcasts "updateStoreData" in place of the click sound.
			GameData.saveCoinCount(GameData.coinCount + 1000);
			Messenger<string>.Broadcast("showMsg", "Get " + 1000 + " coins");
			Messenger.Broadcast("updateStoreData");					
		}else if(GameData.hitGuiTexture(switchWeaponsTexture)) {
			GameData.gameState = GameState.GAMESTORE;
			Store.storeState = StoreState.StoreWeapons;
			switchPage(menuObj, storeObj);
			Messenger<GameState>.Broadcast("switchStore", GameState.GAMEMENU);
			Messenger.Broadcast("buttonClick");	
		} else if(GameData.hitGuiTexture(modeTexture)) {
			GameData.gameState = GameState.GAMESTORE;
			Store.storeState = StoreState.StoreSetting;
			switchPage(menuObj, storeObj);
			Messenger<GameState>.Broadcast("switchStore", GameState.GAMEMENU);
			Messenger.Broadcast("buttonClick");	
		} else if(GameData.hitGuiTexture(soundOpenTexture)) {
			// Either sound texture flips the same flag, so pressing whichever is visible switches
			// sound on or off.
			GameData.isSound = !GameData.isSound;
			Messenger.Broadcast("buttonClick");	
		} else if(GameData.hitGuiTexture(soundCloseTexture)) {
			GameData.isSound = !GameData.isSound;
			Messenger.Broadcast("buttonClick");	
		} else if(GameData.hitGuiTexture(mapsTexture[0])) {
				// Map buttons 0, 1 and 2 set curMap to 1, 2 and 3; the first two set bLookDownMap
				// true and the third false, each loads its own default-mode level, then the
				// weapons page opens.
				GameData.curMap = 1;
				GameData.bLookDownMap = true;
				GameData.level_DefaultMode = GameData.level_DefaultMode_MAP1;
				Messenger.Broadcast("buttonClick");	
				GameData.gameState = GameState.GAMESTORE;
				Store.storeState = StoreState.StoreWeapons;
				switchPage(menuObj, storeObj);
				Messenger<GameState>.Broadcast("switchStore", GameState.GAMEMENU);
		} else if(GameData.hitGuiTexture(mapsTexture[1])) {
				GameData.curMap = 2;
				GameData.bLookDownMap = true;
				GameData.level_DefaultMode = GameData.level_DefaultMode_MAP2;
				Messenger.Broadcast("buttonClick");	
				GameData.gameState = GameState.GAMESTORE;
				Store.storeState = StoreState.StoreWeapons;
				switchPage(menuObj, storeObj);
				Messenger<GameState>.Broadcast("switchStore", GameState.GAMEMENU);
		} else if(GameData.hitGuiTexture(mapsTexture[2])) {
				GameData.curMap = 3;
				GameData.bLookDownMap = false;
				GameData.level_DefaultMode = GameData.level_DefaultMode_MAP3;
				Messenger.Broadcast("buttonClick");	
				GameData.gameState = GameState.GAMESTORE;
				Store.storeState = StoreState.StoreWeapons;
				switchPage(menuObj, storeObj);
				Messenger<GameState>.Broadcast("switchStore", GameState.GAMEMENU);
		} else if(GameData.hitGuiTexture(rateTexture)) {
			U3dCallAndroid.rateGame();
			Messenger.Broadcast("buttonClick");
		} else if(GameData.hitGuiTexture(exitTexture)) {
			// Ads show at once and Exit runs one second later through Invoke, which looks the
			// method up by name.
			Ads.ads.showAllAds();
			Invoke("Exit", 1.0f);
			Messenger.Broadcast("buttonClick");
		} else if(GameData.hitGuiTexture(moreTexture)) {
			U3dCallAndroid.ShowMoreGames();
			Ads.ads.showAllAds();
			Messenger.Broadcast("buttonClick");
		} else if(GameData.hitGuiTexture(shareTexture)) {
			U3dCallAndroid.ShareOther();
			Messenger.Broadcast("buttonClick");
		} else if( GameData.hitGuiTexture(mygame)){			
			U3dCallAndroid.OpenDownload("com.example.game");
		}

		// Escape in the menu shows ads and the exit rating prompt; it does not change the game
		// state.
		if (bShown && Input.GetKeyDown(KeyCode.Escape)){
			Ads.ads.showAllAds();
			U3dCallAndroid.showRateGameExit();
		}
	}
	
	/// <summary>
	/// Reached only by name through Invoke in Update, so renaming it breaks the delayed call.
	/// </summary>
	public void Exit() {
		U3dCallAndroid.OpenExitAds();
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
	
	/// <summary>
	/// Destroys every object tagged MAP, then instantiates maps[index]; Destroy is deferred to the
	/// end of the frame, so old and new maps coexist until then.
	/// </summary>
	public void CreateMap(int index) {
		GameObject[] levelObj;	
		levelObj = GameObject.FindGameObjectsWithTag("MAP");
		foreach(GameObject go in levelObj) {
			Destroy(go.gameObject);
		}
	
		// create new map
		Instantiate(maps[index]);
	}
}
