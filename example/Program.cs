// The console host: plays Unity's part for the UI scripts. It builds the scene, then reads one
// command a line from standard input (see README) and prints what the game logs.
using System;
using System.IO;

public static class Program {

	public static void Main(string[] args) {
		string data = Path.GetFullPath("gamedata");
		string res = StaticData.MAINURL;
		for(int i = 0;i + 1 < args.Length;i += 2){
			switch(args[i]){
			case "--data":
				data = Path.GetFullPath(args[i + 1]);
				break;
			case "--res":
				res = args[i + 1];
				break;
			case "--cj-port":
				new ChouJiangServer(int.Parse(args[i + 1])).Start();
				break;
			}
		}
		Host host = new Host(data, res);
		string line;
		while((line = Console.ReadLine()) != null){
			try{
				host.Do(line);
			}
			catch(Exception e){
				Console.WriteLine("! " + line + ": " + e.Message);
			}
		}
	}
}
