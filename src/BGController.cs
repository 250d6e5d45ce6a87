using UnityEngine;

/// <summary>
/// 面板背景，打开的面板挂在它下面
/// </summary>
public class BGController : MonoBehaviour {
	
	public GameObject mBackground;//背景图
	
	//只隐藏背景图，不动下面的面板
	public void HideBG(){
		// Host creates mBackground as a child of BG; if it is unset, this throws.
		mBackground.SetActive(false);
	}
}
