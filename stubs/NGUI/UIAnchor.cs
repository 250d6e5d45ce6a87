// Stand-in for the NGUI widget library, not NGUI itself: keeps its transform at one side of the screen, moved by
// relativeOffset times the screen's size (the screen's centre is 0).
using UnityEngine;

public class UIAnchor : MonoBehaviour {
	
	public enum Side {
		Center,
		Top,
		Right,
	}
	
	public Camera uiCamera;
	public Side side = Side.Center;
	public Vector2 relativeOffset;
	
	void Start() {
		Place();
	}
	
	void Update() {
		Place();
	}
	
	void Place() {
		float x = relativeOffset.x * Screen.width;
		float y = relativeOffset.y * Screen.height;
		if(side == Side.Top){
			y += Screen.height / 2f;
		}
		if(side == Side.Right){
			x += Screen.width / 2f;
		}
		transform.localPosition = new Vector3(x, y, transform.localPosition.z);
	}
}
