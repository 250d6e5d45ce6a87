// Stand-in for Unity's AssetBundle loading, not Unity itself: a bundle path answers the prefab
// that the host registered under that bundle's file name.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {

	public sealed class AssetBundle {

		internal static readonly Dictionary<string, GameObject> bundles = new Dictionary<string, GameObject>();

		public Object mainAsset { get; private set; }

		public static void Register(string name, GameObject prefab) {
			bundles[name] = prefab;
		}

		// Null when no bundle of that name is there.
		public static AssetBundle LoadFromFile(string path) {
			GameObject prefab;
			if(!bundles.TryGetValue(Path.GetFileNameWithoutExtension(path), out prefab)){
				return null;
			}
			AssetBundle bundle = new AssetBundle();
			bundle.mainAsset = prefab;
			return bundle;
		}
	}
}
