/*
 * Script on the ZZHY prefab; Host's Fill leaves both fields unset.
 */
using UnityEngine;

public class ZZHY : MonoBehaviour {
	
	[HideInInspector]
	public UIMsgReceive _UIMsgReceive;
	public int mFromID;//从哪里打开
}
