/*
 * Script on the BonusPanel prefab; Host's Fill skips its one field.
 */
using UnityEngine;

public class TreasureDig : MonoBehaviour {
	
	[HideInInspector]
	public UIMsgReceive _UIMsgReceive;
}
