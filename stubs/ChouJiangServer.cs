// Stand-in for the lucky-draw web server (the four ChouJiangHelper URLs), not the real one. It
// listens on 127.0.0.1; the client reaches it by setting http_proxy to it, so requests arrive with
// the configured host in their request line and are answered all the same. Signs are checked as
// the client makes them. Each request is logged with its answer.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using ChouJiang;
using LitJson;

public class ChouJiangServer {
	
	class Win {
		public string account;
		public string playername;
		public string time;
		public string type;
		public bool claimed;
	}
	
	// The prize at each of the wheel's 12 positions.
	public static readonly string[] Prizes = {
		"JD_CARD", "FLOW", "ITEM", "ITEM", "FLOW", "ITEM", "JD_CARD", "ITEM", "FLOW", "ITEM", "ITEM", "ITEM",
	};
	const int DRAWS = 3;
	
	public readonly List<string> Log = new List<string>();
	readonly TcpListener listener;
	readonly Random random;
	readonly ChouJiangHelper helper = new ChouJiangHelper();
	readonly Dictionary<string, int> draws = new Dictionary<string, int>();
	readonly List<Win> wins = new List<Win>();
	
	public ChouJiangServer(int port, Random random = null) {
		listener = new TcpListener(IPAddress.Loopback, port);
		this.random = random ?? new Random();
	}
	
	public int Port {
		get { return ((IPEndPoint)listener.LocalEndpoint).Port; }
	}
	
	public void Start() {
		listener.Start();
		Thread thread = new Thread(Serve);
		thread.IsBackground = true;
		thread.Start();
	}
	
	void Serve() {
		while(true){
			using(TcpClient client = listener.AcceptTcpClient())
			using(NetworkStream stream = client.GetStream()){
				try{
					Reply(stream);
				}
				catch(Exception e){
					Console.WriteLine("cj server: " + e.Message);
				}
			}
		}
	}
	
	void Reply(NetworkStream stream) {
		StreamReader reader = new StreamReader(stream, Encoding.ASCII);
		string[] request = (reader.ReadLine() ?? "").Split(' ');
		while(!string.IsNullOrEmpty(reader.ReadLine())){
		}
		string target = request.Length > 1 ? request[1] : "/";
		if(target.StartsWith("http")){
			target = new Uri(target).PathAndQuery;
		}
		string[] parts = target.Split('?', 2);
		string body = Answer(parts[0], Query(parts.Length > 1 ? parts[1] : ""));
		byte[] bytes = Encoding.UTF8.GetBytes(body ?? "not found");
		string head = (body == null ? "HTTP/1.1 404 Not Found" : "HTTP/1.1 200 OK") + "\r\nContent-Type: text/plain; charset=utf-8\r\nContent-Length: " + bytes.Length + "\r\nConnection: close\r\n\r\n";
		stream.Write(Encoding.ASCII.GetBytes(head));
		stream.Write(bytes);
	}
	
	static Dictionary<string, string> Query(string query) {
		Dictionary<string, string> values = new Dictionary<string, string>();
		foreach(string pair in query.Split('&', StringSplitOptions.RemoveEmptyEntries)){
			string[] keyValue = pair.Split('=', 2);
			values[keyValue[0]] = Uri.UnescapeDataString(keyValue.Length > 1 ? keyValue[1] : "");
		}
		return values;
	}
	
	string Answer(string path, Dictionary<string, string> query) {
		string account = Value(query, "account");
		string playername = Value(query, "playername");
		string body;
		switch(path){
		case "/choujiang/cj.php":
			body = Draw(account, playername, Value(query, "zoneid"), Value(query, "tstamp"), Value(query, "sign"));
			break;
		case "/choujiang/my.php":
			List<Dictionary<string, string>> records = new List<Dictionary<string, string>>();
			foreach(Win win in wins){
				if(win.account == account){
					records.Add(new Dictionary<string, string> { { "time", win.time }, { "msg", win.type } });
				}
			}
			body = Json("record", records);
			break;
		case "/choujiang/new.txt":
			StringBuilder latest = new StringBuilder();
			for(int i = wins.Count - 1;i >= 0 && i >= wins.Count - 10;i --){
				latest.Append(wins[i].time + wins[i].playername + " " + wins[i].type + "\n");
			}
			body = latest.ToString();
			break;
		case "/choujiang/flow.php":
			body = Flow(account, playername, Value(query, "phone"), Value(query, "tstamp"), Value(query, "sign"));
			break;
		default:
			body = null;
			break;
		}
		Log.Add(path.Substring(path.LastIndexOf('/') + 1) + " " + account + " -> " + (body ?? "404").TrimEnd());
		Console.WriteLine(Log[Log.Count - 1]);
		return body;
	}
	
	string Draw(string account, string playername, string zoneid, string tstamp, string sign) {
		if(sign != helper.GetMD5(account + playername + zoneid + tstamp + ChouJiangHelper.KEY)){
			return Json("code", 0);
		}
		int used;
		draws.TryGetValue(account, out used);
		if(used >= DRAWS){
			return Json("code", 1, "description", "余额不足");
		}
		draws[account] = used + 1;
		int position = random.Next(1, 13);
		Win win = new Win();
		win.account = account;
		win.playername = playername;
		win.time = DateTime.Now.ToString("MM-dd HH:mm ");
		win.type = Prizes[position - 1];
		wins.Add(win);
		return Json("code", 2, "id", position, "type", win.type);
	}
	
	string Flow(string account, string playername, string phone, string tstamp, string sign) {
		if(sign != helper.GetMD5(account + playername + phone + tstamp + ChouJiangHelper.KEY)){
			return Json("code", 0, "description", "签名错误");
		}
		foreach(Win win in wins){
			if(win.account == account && win.type == "FLOW" && !win.claimed){
				win.claimed = true;
				return Json("code", 3, "description", "流量已充值到" + phone);
			}
		}
		return Json("code", 1, "description", "没有可领取的流量");
	}
	
	static string Value(Dictionary<string, string> query, string key) {
		string value;
		return query.TryGetValue(key, out value) ? value : "";
	}
	
	static string Json(params object[] pairs) {
		Dictionary<string, object> values = new Dictionary<string, object>();
		for(int i = 0;i < pairs.Length;i += 2){
			values[(string)pairs[i]] = pairs[i + 1];
		}
		return JsonMapper.ToJson(values);
	}
}
