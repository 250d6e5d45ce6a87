/*
 * Runs ChouJiangPanel against a local ChouJiangServer, reached through the http_proxy environment
 * variable, while talk requests go to GameServer. OpenWheel writes the two PNG files the panel
 * loads from its cache, logs in and opens the panel. It then sends a HandleTalkid_1 reply whose
 * underscore-separated parts give the prize picture, count text, share text and share key. Alerts
 * are counted from the debug log, and server.Log keeps each request with its answer after "->".
 */
using System;
using LitJson;
using UnityEngine;
using Xunit;

// The lucky wheel against the lucky-draw server stand-in, reached through http_proxy.
public class WheelTests {

	/// <summary>
	/// The clone name is used both to find the panel and as the target of every "send" line.
	/// </summary>
	const string Wheel = "ChouJiangPanel(Clone)";

	// A server whose first draw lands on a position other than 1 holding that prize.
	static ChouJiangServer Server(string firstPrize) {
		// Seeds are tried from 0 upward until a Random on that seed draws a first position from 1
		// to 12 that is not 1 and holds the wanted prize. The server gets a new Random on the same
		// seed, which yields the same sequence.
		int seed = -1;
		int position;
		do{
			position = new Random(++ seed).Next(1, 13);
		}while(position == 1 || ChouJiangServer.Prizes[position - 1] != firstPrize);
		ChouJiangServer server = new ChouJiangServer(0, new Random(seed));
		server.Start();
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + server.Port);
		return server;
	}

	static Host OpenWheel(string account) {
		Host host = Scene.Start();
		Scene.WritePng(StaticData.SavePath + "/cache/data/zpcj/jp01.png", 200, 120);
		Scene.WritePng(StaticData.SavePath + "/cache/data/i/1001.png", 64, 64);
		return host.Run("login " + account + " 张三 7", "open ChouJiangPanel", "run 1",
			"send " + Wheel + " HandleTalkid_1 jp01_剩余3次_分享得1次_share01", "run 1");
	}

	static ChouJiangPanel Panel {
		get { return Scene.Find<ChouJiangPanel>(Wheel); }
	}

	static int AlertCount(string text) {
		int count = 0;
		foreach(string line in Debug.Lines){
			count += line == "Alert: " + text ? 1 : 0;
		}
		return count;
	}

	[Fact]
	public void TheWheelOpensWithItsPrizePictureAndRecords() {
		ChouJiangServer server = Server("ITEM");
		Host host = Scene.Start().Run("login acc4 张三 7", "open ChouJiangPanel", "run 1");
		Assert.Contains("talk luckwheel 100", GameServer.Requests);
		Assert.True(host.UI.JiaZai.activeSelf);

		OpenWheel("acc4");
		Assert.False(GameObject.Find("JiaZai").activeSelf);
		Assert.Equal(200, Panel.mRewardTexture.width);
		Assert.Equal("剩余3次", Panel.mCountText.text);
		Assert.Equal("分享得1次", Panel.mShareText.text);
		Assert.True(Panel.mShareButton.activeSelf);
		Assert.Contains("my.php acc4 -> {\"record\":[]}", server.Log);
		Assert.Contains(server.Log, line => line.StartsWith("new.txt"));
	}

	[Fact]
	public void ASpinStopsOnTheAnsweredPositionAndReloadsTheRecords() {
		ChouJiangServer server = Server("ITEM");
		OpenWheel("acc5").Run("send " + Wheel + " OnChouJiangClick", "run 1", "send " + Wheel + " OnChouJiangClick");
		// The second click during the spin only alerts and sends no second draw.
		Assert.Equal(1, AlertCount("请等待本次抽奖完成。"));
		Assert.Single(server.Log, line => line.StartsWith("cj.php"));

		Assert.DoesNotContain("talk luckwheel 102", GameServer.Requests);
		PlayerLoop.Run(11);
		string answer = server.Log.Find(line => line.StartsWith("cj.php"));
		// The position is parsed from the logged JSON answer. The pointer turns 30 degrees per
		// step from position 1, so position 4 rests at 90.
		int position = (int)JsonMapper.ToObject(answer.Substring(answer.IndexOf("-> ") + 3))["id"];
		Assert.Equal((position - 1) * 30, Panel.mPointer.transform.localEulerAngles.z, 3);
		Assert.Contains("talk luckwheel 102", GameServer.Requests);
		Assert.EndsWith("ITEM\n", Panel.mRightDownText.text);
		Assert.Contains("张三 ITEM", Panel.mRightUpText.text);
	}

	[Fact]
	public void ABadSignUsedUpDrawsOrAFailedDrawFreeTheWheel() {
		Server("ITEM");
		// Both clicks on this account give the busy alert, and the second gets no wait alert, so
		// the first failure did not leave the wheel spinning.
		Host host = OpenWheel("acc&x=1").Run("send " + Wheel + " OnChouJiangClick", "run 0.1", "send " + Wheel + " OnChouJiangClick", "run 0.1");
		Assert.Equal(2, AlertCount("系统繁忙，请稍候再试。"));

		host.Run("login acc6 张三 7");
		for(int i = 0;i < 3;i ++){
			// Three draws with their results shown use up the three remaining draws, so the next
			// two clicks give the balance alert.
			host.Run("send " + Wheel + " OnChouJiangClick", "run 0.1", "send " + Wheel + " ShowJieGuo 1001_1");
		}
		host.Run("send " + Wheel + " OnChouJiangClick", "run 0.1", "send " + Wheel + " OnChouJiangClick", "run 0.1");
		Assert.Equal(2, AlertCount("余额不足"));
		Assert.Equal(0, AlertCount("请等待本次抽奖完成。"));

		// A failed request or an unknown code frees the wheel as well.
		Environment.SetEnvironmentVariable("http_proxy", null);
		host.Run("send " + Wheel + " OnChouJiangClick", "run 0.1", "send " + Wheel + " OnChouJiangClick");
		// Code 9 is passed straight into the draw callback, and the final click must still reach a
		// draw rather than the wait alert.
		Panel.PHPChouJiangDone("{\"code\":9}");
		host.Run("send " + Wheel + " OnChouJiangClick", "run 0.1");
		Assert.Equal(3, AlertCount("系统繁忙，请稍候再试。"));
		Assert.Equal(0, AlertCount("请等待本次抽奖完成。"));
	}

	[Fact]
	public void AJdCardPrizeShowsItsTipAndTheDescribedItem() {
		Server("JD_CARD");
		// Twelve seconds let the spin finish before result 1001_2 is shown as item 1001 with count
		// 2.
		Host host = OpenWheel("acc7").Run("send " + Wheel + " OnChouJiangClick", "run 12", "send " + Wheel + " ShowJieGuo 1001_2");
		Assert.True(Panel.mJieGuo.activeSelf);
		Assert.True(Panel.mEmailItemTipPanel.activeSelf);
		Assert.False(Panel.mPhoneNumberInputPanel.activeSelf);
		PlayerLoop.Run(1);
		Assert.Contains("itemdesp 1001", GameServer.Requests);
		Assert.Equal("item1001", Panel.mItem.mName.text);
		Assert.Equal("2", Panel.mItem.mCount.text);
		Assert.Equal(64, Panel.mItem.mIcon.width);

		host.Run("send " + Wheel + " CloseEmailItemTipPanel", "send " + Wheel + " OnQueDing");
		Assert.False(Panel.mEmailItemTipPanel.activeSelf);
		Assert.False(Panel.mJieGuo.activeSelf);
	}

	[Fact]
	public void AFlowPrizeTopsUpAnElevenDigitPhoneOnce() {
		ChouJiangServer server = Server("FLOW");
		Host host = OpenWheel("acc8").Run("send " + Wheel + " OnChouJiangClick", "run 12", "send " + Wheel + " ShowJieGuo 1001_1");
		Assert.True(Panel.mPhoneNumberInputPanel.activeSelf);
		Assert.Equal("请输入手机号码", Panel.PhoneNumInput.value);

		// Submitting the placeholder text and a ten-digit number each give the format alert. An
		// empty field gives the missing-number alert, and none of them sends a top-up request.
		host.Run("send " + Wheel + " InputSubmit", "type PhoneNumInput 1380013800", "send " + Wheel + " InputSubmit");
		Assert.Equal(2, AlertCount("请正确输入11位手机号码"));
		host.Run("type PhoneNumInput", "send " + Wheel + " InputSubmit");
		Assert.Equal(1, AlertCount("请输入11位手机号码"));
		Assert.DoesNotContain(server.Log, line => line.StartsWith("flow.php"));

		host.Run("type PhoneNumInput 13800138000", "send " + Wheel + " InputSubmit", "run 0.1");
		Assert.Equal(1, AlertCount("流量已充值到13800138000"));
		Assert.False(Panel.mPhoneNumberInputPanel.activeSelf);

		// A second claim for the same prize gives a different alert and keeps the input panel
		// open, so the top-up succeeds only once.
		host.Run("send " + Wheel + " ShowJieGuo 1001_1", "send " + Wheel + " InputSubmit", "run 0.1");
		Assert.Equal(1, AlertCount("没有可领取的流量"));
		Assert.True(Panel.mPhoneNumberInputPanel.activeSelf);
	}

	[Fact]
	public void HelpAndShare() {
		Server("ITEM");
		Host host = OpenWheel("acc9").Run("send " + Wheel + " OnHelpClick", "send " + Wheel + " ShowHelp 规则");
		Assert.Contains("talk luckwheel 101", GameServer.Requests);
		Assert.Equal("规则", Panel.HelpDesp.text);
		Assert.True(Panel.HelpPanel.activeSelf);
		host.Run("send " + Wheel + " CloseHelp");
		Assert.False(Panel.HelpPanel.activeSelf);

		// Sharing logs the share text from the talk reply and sends its share key back as a talk
		// request.
		host.Run("send " + Wheel + " OnFenxiang");
		Assert.True(Scene.Logged("share 分享得1次"));
		Assert.Contains("talk luckwheel share01", GameServer.Requests);
	}
}
