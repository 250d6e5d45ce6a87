/*
 * Script on the ZJJN prefab; Host's Fill leaves both fields unset.
 */
using UnityEngine;

public class ZJJN : MonoBehaviour {
	
	[HideInInspector]
	public UIMsgReceive _UIMsgReceive;
	public int mFromID;//从哪里打开
}
