/*
 * Checks the tables a scene loads through JBXmlReader: team base attributes, weapons, armors, bag
 * and warehouse items, tasks, shop, mystery, chest, tip and skin rows. Each test starts from
 * TestGame.Fresh and loads the tables scene. It then reads both the reader's fields and the
 * GameDataKit getters, which are expected to reflect the loaded rows.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class TablesTests
{
	[Fact]
	public void TeamRowsFollowTheTeamOrder()
	{
		TestGame.Fresh();
		CultureInfo culture = CultureInfo.CurrentCulture;
		// The tables are loaded under a culture whose decimal separator is a comma, and the
		// finally restores the old culture so later tests are unaffected.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE"); // a phone whose decimal separator is a comma
		JBXmlReader tables;
		try { tables = TestGame.LoadTables(); }
		finally { CultureInfo.CurrentCulture = culture; }
		// Under de-DE, parsing "0.8" with the current culture would not give 0.8f, so this holds
		// only if the reader's float parsing ignores the culture.
		Assert.Equal(0.8f, tables.allWeaponDataDic["Bow_2"].rate);
		// The slot order none, cop, robber, spy is what the following arrays are compared against.
		BasePlayerAttributesData[] rows = { tables.noneBaseData, tables.copBaseData, tables.robberBaseData, tables.spyBaseData };
		Assert.Equal(new[] { PunTeams.Team.none, PunTeams.Team.cop, PunTeams.Team.robber, PunTeams.Team.spy }, rows.Select(r => r.team));
		Assert.Equal(new[] { 10, 20, 10, 12 }, rows.Select(r => r.damage));
		Assert.Equal(new[] { 0, 20, 0, 5 }, rows.Select(r => r.defense));
		Assert.Equal(new[] { 50, 60, 50, 50 }, rows.Select(r => r.speed));
		// Every team row shares hp 100, hunger 100 and distance 2.5.
		Assert.All(rows, r => Assert.Equal((100, 100, 2.5f), (r.hp, r.hunger, r.distance)));
	}

	[Fact]
	public void WeaponsAndArmorsTakeTheirRankFromTheTag()
	{
		TestGame.Fresh();
		JBXmlReader tables = TestGame.LoadTables();
		Assert.Equal(28, tables.allWeaponDataDic.Count);
		WeaponData bow = tables.allWeaponDataDic["Bow_2"];
		// Rank comes from the digit after the underscore: Bow_2 gives rank 2.
		Assert.Equal(("Composite Bow", 16, 0.8f, 25f, 20, 2), (bow.name, bow.damage, bow.rate, bow.distance, bow.clips, bow.rank));
		// A sword row holds -1 clips, so clips is not always a positive count.
		Assert.Equal(-1, tables.allWeaponDataDic["Sword2_3"].clips);
		Assert.Equal(12, tables.allArmorDic.Count);
		ArmorData armor = tables.allArmorDic["Armor3_1"];
		// Armor3_1 gives rank 1, not 3, because the digit before the underscore is not the rank.
		Assert.Equal(("Steel Plate Mail", 12, 1), (armor.name, armor.defense, armor.rank));
	}

	[Fact]
	public void OnlyBagItemsFeedTheTagListAndNameLookup()
	{
		TestGame.Fresh();
		JBXmlReader tables = TestGame.LoadTables();
		Assert.Equal(21, tables.allBagItemData.Count);
		// The tag list equals the dictionary keys in the same order, so both come from the same
		// bag rows.
		Assert.Equal(tables.allBagItemData.Keys, tables.allBagItemTagList);
		Assert.Equal("Office Key", tables.allBagItemNameTagDic["Office Key"]);
		Assert.Equal(11, tables.allWarehouseItemData.Count);
		Assert.Equal("Change your nickname once.", tables.allWarehouseItemData["Name Modify Card"].intro);
		// Cop Card is a warehouse item and must not appear among the bag tags.
		Assert.DoesNotContain("Cop Card", tables.allBagItemTagList);
	}

	[Fact]
	public void TaskListsKeepIntrosAndTheTimesAreTheRobbers()
	{
		TestGame.Fresh();
		JBXmlReader tables = TestGame.LoadTables();
		Assert.Equal(GameDataKit.taskTotalNum, tables.spyTaskList.Count);
		Assert.Equal("Find a robber and hit him.", GameDataKit.GetSpyTaskList()[0]);
		Assert.Equal("Make a ladder from two sticks.", GameDataKit.GetRobberTaskList()[1]);
		// These nine times are the robber task times, not the spy ones.
		Assert.Equal(new[] { 120, 120, 180, 90, 120, 90, 90, 120, 120 }, GameDataKit.GetTaskTimeList());
	}

	[Fact]
	public void ShopMysteryChestAndTipTablesAreRead()
	{
		TestGame.Fresh();
		JBXmlReader tables = TestGame.LoadTables();
		ShopGearData pack = GameDataKit.GetShopGearList().Single(g => g.tag == "Coins660");
		// The price, cost, discount and disposable fields stay as text.
		Assert.Equal(("Coin", "26.99", "19.99", "0.25", "0", "com.cnrjb2.coinsx660"), (pack.warehouseTag, pack.price, pack.cost, pack.discount, pack.disposable, pack.iapbundleid));
		Assert.Equal(24, tables.ShopGearDataList.Count);

		Assert.Equal(13, tables.mysteryItemDataList.Count);
		// The probabilities act as weights out of 1000.
		Assert.Equal(1000, tables.mysteryItemDataList.Sum(m => m.probability));

		ChestItemData bread = GameDataKit.GetAllChestItemList()[0];
		Assert.Equal(("Bread", 20, 40, 0, 3), (bread.tag, bread.min, bread.max, bread.perMin, bread.perMax));
		Assert.Equal(10, GameDataKit.GetTipList().Count);
	}

	[Fact]
	public void ShopSkinsListEverySystemSkinOwnedOrNot()
	{
		TestGame.Fresh();
		JBXmlReader tables = TestGame.LoadTables();
		// Every system skin is listed in the same order, even though a fresh player owns only the
		// starter skins.
		Assert.Equal(GameDataKit.allSystemSkinNameList, GameDataKit.GetShopSkinList().Select(s => s.name));
		Assert.Equal((4, "30", "Special Forces"), (tables.shopSkinDataList[4].id, tables.shopSkinDataList[4].price, tables.shopSkinDataList[4].intro));
	}

	[Fact]
	public void TheFirstReaderSurvivesSceneLoadsAndALaterOneIsDestroyed()
	{
		TestGame.Fresh();
		JBXmlReader first = TestGame.LoadTables();
		JBXmlReader again = TestGame.LoadTables();
		// A second load returns the same mInstance.
		Assert.Same(first, again);
		// Unity's bool conversion is false for a destroyed object, so this checks that the first
		// reader is still alive.
		Assert.True(first);
		// Exactly one scene object carries a JBXmlReader, so the reader from the second load is
		// gone.
		Assert.Single(StandIn.Driver.AllSceneObjects(), go => go.GetComponent<JBXmlReader>());
	}
}
