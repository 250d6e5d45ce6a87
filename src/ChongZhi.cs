/*
 * Builds the recharge page. Init reads an exchange rate from a server message. PostBMPData turns a
 * colon-separated offer string into two parallel lists of amounts and bonuses, then chongzhiInit
 * spawns one offer panel per entry in a two-column grid under RightPanel. Each panel gets the
 * rate, its amount, that amount times the rate as its currency label, a box prefab from BOX and,
 * when the bonus is positive, a bonus badge. OpenCZJL asks the UI receiver to open the recharge
 * history window.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;
public class ChongZhi : MonoBehaviour {
	
	public UISprite DuiHuanLvSprite;
	public Transform RightPanel;
	public List<GameObject> BOX = new List<GameObject>();
	public GameObject CZPrefab;
	public GameObject ZENGSONG;
	public UIMsgReceive _UIMsgReceive;
	/// <summary>
	/// Currency units per unit of money. It stays zero until Init parses a rate token, and it is
	/// copied into every spawned panel.
	/// </summary>
	private int DuiHuanLv = 0;
	/// <summary>
	/// RMB and ZSYB are parallel lists: index i in both describes the same offer, and chongzhiInit
	/// walks them together.
	/// </summary>
	private List<int> RMB = new List<int>();
	private List<int> ZSYB = new List<int>();
	
	void Awake(){
		DuiHuanLvSprite.spriteName = "1_100";
		DuiHuanLvSprite.MakePixelPerfect();
	}
	
	public void Init(string msg){
		string msgStr = msg.Split('?')[0];
		Regex r = new Regex("#(.*?)#");
		MatchCollection matches = r.Matches(msgStr);
		if(matches.Count > 0){
			foreach(Match match in matches){
				string numStr = match.Value;
				numStr = numStr.Replace("#",string.Empty);
				int rmbDuiHuanZSYB = 0;
				int.TryParse(numStr.Split('_')[0],out rmbDuiHuanZSYB);
				int zsybDuiHuanRMB = 0;
				int.TryParse(numStr.Split('_')[1],out zsybDuiHuanRMB);
				// Integer division of the second number by the first, so a token #1_100# gives
				// 100. When there are several tokens, the last one wins.
				DuiHuanLv = (zsybDuiHuanRMB/rmbDuiHuanZSYB);
				msgStr = msgStr.Replace(match.Value,string.Empty);
			}
		}
		// The offers string is fixed here: eight amounts, each with a bonus of zero, so no bonus
		// badge is created.
		PostBMPData("10_0:30_0:50_0:100_0:200_0:500_0:1000_0:5000_0");
	}
	
	
	private void PostBMPData(string offers){
		if(offers != string.Empty){
			for(int i = 0;i < offers.Split(':').Length;i ++){
				int rmb = 0;
				int.TryParse(offers.Split(':')[i].Split('_')[0],out rmb);
				int zsyb = 0;
				int.TryParse(offers.Split(':')[i].Split('_')[1],out zsyb);
				// Entries are appended, so a second call adds another full set of offers and
				// spawns another set of panels.
				RMB.Add(rmb);
				ZSYB.Add(zsyb);
			}
			chongzhiInit();
		}
	}
	
	//初始化素材数据接口
	private void chongzhiInit(){
		//初始化
		for(int i = 0;i < RMB.Count;i ++){
			GameObject o = Instantiate(this.CZPrefab) as GameObject;
			o.name = "CZPrefab" + i;
			o.transform.parent = RightPanel;
			o.transform.localScale = Vector3.one;
			float x = 0;
			float y = 0;
			// Even indices go in the left column and odd ones in the right. Rows come from i/2 and
			// are 144 units apart, so i=5 lands at (210, 24). Indices of 8 or more keep y at 0.
			if(i % 2 == 0)
				x = -210;
			else
				x = 210;
			
			if(i/2 == 0)
				y = 168;
			if(i/2 == 1)
				y = 24;
			if(i/2 == 2)
				y = -120;
			if(i/2 == 3)
				y = -264;
			
			o.transform.localPosition = new Vector3(x,y,-1);
			CZPrefab cz = o.GetComponent<CZPrefab>();
			cz._UIMsgReceive = _UIMsgReceive;
			cz.yuanbao.text = (RMB[i] * DuiHuanLv).ToString();
			cz.rmb.text = "￥ " + RMB[i];
			cz.DuiHuanLv = DuiHuanLv;
			cz.Money = RMB[i];
			//根据充值购买rmb点数 对应每个框不同
			GameObject box = Instantiate(BOX[i]) as GameObject;
			// BOX is indexed by the same i, so it must hold at least as many prefabs as there are
			// offers.
			box.transform.parent = cz.gameObject.transform;
			box.transform.localScale = Vector3.one;
			box.transform.localPosition = new Vector3(-108,0,0);
			//有优惠元宝加载优惠箱子其他不显示
			if(ZSYB[i] > 0){
				GameObject zengsong = Instantiate(ZENGSONG) as GameObject;
				zengsong.transform.parent = cz.gameObject.transform;
				zengsong.transform.localScale = Vector3.one;
				zengsong.transform.localPosition = new Vector3(-200,-48,0);
				zengsong.GetComponent<ZengSong>().yuanbao.text = ZSYB[i].ToString();
			}
		}
	}
	
	private void OpenCZJL()
	{
		PlaySound();
		/*充值纪录*/
		InterSource.Msgparam msg = new InterSource.Msgparam();
		msg.msgType = (int)InterSource.MsgTypes.UI_CHONGZHIJILU;
		msg.param = 1;
		msg.msgDirection = 1;
		Global.mUIReceive.SendMessage("uiToui",msg);
	}
	private void PlaySound(){
		Global.OpenCloseSound();
	}
	
}
