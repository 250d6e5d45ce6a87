// The host's part of Unity: the scene, the blank prefabs that the UI bundles stand for, frames,
// and the commands that stand for clicks, typing and the game server's answers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using InterMsg;
using InterSource;
using UnityEngine;

/// <summary>
/// Builds a scene of blank objects for the UI scripts and runs text commands on it. Do depends on
/// the Global and StaticData values the constructor sets, so construct a Host before calling Do.
/// </summary>
public class Host {

	// Bundle name and the panel script on its prefab.
	static readonly object[] Bundles = {
		"ChouJiangPanel", typeof(ChouJiangPanel), "QHLB", typeof(QHLB), "KFYL", typeof(KFYL),
		"ZJJN", typeof(ZJJN), "QWFW", typeof(QWFW), "ZGBQ", typeof(ZGBQ), "ZZHY", typeof(ZZHY),
		"RCHD", null, "TeseWanfaPanel", typeof(TesewanfaPanel), "BonusPanel", typeof(TreasureDig),
		"BonusItemPanel", typeof(TreasureItem), "7DayPanel", typeof(SevenDay),
		"CZJiangLiPanel", typeof(SevenDayCz), "SignInPanel", typeof(EveryDay),
		"BMPPanel", typeof(ChongZhi), "FBCOUNTTIME", typeof(FBCOUNTTIME), "PKCOUNTTIME", typeof(PKCOUNTTIME),
	};
	// Fields that hold prefabs the scripts instantiate, with the script on that prefab.
	static readonly Dictionary<string, Type> InnerPrefabs = new Dictionary<string, Type> {
		{ "CZPrefab", typeof(CZPrefab) }, { "ZENGSONG", typeof(ZengSong) },
		{ "Res_Time", typeof(ShenShiZhiTaLevel) }, { "BOX", null },
	};
	// Fields that the scripts or loaders fill themselves.
	static readonly string[] LeftEmpty = { "_UIMsgReceive", "TimeAnchor", "Anchor", "uiCamera" };
	// Parts of the lucky wheel that its script shows when needed.
	static readonly string[] Hidden = { "HelpPanel", "mPhoneNumberInputPanel", "mEmailItemTipPanel", "mJieGuo", "mShareButton" };

	/// <summary>
	/// The UI root's script; Open sets its TeseOrBoss and calls its OpenPanel.
	/// </summary>
	public readonly UIMsgReceive UI;

	public Host(string dataPath, string resUrl) {
		// The static PlayerLoop and GameServer state is reset first, so an earlier Host's objects
		// and requests don't carry over.
		PlayerLoop.Reset();
		GameServer.Requests.Clear();
		// StaticData.SavePath reads this, so NetLoad's cache folder and Global.ASSERT_PATH both
		// lie under dataPath.
		Application.persistentDataPath = dataPath;
		Directory.CreateDirectory(dataPath);
		StaticData.MAINURL = resUrl;
		// A new client drops login and map values left by any earlier Host.
		Global.mInterClient = new InterClient();

		GameObject root = new GameObject("UIRoot");
		GameObject windows = Child(root, "Windows");
		BGController bg = Child(windows, "BG").AddComponent<BGController>();
		bg.mBackground = Child(bg.gameObject, "mBackground");
		GameObject leftPanel = Child(windows, "LeftPanel");
		GameObject jiaZai = Child(windows, "JiaZai");
		// The loading overlay starts hidden; loadBMP hides it again once the recharge panel is
		// placed.
		jiaZai.SetActive(false);
		GamePanelOut panelOut = Child(windows, "GamePanelOut").AddComponent<GamePanelOut>();
		// The root's references are set right after the component is added: Windows for the show
		// and hide messages, _BGController as the parent of opened panels.
		UI = root.AddComponent<UIMsgReceive>();
		UI.Windows = windows;
		UI.JiaZai = jiaZai;
		UI.LeftPanel = leftPanel;
		UI._BGController = bg;
		UI._GamePanelOut = panelOut;

		// Bundles alternates name and script, hence the step of two; RCHD's null type gives a
		// prefab with no script.
		for(int i = 0;i < Bundles.Length;i += 2){
			AssetBundle.Register((string)Bundles[i], Prefab((string)Bundles[i], (Type)Bundles[i + 1]));
		}
	}

	static GameObject Child(GameObject parent, string name) {
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		// Names in Hidden start inactive, and Show skips an inactive object together with its
		// whole subtree.
		child.SetActive(Array.IndexOf(Hidden, name) < 0);
		return child;
	}

	/// <summary>
	/// A null script, as for RCHD or BOX, leaves the prefab empty.
	/// </summary>
	static GameObject Prefab(string name, Type script) {
		GameObject prefab = PlayerLoop.NewPrefab(name);
		if(script != null){
			Fill(prefab.AddComponent(script));
		}
		return prefab;
	}

	/*
	 * A blank child, named as the field, for each object the script references.
	 */
	static void Fill(Component script) {
		GameObject owner = script.gameObject;
		// Only public instance fields are seen; ints, strings and other types match no branch and
		// keep their defaults. LeftEmpty is checked first, so those names stay null even when
		// InnerPrefabs or the type would match.
		foreach(FieldInfo field in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)){
			Type type = field.FieldType;
			Type inner;
			if(Array.IndexOf(LeftEmpty, field.Name) >= 0){
				continue;
			}
			if(InnerPrefabs.TryGetValue(field.Name, out inner)){
				// A GameObject field gets a separate prefab with the listed script, not a child.
				// Any other type is taken as a list of 8 empty prefabs named field plus index, for
				// example ZENGSONG0 to ZENGSONG7.
				field.SetValue(script, type == typeof(GameObject) ? Prefab(field.Name, inner) : Parts(type, field.Name, 8, name => Prefab(name, null)));
			}
			else if(type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)){
				Type item = type.GetGenericArguments()[0];
				// A List<T> field gets 12 children named field plus index 0 to 11, each built by
				// Part for T, so list items that are scripts are filled in turn.
				field.SetValue(script, Parts(type, field.Name, 12, name => Part(owner, name, item)));
			}
			else if(type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)){
				// Part calls Fill on any component it adds, so references nested in referenced
				// scripts get their own blank children.
				field.SetValue(script, Part(owner, field.Name, type));
			}
		}
	}

	static object Part(GameObject owner, string name, Type type) {
		GameObject child = Child(owner, name);
		// GameObject and Transform fields take the child itself, with nothing added or filled.
		if(type == typeof(GameObject)){
			return child;
		}
		if(type == typeof(Transform)){
			return child.transform;
		}
		Component component = child.AddComponent(type);
		if(component is UIAnchor anchor){
			anchor.side = UIAnchor.Side.Right;
		}
		Fill(component);
		return component;
	}

	static IList Parts(Type listType, string name, int count, Func<string, object> make) {
		// The list is created from the field's own type, so its element type matches what SetValue
		// expects.
		IList list = (IList)Activator.CreateInstance(listType);
		for(int i = 0;i < count;i ++){
			list.Add(make(name + i));
		}
		return list;
	}

	/*
	 * Runs one command: login, map, open, msg, send, type, run or show.
	 */
	public void Do(string line) {
		// Words are split on single spaces after trimming, so a double space yields an empty word
		// and shifts later positions. A missing word throws, and Program's loop reports it with
		// the line.
		string[] words = line.Trim().Split(' ');
		switch(words[0]){
		case "login":
			DisplayMap.mLoginName = words[1];
			Global.mInterClient.mMainCharacter.mName = words[2];
			DisplayMap.mServerId = words[3];
			break;
		case "map":
			Global.mInterClient.mMap.mMapFile = words[1];
			Global.mInterClient.mMap.mName = Rest(line, 2);
			break;
		case "open":
			Open(words[1], Rest(line, 2));
			break;
		case "msg":
			Msgparam msg = new Msgparam();
			int type;
			// The type is a number or an MsgTypes name: "msg UI_OPEN_WINDOWS" gives 4, while
			// 13605, which has no name, must be given as a number.
			msg.msgType = int.TryParse(words[1], out type) ? type : (int)Enum.Parse<MsgTypes>(words[1]);
			msg.param = words.Length > 2 ? int.Parse(words[2]) : 0;
			msg.msgDirection = words.Length > 3 ? int.Parse(words[3]) : 0;
			// Global.mUIReceive is set by UIMsgReceive.Awake, and uiToui receives the Msgparam.
			Global.mUIReceive.SendMessage("uiToui", msg);
			break;
		case "send":
			string arg = Rest(line, 3);
			// An empty rest sends null rather than "".
			GameObject.Find(words[1]).SendMessage(words[2], arg == "" ? null : arg);
			break;
		case "type":
			UIInput input = GameObject.Find(words[1]).GetComponent<UIInput>();
			// Value and label text are set together, so the script and Show see the same text.
			input.value = input.label.text = Rest(line, 2);
			break;
		case "run":
			PlayerLoop.Run(float.Parse(words[1]));
			break;
		case "show":
			// Prints every root's active subtree, one line per object.
			foreach(GameObject root in PlayerLoop.Roots){
				Show(root, "");
			}
			break;
		case "":
			break;
		default:
			Console.WriteLine("unknown command: " + words[0]);
			break;
		}
	}

	/// <summary>
	/// Turns the words after the panel name into OpenPanel's param. FBCOUNTTIME takes a number and
	/// an optional message, so "30 Boss near" gives limittime 30 and msg "Boss near".
	/// TeseWanfaPanel takes the view, then the param. Anything else is an int when it parses,
	/// otherwise the text, and 0 when empty.
	/// </summary>
	void Open(string name, string arg) {
		string[] words = arg.Split(' ', 2);
		int number;
		object param = 0;
		if(name == "FBCOUNTTIME"){
			param = new Dictionary<object, object> { { "limittime", int.Parse(words[0]) }, { "msg", words.Length > 1 ? words[1] : "" } };
		}
		else if(name == "TeseWanfaPanel"){
			// OpenPanel reads TeseOrBoss to pick the boss or activity loader, so it is set before
			// the call.
			UI.TeseOrBoss = int.Parse(words[0]);
			param = int.Parse(words[1]);
		}
		else if(arg != ""){
			param = int.TryParse(arg, out number) ? number : arg;
		}
		UI.OpenPanel(name, param);
	}

	// The text from the given word to the end of the line.
	static string Rest(string line, int word) {
		// Splitting into word + 1 pieces keeps the tail whole: for "send Btn OnClick a b" and word
		// 3, the pieces are send, Btn, OnClick and "a b".
		string[] words = line.Trim().Split(' ', word + 1);
		return words.Length > word ? words[word] : "";
	}

	/// <summary>
	/// Paths join names with '/', as in UIRoot/Windows/BG. Angles are printed only when y or z is
	/// nonzero, and newlines in labels are escaped so each object stays on one line.
	/// </summary>
	static void Show(GameObject gameObject, string parent) {
		if(!gameObject.activeSelf){
			return;
		}
		string path = parent + gameObject.name;
		StringBuilder line = new StringBuilder(path + " pos" + gameObject.transform.localPosition);
		if(gameObject.transform.localEulerAngles.z != 0 || gameObject.transform.localEulerAngles.y != 0){
			line.Append(" angles" + gameObject.transform.localEulerAngles);
		}
		UILabel label = gameObject.GetComponent<UILabel>();
		UISprite sprite = gameObject.GetComponent<UISprite>();
		UITexture texture = gameObject.GetComponent<UITexture>();
		UIInput input = gameObject.GetComponent<UIInput>();
		if(label != null && label.text != null){
			line.Append(" label '" + label.text.Replace("\n", "\\n") + "'");
		}
		if(sprite != null && sprite.spriteName != null){
			line.Append(" sprite " + sprite.spriteName);
		}
		if(texture != null && texture.mainTexture != null){
			line.Append(" texture " + texture.mainTexture.width + "x" + texture.mainTexture.height);
		}
		if(input != null && input.value != null){
			line.Append(" input '" + input.value + "'");
		}
		Console.WriteLine(line);
		for(int i = 0;i < gameObject.transform.childCount;i ++){
			Show(gameObject.transform.GetChild(i).gameObject, path + "/");
		}
	}
}
