/*
 * Holds the bonus label that ChongZhi fills with an offer's bonus amount.
 */
using UnityEngine;

public class ZengSong : MonoBehaviour {
	
	public UILabel yuanbao;
	
}
