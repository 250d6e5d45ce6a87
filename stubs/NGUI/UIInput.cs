// Stand-in for the NGUI widget library, not NGUI itself: a text input with the label that shows it.
using UnityEngine;

public class UIInput : MonoBehaviour {
	
	public UILabel label;
	public string value;
	public string savedAs;
}
