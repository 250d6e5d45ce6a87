// Stand-in for the NGUI widget library, not NGUI itself: the base of the widgets the scripts use.
using UnityEngine;

public class UIWidget : MonoBehaviour {
	
	public float alpha = 1;
	public int width;
	public int height;
	
	// A widget without a texture keeps its size.
	public virtual void MakePixelPerfect() {
	}
}
