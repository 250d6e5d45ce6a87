using UnityEngine;

public enum TaskType {
	PANEL,
}

/*
 * A bundle load: where the bundle lies, and who gets its prefab.
 */
public class AssetInfo {
	
	public delegate void loadAssetBundleComplete(Object prefab, object param);
	
	public string path;
	public loadAssetBundleComplete cbfunc;
	public object param;
	public TaskType tasktype;
	
	public AssetInfo(string path, loadAssetBundleComplete cbfunc, object param) {
		this.path = path;
		this.cbfunc = cbfunc;
		this.param = param;
	}
}
