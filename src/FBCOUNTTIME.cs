/*
 * Shows a dungeon countdown. setData reads a limit in seconds and a caption from a dictionary, or
 * closes the windows at once when the limit is zero. Update counts real time and refreshes the
 * label twice a second as hh:mm:ss, or as mm:ss under an hour. When the count passes the limit, it
 * clears auto-fight and sends close and countdown messages to the UI receiver. Guess-type
 * countdowns also open windows once when eight seconds remain, and two specific maps get a
 * repositioned panel or a floor label under a top anchor.
 */
using UnityEngine;
using System.Collections.Generic;
using InterSource;


public class FBCOUNTTIME : MonoBehaviour {

	public UILabel time;
	public UILabel title;
	public GameObject Res_Time;
	public GameObject TimeAnchor;
	private int limittime;
	private float counttime;
	private int lefttime;
	private int hour;
	private int min;
	private int sec;
	private string displayhour;
	private string displaymin;
	private string displaysec;
	private float dealtime;
	private bool initflag;
	private bool isPKType;
	private bool PKStart;
	
	public void setData(object data){
		this.title.gameObject.SetActive(false);
		Dictionary<object,object> tempData = (Dictionary<object,object>)data;
		// Expects the keys "limittime" (a boxed int) and "msg" (a string); a wrong type throws at
		// these casts.
		this.limittime = (int)tempData["limittime"];
		if(this.limittime != 0)
		{
			this.title.text = (string)tempData["msg"];
			if((string)tempData["msg"] == "竞猜倒计时")
			{
				this.isPKType = true;
			}
			
			this.counttime = 0.0f;
			this.dealtime = 0;
			this.initflag = true;
			
			if(Global.mInterClient.mMap.mMapFile == "zyz")
			{
				transform.parent = Global.mUIReceive.GetComponent<UIMsgReceive>().LeftPanel.transform.parent;
				transform.localPosition = new Vector3(500,-50,0);
			}
			if(Global.mInterClient.mMap.mName == "神识之塔")
			{
				// The anchor is created on first use and then reused; it is parented to Windows
				// and pinned to the top of the screen with a 24% downward offset.
				if(TimeAnchor == null)
				{
					TimeAnchor = new GameObject();
					TimeAnchor.transform.parent = Global.mUIReceive.GetComponent<UIMsgReceive>().Windows.transform;
					TimeAnchor.transform.localScale = Vector3.one;
					
					UIAnchor anchor = TimeAnchor.AddComponent<UIAnchor>();
					anchor.uiCamera = UICamera.mainCamera;
					anchor.side = UIAnchor.Side.Top;
					anchor.relativeOffset = new Vector2(0,-0.24f);
				}
				
				string content = title.text;
				
				if(string.IsNullOrEmpty(content) == false)
				{
					// Replaces these two characters in the caption with D and L before the text
					// goes on the floor label.
					content = content.Replace("第","D");
					content = content.Replace("层","L");
				}
				
				GameObject copyObj = (GameObject)Instantiate(Res_Time);
				copyObj.transform.parent = TimeAnchor.transform;
				copyObj.transform.localScale = Vector3.one;
				// The label starts one screen width to the left; ShenShiZhiTaLevel.Start then
				// places it under the anchor.
				copyObj.transform.localPosition = new Vector3(-Screen.width,0,0);
				
				ShenShiZhiTaLevel levelTA = copyObj.GetComponent<ShenShiZhiTaLevel>();
				levelTA._Label.fontSize = 24;
				levelTA._Label.text = content;
				levelTA.Anchor = TimeAnchor.transform;
			}
		}
		else
		{
			Msgparam msg_params = new Msgparam();
			msg_params.msgType = (int)MsgTypes.UI_CLOSE_WINDOWS;
			Global.mUIReceive.SendMessage("uiToui",msg_params);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(this.initflag == false)
			return;
		
		//按真实时间计时，不受timeScale影响，暂停(timeScale为0)时也照常
		this.counttime += Time.unscaledDeltaTime;
		this.dealtime  += Time.unscaledDeltaTime;
		
		if(this.dealtime >= 0.5f){
			this.dealtime = 0;
			// Worked case: limittime 3725 at counttime 0 gives 1 h, 2 min, 5 s and the label
			// "01:02:05"; with 125 seconds left it shows "02:05".
			if(this.limittime >= (int)this.counttime)
			{
				this.lefttime = this.limittime - (int)this.counttime;
				this.min = (this.lefttime%3600)/60;
				this.hour = this.lefttime/3600;
				this.sec = this.lefttime%60;
				if(this.hour < 10){
					this.displayhour = "0" + this.hour.ToString();
				}
				else{
					this.displayhour = this.hour.ToString();
				}
				if(this.min < 10){
					this.displaymin = "0" + this.min.ToString();
				}
				else{
					this.displaymin = this.min.ToString();
				}
				if(this.sec < 10){
					this.displaysec = "0" + this.sec.ToString();	
				}
				else{
					this.displaysec = this.sec.ToString();	
				}
				if(this.displayhour != "00"){
					this.time.text = this.displayhour + ":" + this.displaymin + ":" + this.displaysec;		
				}
				else{
					this.time.text = this.displaymin + ":" + this.displaysec;
					// PKStart is acted on below in the same frame, outside the half-second block.
					if(this.isPKType&&this.time.text == "00:08")
					{
						PKStart = true;
						//每半秒刷新一次，00:08会显示两次，只打开一次窗口
						this.isPKType = false;
					}
				}				
			}
			else
			{
				//倒计时达到上限退出自动战斗
				DisplayMap.mAutoFightState = 0;	
				Msgparam msg_params = new Msgparam();
				msg_params.msgType = (int)MsgTypes.UI_CLOSE_WINDOWS;
				Global.mUIReceive.SendMessage("uiToui",msg_params);
				PKStart = false;
				msg_params.msgType = (int)MsgTypes.UI_FBCOUNTTIME;
				Global.mUIReceive.SendMessage("uiToui",msg_params);
			}
		}
		if(PKStart)
		{
			PKStart = false;
			Msgparam msg_param = new Msgparam();
			msg_param.msgType = (int)MsgTypes.UI_OPEN_WINDOWS;
			Global.mUIReceive.SendMessage("uiToui",msg_param);
		}
	}
}
