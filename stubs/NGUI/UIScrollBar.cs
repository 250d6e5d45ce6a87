// Stand-in for the NGUI widget library, not NGUI itself: a scroll bar. Velvovan_IsChange is this game's own addition to NGUI.
using UnityEngine;

public class UIScrollBar : MonoBehaviour {
	
	public float value;
	public float barSize;
	public bool Velvovan_IsChange;
}
