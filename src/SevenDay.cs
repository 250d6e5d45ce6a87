/*
 * Script on the 7DayPanel prefab; Host's Fill leaves both fields unset.
 */
using UnityEngine;

public class SevenDay : MonoBehaviour {
	
	[HideInInspector]
	public UIMsgReceive _UIMsgReceive;
	public int mFromID;//从哪里打开
}
