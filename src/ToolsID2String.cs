/// <summary>
/// Turns an icon id into its decimal string, so 1203 gives "1203".
/// </summary>
public static class ToolsID2String {
	
	//图标id对应的文件名
	public static string tran(int id) {
		return id.ToString();
	}
}
