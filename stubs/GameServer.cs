// Stand-in for the game server, not the real one: it logs each request of InterClient as a line
// (e.g. "talk luckwheel 100") and keeps them in order. It answers an item-description request
// itself; talk answers are the host's part.
using System.Collections.Generic;
using InterMsg;
using UnityEngine;

public static class GameServer {
	
	public static readonly List<string> Requests = new List<string>();
	
	static void Receive(string request) {
		Requests.Add(request);
		Debug.Log(request);
	}
	
	public static void Talk(string npc, string param, string talkId) {
		Receive("talk " + npc + " " + talkId + (string.IsNullOrEmpty(param) ? "" : " " + param));
	}
	
	// The item's icon id is its type id; its name is made from it.
	public static void GetItemDesp(InterClient client, int typeId) {
		Receive("itemdesp " + typeId);
		ItemDesp desp = new ItemDesp();
		desp.mIconID = typeId;
		desp.mName = "item" + typeId;
		client.mItemDesp2[typeId] = desp;
	}
	
	public static void VcoinShopList(int state, int page) {
		Receive("shoplist " + state + " " + page);
	}
}
