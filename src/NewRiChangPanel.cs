using UnityEngine;

/// <summary>
/// 日常活动容器，活动面板放在mPanelTran下
/// </summary>
public class NewRiChangPanel : MonoBehaviour {
	
	public Transform mPanelTran;
}
