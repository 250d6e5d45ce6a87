/*
 * Drives the lucky-wheel screen. Start shows a loading cover and talks to the game world;
 * HandleTalkid_1 then loads the prize art and calls StartOk, which reveals the panel, loads the
 * player's records and everyone's, and refreshes the latter every 30 seconds. A click sends a
 * signed draw request. A code-2 reply stores the target slot and moves action from idle to 0,
 * after which FixedUpdate steps the pointer through four phases and ShowResult reloads the
 * records. ShowJieGuo shows the prize and clears running; a flow prize asks for a phone number and
 * sends a second signed request.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using InterMsg;
using ChouJiang;
using InterSource;
using LitJson;

public class ChouJiangPanel : MonoBehaviour {
	
	/*=============常量=============*/
	private int RUNNING_COUNT		=	2;//指针围着盘面转几圈
	/*=============静态=============*/
	private static Dictionary<string,int> qy;//指针位置
	/*=============面板=============*/
	public 		GameObject 		mContent;
	public 		UITexture 		mRewardTexture;
	public 		UIInput 		PhoneNumInput;
	public 		UILabel 		HelpDesp;
	public 		UILabel 		mCountText;
	public 		UILabel 		mShareText;
	public 		GameObject 		HelpPanel;
	public 		GameObject 		mPhoneNumberInputPanel;
	public 		GameObject 		mEmailItemTipPanel;
	public      UIPanel         mRightUpPanel;//右上滚动区
	public      UILabel         mRightUpText;//右上文字
	public      UILabel         mRightDownText;//右下文字
	public      GameObject      mShareButton;//分享按钮
	public 		GameObject 		mWhite;//白
	public 		GameObject 		mPointer;//指针
	public 		GameObject 		mJieGuo;//结果
	public      RewardItem      mItem;//结果Item
	public      UIScrollBar     mRightUpSlider;//右上滚动条
	public      UIScrollBar     mRightDownSlider;//右下滚动条
	public 		List<UISprite> 	mDengList1;//灯泡列表1
	public 		List<UISprite> 	mDengList2;//灯泡列表2
	
	/*=============变量=============*/
	private float 	dengTime 		= 	0;//灯泡刷新间隔
	private bool 	running 		= 	false;//判断转盘运转
	private float 	ttime 			= 	0;//每帧运行时间的积累
	private bool 	isDengShan 		= 	true;//灯是否闪烁
	private bool 	alpha1 			= 	true;//灯的亮灭选择标记
	/// <summary>
	/// Slots run from 1 to 12, one per 30 degrees, and RotatePointer wraps 12 back to 1.
	/// </summary>
	private int 	nowPosition 	= 	1;//指针位置
	private int 	targetPosition 	= 	1;//指针目标位置
	private string 	rewardType 		= 	"";//结果类型
	/// <summary>
	/// Any value above 3 means idle: Rotate returns at once, which is why the field starts at 4.
	/// </summary>
	private int 	action 			= 	4;//当前阶段,0慢启动，1旋转，2转到目标位置，3减速停止
	private int 	now 			= 	1;//每个阶段当前循环次数
	private string 	SavedNum 		= 	"";//充话费记录点充话费的时候输入的手机号码
	private string 	mShareEvent;//分享事件
	[HideInInspector]
	public UIMsgReceive _UIMsgReceive;
	
	/*=============内部类=============*/
	ChouJiangHelper helper 			= 	new ChouJiangHelper();
	
	/*=============界面变更参数=============*/
	Vector3 lastScale;
	
	/*=============旋转中间变量=============*/
	float nowAngle;//当前循环已经旋转的角度
	bool isCross15;//当前循环是否旋转了15度
	
	#region 通用
	void Start() {
		mContent.SetActive(false);
		_UIMsgReceive.JiaZai.SetActive(true);
		//说话广播游戏世界
		TalkLua("100");
		
		AdjustScreen();
	}
	
	void AdjustScreen(){
		// The previous scale is saved so OnDestroy can restore it.
		lastScale = Global.mUIReceive.GetComponent<UIMsgReceive>().Windows.transform.localScale;
		
		Global.mUIReceive.GetComponent<UIMsgReceive>().Windows.transform.localScale = DisplayMap.UICameraSize * Vector3.one;
		//窄于16:9时按1280宽度适配
		if((float)Screen.width/Screen.height < 16/9f)
		{
			// Example at 1024x768: 768/720*1280 ≈ 1365.3 units wide, so the scale is multiplied by
			// 1024/1365.3 = 0.75.
			float RealWindowsX = (Screen.height/720f) * 1280;
			float RealCoordinateX = Screen.width/RealWindowsX;
			
			Global.mUIReceive.GetComponent<UIMsgReceive>().Windows.transform.localScale *= RealCoordinateX;
		}
	}
	
	void StartOk(){
		_UIMsgReceive.JiaZai.SetActive(false);
		mContent.SetActive(true);
		
		PHPLoadMyChouJiang();
		PHPLoadAllChouJiang();
		
		//测试横滚动条
		mRightUpSlider.value = 0;
		// Bar sizes are fractions of 17: 2.72/17 = 0.16 here and 5.44/17 = 0.32 below.
		mRightUpSlider.barSize = 2.72f/17;
		mRightUpSlider.Velvovan_IsChange = true;
		
		mRightDownSlider.barSize = 5.44f/17;
		mRightDownSlider.Velvovan_IsChange = true;
		
		//非转动中不显示白色框
		mWhite.gameObject.SetActive(false);
		//定时刷新
		StartCoroutine(DelayLoadAllChouJiang());
	}
	
	void Update() {
		DengShan();
	}
	
	/// <summary>
	/// Rotation runs on the fixed step because RotatePointer scales its movement by
	/// Time.fixedDeltaTime.
	/// </summary>
	void FixedUpdate(){
		Rotate();
	}
	
	void OnDestroy(){
		// Quitting mid-draw sends the same talk id that ShowResult sends after a completed draw.
		if(running){
			//抽奖中退出，说话通知游戏世界
			TalkLua("102");
		}
		
		Global.mUIReceive.GetComponent<UIMsgReceive>().Windows.transform.localScale = lastScale;
	}
	#endregion
	
	#region 指针转动
	void Rotate() {
		//不转动
		if(action > 3){
			return;
		}
		
		ttime += Time.fixedDeltaTime;
		// Phase 0 ramps the speed up over 12 slots, phase 1 runs at full speed, phase 2 keeps
		// going until the pointer reaches targetPosition, and phase 3 slows down over exactly 12
		// slots. Since 12 slots make a full turn, the pointer stops back on the target slot.
		switch(action){
		case 0://慢启动
			ttime = 0;
			// The speed factor is now/12: the first slot turns at 1/12 of full speed and the
			// twelfth at full speed.
			if(RotatePointer(now/12f)){
				now ++;
			}
			if(now > 12){
				now = 1;
				action = 1;
			}
			break;
		case 1://旋转RUNNING_COUNT圈
			ttime = 0;
			if(RotatePointer(1)){
				now ++;
			}
			//至少转动RUNNING_COUNT圈就跳出
			if(now > RUNNING_COUNT * 12){
				now = 1;
				action = 2;
			}
			break;
		case 2://转到目标位置
			ttime = 0;
			//旋转
			RotatePointer(1);
			// This is checked after each tick, so phase 2 can end on its first tick when the
			// pointer already sits on the target slot.
			if(nowPosition == targetPosition){
				action = 3;
			}
			break;
		case 3://减速停止
			ttime = 0;
			// The factor (1.1 - now/12)/2 falls from about 0.51 at now=1 to 0.05 at now=12,
			// slowing the pointer to a crawl.
			if(RotatePointer((1.1f - now/12f)/2)){
				now ++;
			}
			if(now > 12){
				//调整指针与位置匹配
				AdjustPointerAngle();
				StartCoroutine(ShowResult());
				action = 4;
				now = 1;
			}
			break;
		}
	}
	
	/* 
	 * 调整当前位置使之匹配
	 */
	void AdjustPointerAngle(){
		float x = 0;
		float y = 180;
		// Example: slot 4 gives z = 90 degrees and slot 1 gives 0.
		float z = (nowPosition -1) * 30;
		mPointer.transform.localEulerAngles = new Vector3(x,y,z);
	}
	
	/// <summary>
	/// running stays true here; only ShowJieGuo clears it.
	/// </summary>
	IEnumerator ShowResult(){
		yield return new WaitForSeconds(0.5f);
		
		//每次开奖完成后，都刷新右下角记录
		PHPLoadMyChouJiang();
		//刷新所有记录
		PHPLoadAllChouJiang();
		TalkLua("102");
		isDengShan = true;
	}
	#endregion
	#region 响应事件
	public void Sound(){
		Global.OpenCloseSound();
	}
	
	/* 
	 * 转动转盘
	 */
	public void OnChouJiangClick() {
		if(running){
			Global.Alert("请等待本次抽奖完成。");
			return;
		}
		
		// Set before the request so repeated clicks are refused; every failed reply clears it
		// again.
		running = true;
		//停止灯
		foreach(UISprite sprite in mDengList1){
			sprite.alpha = 1;
		}
		// With both groups lit, DengShan still alternates them until a successful reply clears
		// isDengShan.
		foreach(UISprite sprite in mDengList2){
			sprite.alpha = 1;
		}
		
		//start rotate
		PHPChouJiang();
	}
	
	/*
	 * 帮助
	 */ 
	public void OnHelpClick() {
		TalkLua("101");
	}
	
	/*
	 * 结果确定
	 */ 
	public void OnQueDing() {
		mJieGuo.SetActive(false);
	}
	#region 分享
	public delegate void ShareCallBack(bool successful);
	public void OnFenxiang() {
		SharePlatform.Share(mShareText.text, shareCallBack);
	}
	
	void shareCallBack(bool successful)
	{
		// Only a successful share sends the event id taken from HandleTalkid_1.
		if(!successful)
			return;
		
		TalkLua(mShareEvent);
	}
	#endregion
	#endregion
	
	#region UI设置
	/*
	 * 处理对话事件
	 */
	public void HandleTalkid_1(string content) {
		// The content is split on '_' with empty parts dropped, giving texture name, count text,
		// share text and share event in that order. Without any '_' nothing runs, so StartOk is
		// not reached this way.
		if(content.Contains("_")){
			string[] contentList = content.Split(new char[]{'_'},StringSplitOptions.RemoveEmptyEntries);
			LoadRewardTexture(contentList[0]);
			//结果文字
			if(contentList.Length > 1){
				SetCountText(contentList[1]);
			}
			//分享文字
			if(contentList.Length > 2){
				SetShareText(contentList[2]);
			}
			
			//分享事件
			if(contentList.Length > 3){
				mShareEvent = contentList[3];
				SetShareButtonActive(true);
			}
		}
	}
	
	
	/*
	 * 每隔30秒刷新
	 */ 
	IEnumerator DelayLoadAllChouJiang(){
		while(true){
			yield return new WaitForSeconds(30);
			PHPLoadAllChouJiang();
		}
	}
	
	/*
	 * 转动指针，每转过30度前进一个位置
	 */ 
	bool RotatePointer(float xishu){
		//每秒700度乘以系数
		float delta = Time.fixedDeltaTime * 700 * xishu;
		// Full speed is 700 degrees per second. At a 0.02 s fixed step that is 14 degrees per
		// tick, so a 30-degree slot takes about three ticks.
		mPointer.transform.Rotate(0, 0, delta);
		nowAngle += delta;
		//是否转过15度
		if(isCross15 == false && nowAngle >= 15){
			isCross15 = true;
			RotateWhite();
		}
		//旋转30度，转回到一个灯
		if(nowAngle >= 30) {
			// The overshoot is carried into the next slot instead of being discarded.
			nowAngle -= 30;
			//位置改变
			nowPosition = ((++nowPosition)>12?1:nowPosition);
			isCross15 = false;//15度旋转重新设置
			return true;
		}
		return false;
	}
	
	/*
	 * 来回切换旋转white的位置
	 */ 
	void RotateWhite(){
		mWhite.gameObject.SetActive(true);
		mWhite.transform.Rotate(0,0,30);
	}
	
	#region PHP
	private void PHPLoadMyChouJiang() {
		//获取我的记录
		string account = DisplayMap.mLoginName;
		string playername = ((InterGhost)Global.mInterClient.mMainCharacter).mName;
		// The player name is percent-encoded for the query, while the account is appended as it
		// is.
		string url = ChouJiangHelper.URL_MY + "?account=" + account + "&playername=" + helper.UrlEncode(playername);
		StartCoroutine(PHPLoadMyChouJiang(url));
	}
	
	IEnumerator PHPLoadMyChouJiang(string url){
		WWW Load = new WWW (url);
		yield return Load;
		if (Load.error != null) {
			Debug.Log(url);
		} else {
			PHPLoadMyChouJiangDone(Load.text);
		}
	}
	
	public void PHPLoadMyChouJiangDone(string retVal) {
		//记录
		string recordStr = "";
		JsonData jsonData = JsonMapper.ToObject(retVal);
		// Expects {"record":[{"time":...,"msg":...}]}; each record becomes one line with time
		// followed directly by msg.
		JsonData records = jsonData["record"];
		for(int i = 0;i < records.Count;i ++)
		{
			string time = records[i]["time"].ToString();
			string msg  = records[i]["msg"].ToString();
			recordStr = recordStr + time + msg + "\n";
		}
		mRightDownText.text = recordStr;
		mRightDownSlider.value = 0;
	}
	
	private void PHPLoadAllChouJiang() {
		string url = ChouJiangHelper.URL_NEW;
		StartCoroutine(PHPLoadAll(url));
	}
	
	IEnumerator PHPLoadAll(string url){
		WWW Load = new WWW (url);
		yield return Load;
		if (Load.error != null) {
			Debug.Log(url);
		} else {
			mRightUpText.text = Load.text;
			
			mRightUpSlider.value = 0;
		}
	}
	
	private void PHPChouJiang() {
		//区服，
		//账号，用户名
		string account = DisplayMap.mLoginName;
		string playername = ((InterGhost)Global.mInterClient.mMainCharacter).mName;
		string zoneid = DisplayMap.mServerId;
		string tstamp = helper.GetTimeStamp(true);
		// The signature hashes the raw, unencoded name together with the other query values in
		// this order, ending with KEY.
		string sign = helper.GetMD5(account + playername + zoneid + tstamp + ChouJiangHelper.KEY);
		string url = ChouJiangHelper.URL_CJ + "?account=" + account + "&playername=" + helper.UrlEncode(playername) + "&zoneid=" + zoneid + "&tstamp=" + tstamp + "&sign=" + sign;
		StartCoroutine(PHPChouJiang(url));
	}
	
	IEnumerator PHPChouJiang(string url){
		WWW Load = new WWW (url);
		yield return Load;
		if (Load.error != null) {
			Debug.Log(url);
			running = false;
		} else {
			PHPChouJiangDone(Load.text);
		}
	}
	
	public void PHPChouJiangDone(string retVal) {
		JsonData jsonData = JsonMapper.ToObject(retVal);
		int resultCode = int.Parse(jsonData["code"].ToString());
		switch(resultCode){
		// The default label shares case 0, so any code other than 1 or 2 is reported as a busy
		// system.
		default://其他返回码同系统错误
		case 0://系统错误
			Global.Alert("系统繁忙，请稍候再试。");
			running = false;
			break;
		case 1://余额不足
			string description = jsonData["description"].ToString();
			
			Global.Alert(description);
			running = false;
			break;
		case 2://正常
			// id must be a slot number from 1 to 12 for phase 2 to reach it.
			targetPosition = int.Parse(jsonData["id"].ToString());
			rewardType = jsonData["type"].ToString();
			
			//转动
			action = 0;
			// Resets all spin state so each draw starts in phase 0 from zero angle.
			ttime = 0;
			now = 1;
			nowAngle = 0;
			isCross15 = false;
			isDengShan = false;
			break;
		}
	}
	#endregion
	
	public void SetCountText(string text) {
		mCountText.text = text;
	}
	
	private void SetShareText(string text) {
		mShareText.text = text;
	}

	private void SetShareButtonActive(bool active) {
		mShareButton.SetActive(active);
	}
	#endregion
	
	#region Email接受道具
	public void InputSubmit() {
		if(string.IsNullOrEmpty(PhoneNumInput.label.text)){
			Global.Alert("请输入11位手机号码");
			return;
		}
		//验证通过
		if(!helper.BolNum(PhoneNumInput.label.text)){
			Global.Alert("请正确输入11位手机号码");
			return;
		}
		
		SavedNum = PhoneNumInput.label.text;
		
		//后台充话费
		PHPGetLiuLiang();
	}
	#endregion
	
	#region 物品道具
	private void HandleTypeId(string typeIdStr,string numberStr) {
		// The switch reads rewardType from the last draw reply, not typeIdStr; other types open no
		// panel.
		switch(rewardType){
		case "JD_CARD":
			mEmailItemTipPanel.SetActive(true);
			break;
		case "FLOW":
			mPhoneNumberInputPanel.SetActive(true);
			// Prefills the last submitted number, or a prompt when no number has been saved yet.
			PhoneNumInput.value = PhoneNumInput.label.text = PhoneNumInput.savedAs = string.IsNullOrEmpty(SavedNum)?"请输入手机号码":SavedNum;
			break;
		}
		
		// int.Parse throws on a non-numeric id.
		int typeId = int.Parse(typeIdStr);
		StartCoroutine(UpdateItem(typeId,numberStr));
	}
	
	IEnumerator UpdateItem(int typeId,string numberStr){
		// Polls every half second and requests the description each time it is still missing,
		// stopping once mItemDesp2 has the id.
		while(true){
			if(Global.mInterClient.mItemDesp2.ContainsKey(typeId)){
				int iconID = Global.mInterClient.mItemDesp2[typeId].mIconID;
				string url = "data/i/" + ToolsID2String.tran(iconID) + ".png";
				mItem.ClearData();
				mItem.SetData(url,"",
				              Global.mInterClient.mItemDesp2[typeId].mName,
				              numberStr,0);
				
				break;
			}
			else{
				//请求属性
				Global.mInterClient.GetItemDesp(typeId, "");
			}
			yield return new WaitForSeconds(0.5f);
		}
	}
	#endregion
	
	#region 奖品道具
	private void LoadRewardTexture(string fileName) {
		string url = "data/zpcj/"+fileName+".png";
		LoadRewardTextureDone(url);
	}
	
	public void LoadRewardTextureDone(string url) {
		// The load is synchronous, and the bytes become a texture only when they are non-null.
		byte[] bytes = Global.netload.LoadData(url, 20483);
		if(null != bytes)
		{
			Texture2D tex = Global.byte2texture(bytes);
			if(tex != null)
			{
				mRewardTexture.mainTexture = tex;
				mRewardTexture.MakePixelPerfect();
				tex = null;
			}
			bytes = null;
		}
		
		// StartOk runs even when no texture was loaded, so the panel still opens.
		StartOk();
	}
	#endregion
	
	#region 显示抽奖结果
	/*
	 * 显示抽奖结果
	 */ 
	public void ShowJieGuo(string msg) {
		mJieGuo.SetActive(true);
		
		running = false;//指针可以继续点击触发
		//拆一下字符串
		string[] msgList = msg.Split(new char[]{'_'},StringSplitOptions.RemoveEmptyEntries);
		// msg must hold at least two '_'-separated parts: the item type id, then the count.
		HandleTypeId(msgList[0],msgList[1]);
	}
	#endregion
	
	private void TalkLua(string talkId) {
		Global.mInterClient.IconTalk("luckwheel","",talkId);
	}
	
    /*
     * 闪烁灯泡
     */ 
	private void DengShan() {
		//灭灯开关
		if(isDengShan == false)
		{
			return;
		}
		// Every 0.25 s the two bulb groups swap, so one group is lit while the other is dark.
		dengTime += Time.deltaTime;
		if(dengTime >= 0.25f){
			dengTime = 0;
			if(alpha1){
				ChangeDengAlpha(1,0);
			}
			else{
				ChangeDengAlpha(0,1);
			}
			alpha1 = !alpha1;
		}
	}
	
	private void ChangeDengAlpha(float a,float b){
		foreach(UISprite sprite in mDengList1){
			sprite.alpha = a;
		}
		foreach(UISprite sprite in mDengList2){
			sprite.alpha = b;
		}
	}
	/**
	 * 弹出帮助面板
	 */ 
	public void ShowHelp(string msg) {
		HelpDesp.text = msg;
		HelpPanel.SetActive(true);
	}
	
	public void CloseHelp() {
		HelpPanel.SetActive(false);
	}
	
	public void CloseEmailItemTipPanel() {
		mEmailItemTipPanel.SetActive(false);
	}
	#region 充话费
	private void PHPGetLiuLiang() {		
		//区服，
		//账号，用户名
		string account = DisplayMap.mLoginName;
		string playername = ((InterGhost)Global.mInterClient.mMainCharacter).mName;
		string tstamp = helper.GetTimeStamp(true);
		// Signed like the draw request, with the phone number in place of the zone id.
		string sign = helper.GetMD5(account + playername + SavedNum + tstamp + ChouJiangHelper.KEY);
		string url = ChouJiangHelper.URL_GET_LIULIANG + "?account=" + account + "&playername=" + helper.UrlEncode(playername) + "&phone=" + SavedNum + "&tstamp=" + tstamp + "&sign=" + sign;
		StartCoroutine(PHPGetLiuLiang(url));
	}
	
	IEnumerator PHPGetLiuLiang(string url){
		WWW Load = new WWW (url);
		yield return Load;
		if (Load.error != null) {
			Debug.Log(url);
		} else {
			PHPGetLiuLiangDone(Load.text);
		}
	}
	
	private void PHPGetLiuLiangDone(string retVal) {
		JsonData jsonData = JsonMapper.ToObject(retVal);
		int resultCode = int.Parse(jsonData["code"].ToString());
		string description = jsonData["description"].ToString();
		// Codes 0 to 2 only raise an alert. Code 3 also closes the phone panel, and any other code
		// does nothing.
		switch(resultCode){
		case 0://未成功
		case 1://充值失败
		case 2://联系客服
			Global.Alert(description);
			break;
		case 3://成功
			Global.Alert(description);
			mPhoneNumberInputPanel.SetActive(false);
			break;
		}
	}
	#endregion
}
