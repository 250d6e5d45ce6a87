using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one scene per process: tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The example's host on a new data folder, and what the tests look for in its scene.
public static class Scene {

	public static string NewFolder() {
		string path = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(path);
		return path;
	}

	public static Host Start(string res = "file:///nonexistent/") {
		return new Host(NewFolder(), res);
	}

	public static Host Run(this Host host, params string[] lines) {
		foreach(string line in lines){
			host.Do(line);
		}
		return host;
	}

	public static T Find<T>(string name) where T : Component {
		return GameObject.Find(name).GetComponent<T>();
	}

	public static bool Logged(string text) {
		foreach(string line in Debug.Lines){
			if(line.Contains(text)){
				return true;
			}
		}
		return false;
	}

	public static void WritePng(string path, int width, int height) {
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		byte[] png = new byte[33];
		new byte[]{ 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R' }.CopyTo(png, 0);
		png[18] = (byte)(width >> 8);
		png[19] = (byte)width;
		png[22] = (byte)(height >> 8);
		png[23] = (byte)height;
		File.WriteAllBytes(path, png);
	}
}
