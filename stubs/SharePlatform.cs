// Stand-in for the social share service, not the real one: it logs the text and reports success.
using UnityEngine;

public static class SharePlatform {
	
	public static void Share(string text, ChouJiangPanel.ShareCallBack callBack) {
		Debug.Log("share " + text);
		callBack(true);
	}
}
