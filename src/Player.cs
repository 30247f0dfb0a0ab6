using UnityEngine;

// The player on "_Player": life and play flags, weapon switching, and hiding behind cover.
public class Player : MonoBehaviour {
	public static bool bGameOver = false;
	public static int lifeValue = 100;
	public static bool bSight = false;
	public static bool bHide = false;

	public float hideHeight = 1.0f;

	void Start () {
		Messenger<int>.AddListener("switchWeapon", switchWeapon);
	}

	void switchWeapon(int gun) {
		GameData.curSelectedGun = gun;
	}

	void DoHide () {
		transform.Translate(0, -hideHeight, 0);
	}

	void DoNoHide () {
		transform.Translate(0, hideHeight, 0);
	}
}
