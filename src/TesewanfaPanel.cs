/*
 * Script on the TeseWanfaPanel prefab; OpenPanel only stores view and param for later reading.
 */
using UnityEngine;

/// <summary>
/// 特色玩法和BOSS掉落共用的面板
/// </summary>
public class TesewanfaPanel : MonoBehaviour {
	
	public int mFromID;//从哪里打开
	public int mView;//0、2特色玩法，1BOSS
	public int mParam;
	
	public void OpenPanel(int view, int param){
		mView = view;
		mParam = param;
	}
}
