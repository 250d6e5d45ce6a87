/*
 * Host makes one under Windows and hands it to the UI root as _GamePanelOut; OutTarget defaults to
 * QUITQHLBPANEL.
 */
using UnityEngine;

/// <summary>
/// 返回按钮，OutTarget是按下时要关闭的面板
/// </summary>
public class GamePanelOut : MonoBehaviour {
	
	public enum PanelName {
		QUITQHLBPANEL,
		QUITKFYLPANEL,
		QUITZJJNPANEL,
		QUITQWFWPANEL,
		QUITZGBQPANEL,
		QUITZZHYPANEL,
		QUITNEWRICHANG,
		QUITTESEWANFAPANEL,
		QUITBOSSPANEL,
		CLOSEBONUS,
		CLOSEBONUSITEM,
		QUIT7DAYPANEL,
		QUITCZJL,
		QUITEVERYDAYPANEL,
	}
	
	public PanelName OutTarget;
}
