/*
 * Script on the BonusItemPanel prefab; Host's Fill skips its one field.
 */
using UnityEngine;

public class TreasureItem : MonoBehaviour {
	
	[HideInInspector]
	public UIMsgReceive _UIMsgReceive;
}
