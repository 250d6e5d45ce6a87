/*
 * Exercises UIMsgReceive as a panel router: each panel name sets UIPanelState, an open flag and a
 * bundle URL. Each loaded prefab is then parented, given its source id and set as the GamePanelOut
 * target. An open smelter tips panel drops a request, and an open secondary panel is closed before
 * the next one opens. The TeseWanfaPanel tests build a resource folder on disk, so the cache
 * refresh, stored version and loading indicator can be read back.
 */
using System.IO;
using UnityEngine;
using Xunit;

// The panel router, the panel loaders, the activity and boss panels.
public class RouterTests {

	[Fact]
	public void ANameSetsItsStateAndFlagAndKeepsTheBundlePath() {
		Host host = Scene.Start();
		host.Run("open ChouJiangPanel");
		Assert.Equal(UIMsgReceive.CHOUJIANG, host.UI.UIPanelState);
		Assert.True(host.UI.choujiangOpenFlag);

		// A Depot request records the EquipPanel bundle URL under DEPOT. With no bundle at the
		// default resource root, the load only logs the missing path.
		host.UI.loadAssetBundle("DepotPanel", (prefab, param) => {}, 0);
		Assert.Equal(UIMsgReceive.DEPOT, host.UI.UIPanelState);
		Assert.True(host.UI.DepotopenFlag);
		Assert.Equal(Global.ASSERT_PATH + "EquipPanel.assetbundle", host.UI.stateUrlMap[UIMsgReceive.DEPOT]);
		host.Run("run 0.1");
		Assert.True(Scene.Logged("no bundle at " + Global.ASSERT_PATH + "EquipPanel.assetbundle"));
	}

	[Fact]
	public void TheSmelterTipsGateDropsARequest() {
		Host host = Scene.Start();
		host.UI.smelterTipsPanel = new GameObject("smelterTips");
		host.Run("open QHLB 3", "run 1");
		Assert.Equal(0, host.UI.UIPanelState);
		Assert.False(host.UI.QHLBopenFlag);
		Assert.Null(GameObject.Find("QHLB(Clone)"));
		Assert.False(host.UI._BGController.mBackground.activeSelf);
	}

	[Fact]
	public void AnOpenSecondaryPanelIsClosedFirst() {
		Host host = Scene.Start().Run("open QHLB 3", "run 1");
		// Marking a secondary panel as open is what makes the next request close QHLB first.
		host.UI.SecPanel = true;
		host.Run("open ZJJN 4", "run 1");
		Assert.Null(GameObject.Find("QHLB(Clone)"));
		Assert.NotNull(GameObject.Find("ZJJN(Clone)"));
		Assert.Equal(UIMsgReceive.ZJJN, host.UI.UIPanelState);
	}

	[Fact]
	public void QHLBOpensUnderTheBackground() {
		Host host = Scene.Start().Run("open QHLB 3", "run 1");
		QHLB panel = Scene.Find<QHLB>("QHLB(Clone)");
		Assert.Equal("BG", panel.transform.parent.name);
		Assert.Equal(GamePanelOut.PanelName.QUITQHLBPANEL, host.UI._GamePanelOut.OutTarget);
		Assert.Equal(3, panel.mFromID);
		Assert.Same(host.UI, panel._UIMsgReceive);
		Assert.Contains("talk qhlb 100", GameServer.Requests);
	}

	[Fact]
	public void CZJiangLiPanelOpensFromAMsgparam() {
		// The second number of the message becomes the panel's mFromID.
		Host host = Scene.Start().Run("msg UI_CHONGZHIJILU 0 7", "run 1");
		SevenDayCz panel = Scene.Find<SevenDayCz>("CZJiangLiPanel(Clone)");
		Assert.Equal("BG", panel.transform.parent.name);
		Assert.Equal(7, panel.mFromID);
		Assert.Equal(GamePanelOut.PanelName.QUITCZJL, host.UI._GamePanelOut.OutTarget);
		Assert.Contains("talk qtcz 100", GameServer.Requests);
	}

	/// <summary>
	/// Writes version.inf and one tiny XML document per named file under the lytx folder. It
	/// returns a file URL ending in a slash, which Start uses as the resource root.
	/// </summary>
	static string Resources(int version, params string[] files) {
		string res = Scene.NewFolder();
		string dir = Path.Combine(res, "data/xml/TesewanfaXml_lytx");
		Directory.CreateDirectory(dir);
		File.WriteAllText(Path.Combine(dir, "version.inf"), version.ToString());
		foreach(string file in files){
			File.WriteAllText(Path.Combine(dir, file), "<" + file + "/>");
		}
		return "file://" + res + "/";
	}

	/// <summary>
	/// Cached copies land in the TesewanfaXml folder, without the lytx suffix of the source.
	/// </summary>
	static string Cached(string file) {
		return Path.Combine(StaticData.SavePath, "cache/data/xml/TesewanfaXml", file);
	}

	[Fact]
	public void AHigherVersionRefreshesTheCacheThenTheActivityPanelOpens() {
		Host host = Scene.Start(Resources(2, "rchd.xml", "fbxt.xml", "mrrw.xml")).Run("open TeseWanfaPanel 0 2", "run 1");
		Assert.Equal("<mrrw.xml/>", File.ReadAllText(Cached("mrrw.xml")));
		Assert.True(File.Exists(Cached("rchd.xml")) && File.Exists(Cached("fbxt.xml")));
		Assert.Equal(2, PlayerPrefs.GetInt("TesewanfaVersion", 0));
		GameObject panel = GameObject.Find("tesewanfaPanel");
		Assert.Equal("NewRiChangPanel", panel.transform.parent.name);
		Assert.Equal(2, panel.GetComponent<TesewanfaPanel>().mParam);

		// A cached file is deleted and the panel reopened at the same stored version, and the file
		// stays missing, so no refresh happens.
		File.Delete(Cached("rchd.xml"));
		host.UI.PanelOut(true);
		host.Run("open TeseWanfaPanel 0 2", "run 1");
		Assert.NotNull(GameObject.Find("tesewanfaPanel"));
		Assert.False(File.Exists(Cached("rchd.xml")));
	}

	[Fact]
	public void AMissingFileLeavesTheVersionUnstored() {
		// With mrrw.xml absent, the files that exist are still cached but version 3 is not stored.
		Scene.Start(Resources(3, "rchd.xml", "fbxt.xml")).Run("open TeseWanfaPanel 0 2", "run 1");
		Assert.True(File.Exists(Cached("fbxt.xml")));
		Assert.Equal(0, PlayerPrefs.GetInt("TesewanfaVersion", 0));
	}

	[Fact]
	public void AFailedVersionRequestStillOpensThePanel() {
		// The default resource root does not exist, so the version request fails, yet the panel
		// opens and JiaZai is hidden.
		Scene.Start().Run("open TeseWanfaPanel 0 2", "run 1");
		Assert.NotNull(GameObject.Find("tesewanfaPanel"));
		Assert.False(GameObject.Find("JiaZai").activeSelf);
	}

	[Fact]
	public void TheBossViewOpensUnderTheBackground() {
		Host host = Scene.Start().Run("open TeseWanfaPanel 1 5", "run 1");
		TesewanfaPanel panel = Scene.Find<TesewanfaPanel>("bossdiaoluoPanel");
		Assert.Equal("BG", panel.transform.parent.name);
		Assert.Equal(5, panel.mFromID);
		Assert.Equal(1, panel.mView);
		Assert.Equal(GamePanelOut.PanelName.QUITBOSSPANEL, host.UI._GamePanelOut.OutTarget);
	}
}
