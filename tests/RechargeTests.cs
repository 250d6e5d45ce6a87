/*
 * Opens the recharge panel with a text argument and checks the offers it builds and the record
 * panel it opens. Offers() collects CZPrefab0, CZPrefab1 and onward until a name is missing. The
 * offer count is therefore whatever the panel created.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The recharge panel and its recharge record.
public class RechargeTests {

	static List<CZPrefab> Offers() {
		List<CZPrefab> offers = new List<CZPrefab>();
		for(int i = 0;GameObject.Find("CZPrefab" + i) != null;i ++){
			offers.Add(Scene.Find<CZPrefab>("CZPrefab" + i));
		}
		return offers;
	}

	[Fact]
	public void TheRateInTheTextPricesTheEightOffers() {
		// The number after the underscore in "#1_100#" sets the rate. Offer 0 gives 1000 for 10
		// and offer 7 gives 500000 for 5000, both at 100 per unit.
		Scene.Start().Run("open BMPPanel #1_100#?x", "run 1");
		List<CZPrefab> offers = Offers();
		Assert.Equal(8, offers.Count);
		Assert.Equal("1000", offers[0].yuanbao.text);
		Assert.Equal("￥ 10", offers[0].rmb.text);
		Assert.Equal("500000", offers[7].yuanbao.text);
		Assert.Equal("￥ 5000", offers[7].rmb.text);
		Assert.Equal(100, offers[7].DuiHuanLv);
		// Each offer holds its two labels and its box, and no bonus tag.
		foreach(CZPrefab offer in offers){
			Assert.Equal("BOX" + offers.IndexOf(offer) + "(Clone)", offer.transform.GetChild(2).name);
			Assert.Equal(3, offer.transform.childCount);
		}

		Scene.Start().Run("open BMPPanel 首充", "run 1");
		Assert.Equal("0", Offers()[0].yuanbao.text);
	}

	[Fact]
	public void TheRechargeRecordOpensFromThePanel() {
		Scene.Start().Run("open BMPPanel #1_100#", "run 1", "send BMPPanel(Clone) OpenCZJL", "run 1");
		SevenDayCz record = Scene.Find<SevenDayCz>("CZJiangLiPanel(Clone)");
		Assert.Equal(1, record.mFromID);
		Assert.Equal("BG", record.transform.parent.name);
		Assert.Contains("talk dbcz 100", GameServer.Requests);
	}
}
