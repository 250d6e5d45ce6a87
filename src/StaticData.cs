/*
 * Host overwrites MAINURL; SavePath reads persistentDataPath each time it is read.
 */
using UnityEngine;

public static class StaticData {
	
	//资源服务器根地址
	public static string MAINURL = "http://127.0.0.1/";
	
	public static string SavePath {
		get { return Application.persistentDataPath; }
	}
}
