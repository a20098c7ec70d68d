/*
 * Drives the home-scene shop, nickname change, mystery shop and rewarded video through text
 * commands on UI paths. Each test checks both the shown text and the saved user data. StartHome
 * resets the saved data and seeds a returning player with coins. It runs an optional callback for
 * more saved data, then registers and loads the scenes, so the home reads all of it at start. Paid
 * products fail until StandInStore.MarkPaid flags their product id, while coin purchases are
 * charged from the saved balance. Restart reloads the first scene and fails on any logged error.
 */
using System;
using System.Globalization;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The home shop jobs, through the player's UIHome builder and commands.
/// </summary>
public class HomeShopTests
{
	/// <summary>
	/// The mystery panel's grid sits under a node with the same name as the shop's gear node, only
	/// on its own canvas.
	/// </summary>
	const string Gear = "Canvas(Shop)/Node(Gear)", Skin = "Canvas(Shop)/Node(Skin)", Mystery = "Canvas(Mystery)/Node(Gear)";

	/// <summary>
	/// The invariant culture keeps number texts such as prices and timers in one format on every
	/// machine.
	/// </summary>
	public HomeShopTests() { CultureInfo.CurrentCulture = CultureInfo.InvariantCulture; }

	/// <summary>A returning player "Bob" in skin Skin_1 with these coins (and what else is saved before), at the main menu.</summary>
	static void StartHome(int coins = 0, Action saved = null)
	{
		TestGame.Fresh();
		UserdataController.SetFirstPlay(false);
		UserdataController.SetUsername("Bob");
		UserdataController.SetCurSkinName("Skin_1");
		UserdataController.SetCoin(coins);
		// Extra saved data goes in before the scene loads, so the home start already sees it.
		saved?.Invoke();
		Scenes.RegisterAll();
		// The first start skips Driver.Reset, which later restarts use to simulate launching the
		// game again.
		Restart(false);
	}

	static void Restart(bool reset = true)
	{
		if (reset) Driver.Reset();
		Driver.LoadScene(Scenes.First);
		Scenes.WaitForHomeStart();
		// Any error logged while the home starts fails the test at once.
		Assert.Empty(Driver.Errors);
	}

	static string Do(string command) { return Commands.Execute(command); }
	static bool Shown(string path) { return Commands.Find(path).activeInHierarchy; }
	static string TextOf(string path) { return Commands.Find(path).GetComponent<Text>().text; }
	/// <summary>
	/// Returns null when the general tip is hidden, so comparing its text also proves the tip was
	/// shown.
	/// </summary>
	static string Tip() { return Shown("Canvas(Tips)/Tip(General)") ? TextOf("Canvas(Tips)/Tip(General)/Text(Intro)") : null; }

	[Fact]
	public void NicknameChangeUsesACardAndWithoutOneTheOfferFails()
	{
		StartHome();
		// With a card in the warehouse, confirming the nickname prompt opens the name input
		// directly.
		UserdataController.SetWarehouseItemNum("Name Modify Card", 1);
		Do("click Canvas(MainMenu)/Button(NickName)");
		Do("click Canvas(Tips)/Tip(GeneralButton)/Button(OK)");
		Do("type Canvas(Tips)/Tip(InputField)/InputField(Name) Alice");
		Do("click Canvas(Tips)/Tip(InputField)/Button(OK)");
		Assert.Equal("Alice", TextOf("Canvas(MainMenu)/Button(NickName)/Text(NickName)"));
		Assert.Equal("Alice", UserdataController.GetUsername());
		// The change consumes the card, dropping the count from 1 to 0.
		Assert.Equal(0, UserdataController.GetWarehouseItemNum("Name Modify Card"));

		Do("click Canvas(MainMenu)/Button(NickName)");
		Do("click Canvas(Tips)/Tip(GeneralButton)/Button(OK)");
		// With no card left, the prompt offers to buy one instead of opening the input.
		Assert.Equal("Name Modify Card", TextOf("Canvas(Tips)/Tip(Purchase)/Text(Name)"));
		Do("click Canvas(Tips)/Tip(Purchase)/Button(Buy)");
		// The card's product was never marked paid, so the purchase fails and the input field
		// stays closed.
		Assert.Equal("Purchase Fail!", Tip());
		Assert.False(Shown("Canvas(Tips)/Tip(InputField)"));
		Assert.Equal(0, UserdataController.GetWarehouseItemNum("Name Modify Card"));
	}

	[Fact]
	public void GearTabShowsTheShopTableWithEachDetailAndBuysOnlyWhatIsPaid()
	{
		// The 7 coins and 3 weapon use cards reappear below as the details of their matching rows.
		StartHome(coins: 7);
		UserdataController.SetWarehouseItemNum("Weapon Use Card", 3);
		Do("click Canvas(MainMenu)/Button(Shop)");
		// Picks each grid cell in the order GetShopGearList returns. It matches the intro up to
		// the first '^' and reads either the owned count or the active text, using "-" when
		// neither node is shown.
		var details = GameDataKit.GetShopGearList().Select((g, i) =>
		{
			Do("pick " + Gear + "/Grid " + (i + 1));
			Assert.StartsWith(g.intro.Split('^')[0], TextOf(Gear + "/Text(Intro)"));
			string detail = Shown(Gear + "/Node(Unit)/Node(Num)") ? TextOf(Gear + "/Node(Unit)/Node(Num)/Text(Own)")
				: Shown(Gear + "/Node(Unit)/Node(Active)") ? TextOf(Gear + "/Node(Unit)/Node(Active)/Text(Active)") : "-";
			return g.name + ":" + detail;
		}).ToList();
		// Coin rows show the coin balance and card packs show their card's warehouse count.
		// One-time items show ACTIVE or INACTIVE, and combined packs show no detail.
		Assert.Equal(new[]
		{
			"30 Coins:7", "160 Coins:7", "660 Coins:7", "Cop Card Pack:0", "Spy Card Pack:0", "Weapon Use Card Pack:3",
			"Armor Use Card Pack:0", "Name Modify Card:0", "Weapon Master Rune:INACTIVE", "Armor Master Rune:INACTIVE",
			"Skin Master Rune:INACTIVE", "Gem-Lv1 Pack:0", "Gem-Lv2 Pack:0", "Gem Combined Pack:-", "Limited Weapon Pack:INACTIVE",
			"Limited Armor Pack:INACTIVE", "Sprint Potion Small Pack:0", "Sprint Potion Big Pack:0", "Rage Potion Small Pack:0",
			"Rage Potion Big Pack:0", "Recovery Potion Small Pack:0", "Recovery Potion Big Pack:0", "Consumables Combined Pack:-",
			"No Ads:ACTIVE",
		}, details);

		// Cell 12 is the Gem-Lv1 Pack. Unpaid, it fails and leaves no loading tip open.
		Do("pick " + Gear + "/Grid 12");
		Do("click " + Gear + "/Button(Buy)");
		Assert.Equal("Purchase Fail!", Tip());
		Assert.False(Shown("Canvas(Tips)/Tip(Loading)"));
		// Once the product is paid, the same click grants 10 Gem-Lv1, and the Own text refreshes
		// without a re-pick.
		StandInStore.MarkPaid("com.cnrjb2.gemslv1pack");
		Do("click " + Gear + "/Button(Buy)");
		Assert.Equal("successful purchase!", Tip());
		Assert.Equal(10, UserdataController.GetWarehouseItemNum("Gem-Lv1"));
		Assert.Equal("10", TextOf(Gear + "/Node(Unit)/Node(Num)/Text(Own)"));

		// Cell 9 is the Weapon Master Rune. After it turns ACTIVE, a second buy is refused rather
		// than charged again.
		StandInStore.MarkPaid("com.cnrjb2.weaponmasterrune");
		Do("pick " + Gear + "/Grid 9");
		Do("click " + Gear + "/Button(Buy)");
		Assert.Equal("ACTIVE", TextOf(Gear + "/Node(Unit)/Node(Active)/Text(Active)"));
		Do("click " + Gear + "/Button(Buy)");
		Assert.Equal("BUY ONLY ONCE", Tip());
		Assert.Empty(Driver.Errors);
	}

	[Fact]
	public void SkinsAreBoughtWithCoinsOrOfferedCoinsAndEquippedAndTheListWraps()
	{
		// Skin_1 is already worn, so its Equip button is disabled and the click reports so.
		StartHome(coins: 40);
		Do("click Canvas(MainMenu)/Button(Shop)");
		Do("toggle Canvas(Shop)/Toggle(Skin) on");
		Assert.Equal("Skin_1", TextOf(Skin + "/Text(Name)"));
		Assert.Equal("disabled: " + Skin + "/Button(Equip)", Do("click " + Skin + "/Button(Equip)"));
		// The list wraps: Left from the first skin goes to the last, Skin_23.
		Do("click " + Skin + "/Button(Left)");
		Assert.Equal("Skin_23", TextOf(Skin + "/Text(Name)"));
		Do("click " + Skin + "/Button(Right)");
		Do("click " + Skin + "/Button(Right)");
		Do("click " + Skin + "/Button(Right)");
		// Traced: three Rights go from Skin_23 through Skin_1 and Skin_2 to Skin_3, which is
		// unowned and priced at 30.
		Assert.Equal(("Skin_3", "30"), (TextOf(Skin + "/Text(Name)"), TextOf(Skin + "/Node(Buy)/Text(Price)")));
		Assert.False(Shown(Skin + "/Button(Equip)"));

		// Coins go from 40 to 10, and the buy node hides so Equip can show.
		Do("click " + Skin + "/Node(Buy)/Button(Buy)");
		Assert.Equal(10, UserdataController.GetCoin());
		Assert.False(Shown(Skin + "/Node(Buy)"));
		Do("click " + Skin + "/Button(Equip)");
		Assert.True(Shown(Skin + "/Image(Equipped)"));
		Assert.Equal("Skin_3", UserdataController.GetCurSkinName());
		// Equipping also switches the shop's preview renderer to the new skin.
		Assert.Equal("Skin_3", UIShopCharacter.mInstance.pRenderer.m_SkinName);

		Do("click " + Skin + "/Button(Right)");
		// Skin_4 costs more than the remaining 10 coins, so buying it offers coins instead.
		Do("click " + Skin + "/Node(Buy)/Button(Buy)");
		Assert.Equal("Lack of coins. You need buy some coins first.", TextOf("Canvas(Tips)/Tip(Purchase)/Text(Intro)"));
		Do("click Canvas(Tips)/Tip(Purchase)/Button(Buy)");
		// The coin product is unpaid, so the balance stays 10 and Skin_4 is not added.
		Assert.Equal("Purchase Fail!", Tip());
		Assert.Equal(10, UserdataController.GetCoin());
		Assert.DoesNotContain("Skin_4", UserdataController.GetUserAllSkin());
	}

	[Fact]
	public void ACustomSkinNeedsTheSkinMasterToBeWornAndIsDeleted()
	{
		StartHome();
		// Saving an edited skin goes through the loading scene. After 2.1 s of game time the home
		// restarts with the skin panel open.
		SkinManager.mInstance.SaveEditingSkin(new Texture2D(4, 4));
		Driver.Run(2.1f);
		Scenes.WaitForHomeStart();
		Assert.True(Shown(Skin));
		// The lock on the custom button stays while the Skin Master rune is not owned.
		Assert.True(Shown(Skin + "/Button(Custom)/Image(Lock)"));
		// A saved custom skin now sits where Left from Skin_1 lands, ahead of Skin_23.
		Do("click " + Skin + "/Button(Left)");
		Assert.Equal("Custom Skin 1", TextOf(Skin + "/Text(Name)"));
		// Equipping a custom skin without the rune opens the rune offer and leaves the saved skin
		// unchanged.
		Do("click " + Skin + "/Button(Equip)");
		Assert.True(Shown(Skin + "/Node(SkinMaster)"));
		Assert.Equal("Skin_1", UserdataController.GetCurSkinName());
		Do("click " + Skin + "/Node(SkinMaster)/Button(Buy)");
		Assert.Equal("Purchase Fail!", Tip());

		StandInStore.MarkPaid("com.cnrjb2.skinmasterrune");
		Do("click " + Skin + "/Node(SkinMaster)/Button(Buy)");
		Assert.False(Shown(Skin + "/Node(SkinMaster)"));
		Assert.False(Shown(Skin + "/Button(Custom)/Image(Lock)"));
		// Buying the rune sets only its own shop flag. The Coin flag stays false.
		Assert.Equal((true, false), (UserdataController.GetShopItemEnableStaus("Rune-SkinMaster"), UserdataController.GetShopItemEnableStaus("Coin")));
		Do("click " + Skin + "/Button(Equip)");
		Assert.Equal("Custom Skin 1", UserdataController.GetCurSkinName());

		// After confirmed deletion, the worn skin falls back to Skin_1 and the panel shows it.
		Do("click " + Skin + "/Node(CustomEdit)/Button(Delete)");
		Do("click Canvas(Tips)/Tip(GeneralButton)/Button(OK)");
		Assert.Equal(("Skin_1", "Skin_1"), (UserdataController.GetCurSkinName(), TextOf(Skin + "/Text(Name)")));
		// After the restart the custom list is empty, while the rune stays enabled in the saved
		// data.
		Restart();
		Assert.Empty(SkinManager.mInstance.myCustomSkinEntityList);
		Assert.True(UserdataController.GetSkinMasterEnableStaus());
	}

	[Fact]
	public void BagTabListsTheWarehouseWithCountsAndIntro()
	{
		StartHome();
		// The counts are saved after the home start but before the bag opens, which is when the
		// bag reads them.
		UserdataController.SetWarehouseItemNum("Cop Card", 2);
		UserdataController.SetWarehouseItemNum("Gem-Lv2", 5);
		UserdataController.SetWarehouseItemNum("Name Modify Card", 1);
		Do("click Canvas(MainMenu)/Button(Shop)");
		Do("toggle Canvas(Shop)/Toggle(Bag) on");
		// Each cell lists the item tag and its count.
		Assert.Equal("Canvas(Shop)/Node(Bag)/Grid:\n  1: [Cop Card] | 2\n  2: [Gem-Lv2] | 5\n  3: [Name Modify Card] | 1",
			Do("cells Canvas(Shop)/Node(Bag)/Grid"));
		Do("pick Canvas(Shop)/Node(Bag)/Grid 3");
		// Picking a cell shows that item's intro.
		Assert.Equal("Change your nickname once.\n", TextOf("Canvas(Shop)/Node(Bag)/Text(Intro)"));

		// The cards and gems spent in matches, the last item goes on a new nickname: the bag shows nothing.
		UserdataController.SetWarehouseItemNum("Cop Card", 0);
		UserdataController.SetWarehouseItemNum("Gem-Lv2", 0);
		Do("click Canvas(Shop)/Button(Back)");
		Do("click Canvas(MainMenu)/Button(NickName)");
		Do("click Canvas(Tips)/Tip(GeneralButton)/Button(OK)");
		Do("type Canvas(Tips)/Tip(InputField)/InputField(Name) Alice");
		// Changing the nickname spends the last Name Modify Card.
		Do("click Canvas(Tips)/Tip(InputField)/Button(OK)");
		Do("click Canvas(MainMenu)/Button(Shop)");
		Do("toggle Canvas(Shop)/Toggle(Bag) on");
		// With every count at 0 the grid has no cells, and the intro is cleared.
		Assert.Equal("Canvas(Shop)/Node(Bag)/Grid:", Do("cells Canvas(Shop)/Node(Bag)/Grid"));
		Assert.Equal(string.Empty, TextOf("Canvas(Shop)/Node(Bag)/Text(Intro)"));
	}

	[Fact]
	public void MysteryShopSellsItsFourOffersChargesRefreshesAndKeepsTheStock()
	{
		// The saved last result holds ';'-separated offers of name, count, price and a fourth
		// field. The player starts with 100 coins.
		StartHome(100, () => UserdataController.SetMysteryRefreshLastResult("Armor Handbook,2,30,100;Cop Card,1,20,100;Gem-Lv1,3,15,100;Sprint Potion,1,10,100;"));
		Do("click Canvas(MainMenu)/Button(Mystery)");
		// The first offer is chosen by default, and each cell shows the name, count and price from
		// the saved string.
		Assert.Equal(Mystery + "/Grid:\n  1: [Armor Handbook] | Armor Handbook x 2 | 30 | (chosen)\n  2: [Cop Card] | Cop Card x 1 | 20"
			+ "\n  3: [Gem-Lv1] | Gem-Lv1 x 3 | 15\n  4: [Sprint Potion] | Sprint Potion x 1 | 10", Do("cells " + Mystery + "/Grid"));
		// The refresh countdown reads as two-digit hours, minutes and seconds.
		Assert.Matches(@"^\d\d:\d\d:\d\d$", TextOf("Canvas(Mystery)/Text(RefreshTime)"));

		Do("click " + Mystery + "/Button(Buy)");
		Assert.Equal("purchase successfully!", Tip());
		// 100 - 30 = 70, and the handbook offer adds one count to either Armor1 or Armor3.
		Assert.Equal(70, UserdataController.GetCoin());
		Assert.Equal(1, UserdataController.GetHandbookNum("Armor1") + UserdataController.GetHandbookNum("Armor3"));
		Do("pick " + Mystery + "/Grid 2");
		Do("click " + Mystery + "/Button(Buy)");
		// 70 - 20 = 50. Each buy takes one unit, and the saved string drops the counts from 2 to 1
		// and from 1 to 0.
		Assert.Equal((50, 1), (UserdataController.GetCoin(), UserdataController.GetWarehouseItemNum("Cop Card")));
		Assert.Equal("Armor Handbook,1,30,100;Cop Card,0,20,100;Gem-Lv1,3,15,100;Sprint Potion,1,10,100;", UserdataController.GetMysteryRefreshLastResult());

		// The first refresh is free and the second costs 20 coins.
		foreach (int price in new[] { 0, 20 })
		{
			Do("click Canvas(Mystery)/Button(Refresh)");
			Assert.Equal("consume " + price + " coins ?", TextOf("Canvas(Tips)/Tip(GeneralButton)/Text(Intro)"));
			Do("click Canvas(Tips)/Tip(GeneralButton)/Button(OK)");
		}
		// 50 - 20 = 30 coins, and the refresh index counts the 2 refreshes.
		Assert.Equal((30, 2), (UserdataController.GetCoin(), UserdataController.GetMysteryRefreshIndex()));
		string stock = Do("cells " + Mystery + "/Grid");
		// The header line plus 4 cell lines: a refresh still offers four items.
		Assert.Equal(4, stock.Split('\n').Length - 1);
		Restart();
		Do("click Canvas(MainMenu)/Button(Mystery)");
		// The refreshed stock is saved, so after the restart the grid shows the same cells.
		Assert.Equal(stock, Do("cells " + Mystery + "/Grid"));
	}

	[Fact]
	public void RewardedVideoFailsWithoutAnAdPaysOneCoinWithOneAndStopsAtTen()
	{
		StartHome();
		Do("click Canvas(MainMenu)/Button(Video)");
		Assert.Equal("Watch a video to get a coin!", TextOf("Canvas(Tips)/Tip(GeneralButton)/Text(Intro)"));
		// With no rewarded video ready, the watch fails and no coin is paid.
		Do("click Canvas(Tips)/Tip(GeneralButton)/Button(OK)");
		Assert.Equal("Sorry! It's failed to play a video.", Tip());
		Assert.Equal(0, UserdataController.GetCoin());

		for (int i = 1; i <= 10; i++)
		{
			// Each round readies exactly one video, so each watch pays 1 coin and the balance
			// equals the round number.
			AdNetwork.MakeRewardedVideoAvailable();
			Do("click Canvas(MainMenu)/Button(Video)");
			Do("click Canvas(Tips)/Tip(GeneralButton)/Button(OK)");
			Assert.Equal(("Congratulations on getting 1 coin.", i), (Tip(), UserdataController.GetCoin()));
		}
		// After 10 videos the red dot is hidden and an 11th watch is refused, so the saved count
		// stays at 10.
		Assert.False(Shown("Canvas(MainMenu)/Button(Video)/Image(RedDot)"));
		Do("click Canvas(MainMenu)/Button(Video)");
		Assert.StartsWith("You’ve watched all the available videos today.", Tip());
		Assert.Equal(10, UserdataController.GetHomeRewardVideoCount());
	}
}
