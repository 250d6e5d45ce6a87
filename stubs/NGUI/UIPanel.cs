// Stand-in for the NGUI widget library, not NGUI itself: a clipping panel.
using UnityEngine;

public class UIPanel : MonoBehaviour {
}
