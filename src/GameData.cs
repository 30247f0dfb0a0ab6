using UnityEngine;

public enum GameState {
	GAMEMENU,
	GAMESTORE,
	GAMEPLAY
}

public enum GameMode {
	DEFAULT_MODE
}

// Game-wide state: the counts kept in PlayerPrefs, the current selection and the touch test.
public class GameData {
	public static GameState gameState = GameState.GAMEMENU;

	public static int medicalCount = PlayerPrefs.GetInt("medicalCount", 3);
	public static int coinCount = PlayerPrefs.GetInt("coinCount", 0);
	public static int rateCount = PlayerPrefs.GetInt("rateCount", 0);
	// clip size per gun; guns 0 to 5 are the sniper rifles
	public static int[] gunsBulletsClip = {5, 5, 5, 10, 10, 10, 30, 12};
	public static int[] gunBullets = loadGunBullets();

	public static int curSelectedGun = 0;
	public static int curSelectedAwp = 0;
	public static GameMode curMode = GameMode.DEFAULT_MODE;
	public static int curMap = 1;
	public static bool bLookDownMap = true;
	public static int level_DefaultMode = 1;
	public static int level_DefaultMode_MAP1 = 1;
	public static int level_DefaultMode_MAP2 = 1;
	public static int level_DefaultMode_MAP3 = 1;
	public static bool isSound = true;

	public static float fov = 40;
	public static float fovmin = 20;
	public static float fovmax = 60;

	static int[] loadGunBullets() {
		int[] bullets = new int[gunsBulletsClip.Length];
		for(int i = 0; i < bullets.Length; i++) {
			bullets[i] = PlayerPrefs.GetInt("gunBullets" + i, gunsBulletsClip[i]);
		}
		return bullets;
	}

	public static void saveMedical(int count) {
		medicalCount = count;
		PlayerPrefs.SetInt("medicalCount", count);
	}

	public static void saveCoinCount(int count) {
		coinCount = count;
		PlayerPrefs.SetInt("coinCount", count);
	}

	public static void saveRateCount(int count) {
		rateCount = count;
		PlayerPrefs.SetInt("rateCount", count);
	}

	public static void saveGunBullets() {
		for(int i = 0; i < gunBullets.Length; i++) {
			PlayerPrefs.SetInt("gunBullets" + i, gunBullets[i]);
		}
	}

	// True in the frame a touch or click begins inside t, while t's object is active.
	public static bool hitGuiTexture(GUITexture t) {
		return t.gameObject.active && Input.GetMouseButtonDown(0) && t.HitTest(Input.mousePosition);
	}
}
