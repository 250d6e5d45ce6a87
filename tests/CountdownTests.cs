/*
 * Drives the dungeon and PK countdown prefabs through the scripted Host and reads their labels and
 * flags from the live scene. Each test starts a new scene and opens a countdown with a second
 * count and a title. It then advances game time with "run" or single frames. The tests pin the
 * label format, the end-of-fight reset and the Windows root's visibility, and where each map puts
 * the countdown or its floor label.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The dungeon and PK countdowns, and the floor label.
public class CountdownTests {

	static string Time() {
		return Scene.Find<FBCOUNTTIME>("FBCOUNTTIME(Clone)").time.text;
	}

	[Fact]
	public void TheDungeonCountdownShowsTheTimeLeftThenEndsTheFight() {
		Scene.Start().Run("map fb 副本", "open FBCOUNTTIME 3700 副本", "run 1");
		// Counts of an hour or more show hours, minutes and seconds, while the 65-second case
		// below shows only minutes and seconds.
		Assert.Equal("01:01:40", Time());

		Host host = Scene.Start().Run("map fb 副本", "open FBCOUNTTIME 65 副本", "run 0.6");
		Assert.Equal("01:05", Time());
		// The fight state is set by hand so the test can see the end of the countdown put it back
		// to 0.
		DisplayMap.mAutoFightState = 1;
		host.Run("run 67");
		Assert.Equal(0, DisplayMap.mAutoFightState);
		Assert.False(host.UI.Windows.activeSelf);
		Assert.Null(GameObject.Find("FBCOUNTTIME(Clone)"));
		Assert.False(host.UI.fbcountopenFlag);
	}

	[Fact]
	public void ZeroSecondsCloseWindowsAndTheQuizCountdownOpensThemAtEightSeconds() {
		Host host = Scene.Start().Run("map fb 副本", "open FBCOUNTTIME 0", "run 0.1");
		Assert.False(host.UI.Windows.activeSelf);

		// The windows are closed by message first. They are still hidden after 1.5 seconds, which
		// shows the quiz countdown reopens them only at eight seconds.
		host = Scene.Start().Run("map fb 副本", "msg UI_CLOSE_WINDOWS", "open FBCOUNTTIME 10 竞猜倒计时", "run 1.5");
		Assert.False(host.UI.Windows.activeSelf);
		host.Run("run 1.2");
		Assert.Equal("00:08", Time());
		Assert.True(host.UI.Windows.activeSelf);
	}

	[Fact]
	public void TheMapPlacesTheCountdownOrAddsTheFloorLabel() {
		Scene.Start().Run("map zyz 战场", "open FBCOUNTTIME 30 战场", "run 0.1");
		Transform countdown = GameObject.Find("FBCOUNTTIME(Clone)").transform;
		Assert.Equal("Windows", countdown.parent.name);
		Assert.Equal("(500, -50, 0)", countdown.localPosition.ToString());

		Scene.Start().Run("map ta 神识之塔", "open FBCOUNTTIME 30 第5层", "run 0.1");
		ShenShiZhiTaLevel level = Scene.Find<ShenShiZhiTaLevel>("Res_Time(Clone)");
		Assert.Equal("D5L", level._Label.text);
		Assert.Equal(24, level._Label.fontSize);
		Assert.Equal(UIAnchor.Side.Top, level.Anchor.GetComponent<UIAnchor>().side);
		// The label sits 200 units below its top anchor, compared to three decimal places.
		Assert.Equal(level.Anchor.localPosition.y - 200, level.transform.localPosition.y, 3);
	}

	[Fact]
	public void ThePkCountdownCountsDownToZeroThenCloses() {
		Host host = Scene.Start().Run("map fb 副本", "open FBCOUNTTIME 65 副本", "open PKCOUNTTIME 3", "run 0.1");
		PKCOUNTTIME pk = Scene.Find<PKCOUNTTIME>("PKCOUNTTIME(Clone)");
		List<string> shown = new List<string>();
		// A sprite name is recorded only when it changes, and the loop stops after 400 frames or
		// once pk is gone.
		for(int frame = 0;frame < 400 && pk != null;frame ++){
			if(shown.Count == 0 || shown[shown.Count - 1] != pk.Tex.spriteName){
				shown.Add(pk.Tex.spriteName);
			}
			PlayerLoop.Frame();
		}
		Assert.Equal(new[]{ null, "3", "2", "1", "0" }, shown);
		Assert.Null(GameObject.Find("PKCOUNTTIME(Clone)"));
		Assert.False(host.UI.pkcountopenFlag);
		// Its close leaves the dungeon countdown that is still running.
		Assert.NotNull(GameObject.Find("FBCOUNTTIME(Clone)"));
	}

	[Fact]
	public void BothCountdownsStillEndAfterAPause() {
		Host host = Scene.Start().Run("map fb 副本", "open FBCOUNTTIME 5 副本", "open PKCOUNTTIME 3", "run 3");
		// Time is frozen for one second of running, then restored in finally so later tests keep
		// the normal time scale even if the run throws.
		UnityEngine.Time.timeScale = 0;
		try{
			host.Run("run 1");
		}
		finally{
			UnityEngine.Time.timeScale = 1;
		}
		host.Run("run 10");
		Assert.Null(GameObject.Find("PKCOUNTTIME(Clone)"));
		Assert.Null(GameObject.Find("FBCOUNTTIME(Clone)"));
	}

	[Fact]
	public void TheFloorLabelFadesOutAndGoes() {
		Scene.Start().Run("map ta 神识之塔", "open FBCOUNTTIME 30 第5层", "run 0.1", "send Res_Time(Clone) MoveOver", "run 0.1");
		Assert.Null(GameObject.Find("Res_Time(Clone)"));
	}
}
