// Stand-in for NGUI's widgets (not rebuilt): a label's text and a slider's value, drawn by nothing.
using UnityEngine;

public class UILabel : MonoBehaviour {
	public string text = "";
}

public class UISlider : MonoBehaviour {
	public float sliderValue;
}
