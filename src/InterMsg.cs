using System.Collections.Generic;

namespace InterMsg {
	
	/*
	 * The client's side of the game server: what it told us, and the requests we send it.
	 */
	public class InterClient {
		
		public InterMap mMap = new InterMap();
		public InterGhost mMainCharacter = new InterGhost();
		public Dictionary<int,ItemDesp> mItemDesp2 = new Dictionary<int,ItemDesp>();//物品描述
		
		public void IconTalk(string npc, string param, string talkId) {
			GameServer.Talk(npc, param, talkId);
		}
		
		public void GetItemDesp(int typeId, string param) {
			GameServer.GetItemDesp(this, typeId);
		}
		
		public void VcoinShopList(int state, int page) {
			GameServer.VcoinShopList(state, page);
		}
	}
	
	public class InterGhost {
		public string mName;
	}
	
	public class InterMap {
		public string mMapFile;
		public string mName;
	}
	
	public class ItemDesp {
		public int mIconID;
		public string mName;
	}
}
