using UnityEngine;

public enum StoreState {
	StoreSetting,
	StoreMedical,
	StoreCoins,
	StoreWeapons
}

// The store screen itself is not part of this code; the menu only picks the page it opens on.
public class Store : MonoBehaviour {
	public static StoreState storeState = StoreState.StoreSetting;
}
