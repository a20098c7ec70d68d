/*
 * Checks the player data kept by UserdataController: new-player defaults, values surviving a
 * restart, coin and item counters, starter skins and palette colours. TestGame.Fresh gives each
 * test an empty PlayerPrefs file, so the defaults are what a new install sees. Driver.Reset in the
 * middle of a test stands for a restart, so the values asserted afterwards must come back from the
 * saved file.
 */
using StandIn;
using UnityEngine;
using Xunit;

public class UserDataTests
{
	[Fact]
	public void NewPlayerDefaultsAndSavedValuesLastBetweenRuns()
	{
		TestGame.Fresh();
		Assert.True(UserdataController.GetFirstPlay());
		Assert.Equal("empty", UserdataController.GetUsername());
		Assert.Equal(0, UserdataController.GetCoin());
		Assert.True(UserdataController.GetMusic());
		Assert.False(UserdataController.GetFaceCamera());
		Assert.False(UserdataController.GetIsFreeCoins());
		Assert.Equal(10, UserdataController.GetRoomPlayerNum());
		Assert.Equal(1800, UserdataController.GetDefaultRoomTime());
		// 255 is outside the named regions and is the default before any server is chosen.
		Assert.Equal((JBServerRegion)255, UserdataController.GetDefaultServer());
		Assert.Equal("UIHome", UserdataController.GetSceneNameToGo());
		// An unsaved quick phrase falls back to GameDataKit.phraseStr at the same index.
		Assert.Equal(GameDataKit.phraseStr[2], UserdataController.GetQuickPhrase(2));

		UserdataController.SetFirstPlay(false);
		UserdataController.SetUsername("Rex");
		UserdataController.SetMusic(false);
		UserdataController.SetIsFreeCoins(true);
		UserdataController.SetDefaultServer((int)JBServerRegion.EU);
		Driver.Reset();
		Assert.False(UserdataController.GetFirstPlay());
		Assert.Equal("Rex", UserdataController.GetUsername());
		Assert.False(UserdataController.GetMusic());
		Assert.True(UserdataController.GetIsFreeCoins());
		Assert.Equal(JBServerRegion.EU, UserdataController.GetDefaultServer());
	}

	[Fact]
	public void CoinsIgnoreNegativeAmountsAndSpendingClampsAtZero()
	{
		TestGame.Fresh();
		// Trace: 10, then AddCoin(-5) and SubCoin(-5) are ignored, SubCoin(3) gives 7, SetCoin(-1)
		// is ignored, and SubCoin(8) clamps to 0 rather than -1.
		UserdataController.AddCoin(10);
		UserdataController.AddCoin(-5);
		UserdataController.SubCoin(-5);
		UserdataController.SubCoin(3);
		Assert.Equal(7, UserdataController.GetCoin());
		UserdataController.SetCoin(-1);
		Assert.Equal(7, UserdataController.GetCoin());
		UserdataController.SubCoin(8);
		Assert.Equal(0, UserdataController.GetCoin());
	}

	[Fact]
	public void BagAndShopCountsShareOneKeyWhileWarehouseAndHandbookCountsGoNegative()
	{
		TestGame.Fresh();
		// Shop and bag adds share one count, 3 + 2 = 5, and AddItemNum(-4) is ignored.
		UserdataController.AddShopItemNum("Bread", 3);
		UserdataController.AddBagItemNum("Bread", 2);
		UserdataController.AddItemNum("Bread", -4);
		Assert.Equal(5, UserdataController.GetBagItemNum("Bread"));
		Assert.Equal(5, UserdataController.GetItemNum("Bread"));
		Assert.Equal(5, UserdataController.GetShopItemNum("Bread"));
		// Taking away 9 from 5 clamps at 0 for this shared count.
		UserdataController.SubBagItemNum("Bread", 9);
		Assert.Equal(0, UserdataController.GetItemNum("Bread"));

		UserdataController.AddWarehouseItemNum("Cop Card", 1);
		// Warehouse counts do not clamp: 1 - 3 = -2.
		UserdataController.SubWarehouseItemNum("Cop Card", 3);
		Assert.Equal(-2, UserdataController.GetWarehouseItemNum("Cop Card"));

		UserdataController.SubHandbookNum("Sword", 2);
		Assert.Equal(-2, UserdataController.GetHandbookNum("Sword"));
		// The enabled flag is kept apart from the count and starts false.
		Assert.False(UserdataController.GetHandbookEnabled("Sword"));
		UserdataController.SetHandbookEnabled("Sword", true);
		Assert.True(UserdataController.GetHandbookEnabled("Sword"));
	}

	[Fact]
	public void SkinsStartWithTheTwoStarterSkinsAndTheFirstPickIsKept()
	{
		TestGame.Fresh();
		// Skins are kept as one semicolon-terminated string, and adding one appends "Skin_5;".
		Assert.Equal("Skin_1;Skin_2;", UserdataController.GetUserAllSkin());
		UserdataController.SetUserALLSkin("Skin_5");
		Assert.Equal("Skin_1;Skin_2;Skin_5;", UserdataController.GetUserAllSkin());

		// The first call settles on one of the two starter skins, and every later call must return
		// that same skin.
		string first = UserdataController.GetCurSkinName();
		Assert.Contains(first, new[] { "Skin_1", "Skin_2" });
		for (int i = 0; i < 20; i++) Assert.Equal(first, UserdataController.GetCurSkinName());
	}

	[Fact]
	public void PaletteColoursAreSavedAsTextAndReadBack()
	{
		TestGame.Fresh();
		Color32 current = UserdataController.GetCurPaletteColor();
		// Fresh defaults are opaque blue for the current colour and 251,249,249 for saved slot 3.
		Assert.Equal(new Color32(0, 0, 255, 255), current);
		Color32 saved = UserdataController.GetSavedColor(3);
		Assert.Equal(new Color32(251, 249, 249, 255), saved);

		UserdataController.SetCurPaletteColor(new Color32(12, 34, 56, 78));
		UserdataController.SetSavedColor(new Color32(1, 2, 3, 4), 3);
		// Colours are saved as r_g_b_a text, alpha included.
		Assert.Equal("12_34_56_78", PlayerPrefs.GetString("UICurPaletteColor"));
		// After the restart, both colours must parse back from that text.
		Driver.Reset();
		current = UserdataController.GetCurPaletteColor();
		saved = UserdataController.GetSavedColor(3);
		Assert.Equal(new Color32(12, 34, 56, 78), current);
		Assert.Equal(new Color32(1, 2, 3, 4), saved);
	}
}
