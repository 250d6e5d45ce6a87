// Stand-in for the NGUI widget library, not NGUI itself: the UI camera.
using UnityEngine;

public class UICamera : MonoBehaviour {
	
	public static Camera mainCamera;
}
