/*
 * Script on the QHLB prefab; Host's Fill leaves both fields unset.
 */
using UnityEngine;

public class QHLB : MonoBehaviour {
	
	[HideInInspector]
	public UIMsgReceive _UIMsgReceive;
	public int mFromID;//从哪里打开
}
