// Stand-in for Unity's engine (Time, Screen, Debug, Application, PlayerPrefs, WaitForSeconds,
// Texture, Texture2D, Camera, the inspector attributes), not Unity itself.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {

	public static class Time {
		public static float unscaledDeltaTime = 0.02f;
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1;

		// Scaled by timeScale, as in the engine: 0 while the game is paused.
		public static float deltaTime {
			get { return unscaledDeltaTime * timeScale; }
		}
	}

	public static class Screen {
		public static int width = 1280;
		public static int height = 720;
	}

	/*
	 * Prints what is logged; the host and tests read it back from Lines.
	 */
	public static class Debug {

		internal static readonly List<string> lines = new List<string>();

		public static IReadOnlyList<string> Lines {
			get { return lines; }
		}

		public static void Log(object message) {
			string text = Convert.ToString(message);
			lines.Add(text);
			Console.WriteLine(text);
		}

		public static void LogError(object message) {
			Log("Error: " + message);
		}
	}

	public static class Application {
		public static string persistentDataPath = Path.GetFullPath("data");
	}

	/*
	 * Kept as key=value lines in a file in persistentDataPath, so a value lasts from run to run.
	 */
	public static class PlayerPrefs {

		static string FilePath {
			get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }
		}

		static Dictionary<string, string> Load() {
			Dictionary<string, string> values = new Dictionary<string, string>();
			if(File.Exists(FilePath)){
				foreach(string line in File.ReadAllLines(FilePath)){
					int at = line.IndexOf('=');
					values[line.Substring(0, at)] = line.Substring(at + 1);
				}
			}
			return values;
		}

		public static int GetInt(string key, int defaultValue) {
			string value;
			return Load().TryGetValue(key, out value) ? int.Parse(value) : defaultValue;
		}

		public static void SetInt(string key, int value) {
			Dictionary<string, string> values = Load();
			values[key] = value.ToString();
			Directory.CreateDirectory(Application.persistentDataPath);
			List<string> lines = new List<string>();
			foreach(KeyValuePair<string, string> pair in values){
				lines.Add(pair.Key + "=" + pair.Value);
			}
			File.WriteAllLines(FilePath, lines);
		}
	}

	public sealed class WaitForSeconds {

		internal readonly float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	public class Texture : Object {
		public int width;
		public int height;
	}

	public class Texture2D : Texture {

		public Texture2D(int width, int height) {
			this.width = width;
			this.height = height;
		}

		/*
		 * Reads a PNG's size from its header; false when the bytes are not a PNG.
		 */
		public bool LoadImage(byte[] data) {
			byte[] signature = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
			if(data == null || data.Length < 24){
				return false;
			}
			for(int i = 0;i < signature.Length;i ++){
				if(data[i] != signature[i]){
					return false;
				}
			}
			width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
			height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			return true;
		}
	}

	public class Camera : Behaviour {
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute {
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute {
	}
}
