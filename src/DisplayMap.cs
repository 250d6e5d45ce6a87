/// <summary>
/// Static login and display state: Host's login command fills account and server, PanelOut unhides
/// the player.
/// </summary>
public static class DisplayMap {
	
	public static int mAutoFightState;//自动战斗
	public static float UICameraSize = 1;
	public static string mLoginName;//账号
	public static string mServerId;//区服
	public static bool mPlayerHidden;//角色模型是否隐藏
	
	public static void HidePlayer(bool hide) {
		mPlayerHidden = hide;
	}
}
