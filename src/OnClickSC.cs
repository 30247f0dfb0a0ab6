/*
 * OnSliderChange has an empty body, so any callback bound to it does nothing.
 */
using UnityEngine;

public class OnClickSC : MonoBehaviour {

	public void OnSliderChange() {
	}
}
