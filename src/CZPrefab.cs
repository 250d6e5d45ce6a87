using UnityEngine;

/// <summary>
/// 充值面板里的一档
/// </summary>
public class CZPrefab : MonoBehaviour {
	
	/// <summary>
	/// Host's Fill leaves this null, as _UIMsgReceive is in LeftEmpty.
	/// </summary>
	public UIMsgReceive _UIMsgReceive;
	public UILabel yuanbao;//元宝
	public UILabel rmb;//人民币
	public int DuiHuanLv;//兑换率
	public int Money;
}
