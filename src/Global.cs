using UnityEngine;
using System.IO;
using InterMsg;

public static class Global {
	
	public static GameObject mUIReceive;//UI根节点
	public static InterClient mInterClient = new InterClient();
	public static NetLoad netload = new NetLoad();
	
	//UI资源包所在
	public static string ASSERT_PATH {
		get { return StaticData.SavePath + "/ui/"; }
	}
	
	public static void Alert(string msg) {
		Debug.Log("Alert: " + msg);
	}
	
	// This build ships no sound clips, so the two sounds play nothing.
	public static void OpenCloseSound() {
	}
	
	public static void UIOpenSound() {
	}
	
	//null when the bytes are not an image
	public static Texture2D byte2texture(byte[] bytes) {
		Texture2D tex = new Texture2D(2,2);
		if(tex.LoadImage(bytes)){
			return tex;
		}
		return null;
	}
	
	public static void WriteBytes(string path, byte[] bytes) {
		File.WriteAllBytes(path, bytes);
	}
}
