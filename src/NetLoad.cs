using System.IO;

/*
 * Resources kept in the cache folder.
 */
public class NetLoad {
	
	//the cached file's bytes, null when it is not cached
	public byte[] LoadData(string url, int type) {
		string path = StaticData.SavePath + "/cache/" + url;
		if(File.Exists(path)){
			return File.ReadAllBytes(path);
		}
		return null;
	}
}
