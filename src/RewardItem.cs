/*
 * SetData reads the icon from the cache folder through NetLoad and changes the texture only when a
 * file exists, so a missing icon keeps the previous one; ClearData empties all three.
 */
using UnityEngine;

/// <summary>
/// 奖励物品：图标、名字、数量
/// </summary>
public class RewardItem : MonoBehaviour {
	
	public UITexture mIcon;
	public UILabel mName;
	public UILabel mCount;
	
	public void ClearData(){
		mIcon.mainTexture = null;
		mName.text = "";
		mCount.text = "";
	}
	
	public void SetData(string iconUrl, string desp, string name, string count, int quality){
		byte[] bytes = Global.netload.LoadData(iconUrl, 0);
		if(bytes != null){
			mIcon.mainTexture = Global.byte2texture(bytes);
			mIcon.MakePixelPerfect();
		}
		mName.text = name;
		mCount.text = count;
	}
}
