/*
 * Drives a fresh game through text commands on the HUD, as a player would, and checks the bag,
 * chests, props bar, drops and in-match purchases against saved user data and the local player's
 * attributes. Each test starts with EnterAsSpyWithBob, which enters a room and makes Tester the
 * spy, and then reads state back through singletons (Info, Me, the props bar director) and the
 * `cells` command. Each test ends by requiring that Driver recorded no errors.
 */
using System.Collections.Generic;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>Chests, the bag, the props bar, drops and the in-match quick purchase, from the HUD.</summary>
public class BagTests
{
	/// <summary>Tester uses a Spy Card from the bag's warehouse in a room created from the lobby; Bob joins having
	/// used a Cop Card (his client's state says so) and the master starts the match: Bob is the cop, Tester the spy
	/// (Knife and Armor1 enabled, two handles in the bag).</summary>
	static void EnterAsSpyWithBob(params string[] warehouse)
	{
		TestGame.Fresh();
		UserdataController.SetUsername("Tester");
		UserdataController.AddWarehouseItemNum("Spy Card", 1);
		foreach (string tag in warehouse) UserdataController.AddWarehouseItemNum(tag, 1);
		Scenes.RegisterAll();
		Driver.LoadScene("UINewLobby");
		// Lets the lobby scene run for a tenth of a second before its buttons are clicked.
		Driver.Run(0.1f);
		Do("click Canvas(RoomList)/ButtonSet/Button(CreateRoom)", "type Canvas(CreateRoom)/InputField(RoomName) room1",
			"click Canvas(CreateRoom)/Button(Create)");
		// Three seconds of game time pass before anything on the Game canvas is clicked.
		Driver.Run(3f);
		// Uses the Spy Card through the bag's goods tab and confirms it in the general tip. Only
		// after the bag is closed are the two peers brought in.
		Do("click Canvas(Game)/Button(Bag)", "click Toggle(Goods)", "click WarehouseGrid/ItemPrefab(Clone)",
			"click GeneralTip/Button(General)", "click Bag/Button(Close)", "peer Bob", "peer Carol");
		// Single throws unless exactly one networked player is owned by Bob, so a missing or
		// doubled peer fails here rather than in a later assertion. The ?. skips views that have
		// no owner.
		PhotonView bob = GameObject.FindGameObjectsWithTag("NetworkPlayer").Select(p => p.GetComponent<PhotonView>()).Single(v => v.owner?.name == "Bob");
		NetworkPlayerAttributes attributes = new NetworkPlayerAttributes(100, "Skin_1", string.Empty, string.Empty) { name = "Bob", inited = true };
		// Feeds Bob's view one serialized update as if it came over the network. The byte 1 is the
		// used-cards value that EscapeTests' Cards helper documents as the cop bit.
		PhotonStandIn.Receive(bob, bob.transform.position, Quaternion.identity, ObveVo.REPlayerState.Idle,
			ProtoSerialize.Serialize<NetworkPlayerAttributes>(attributes), (byte)1, Quaternion.identity);
		// Gives the master time to act on Bob's update before Tester's team is checked.
		Driver.Run(2f);
		Assert.Equal(PunTeams.Team.spy, Me.playerAttributes.team);
		// Closes the tip that is open once the teams are set.
		Do("click Tip/Button(OK)");
	}

	static void Do(params string[] commands)
	{
		// Replies are checked one at a time. A reply beginning "no ", "not ", "disabled" or
		// "unknown" fails the test, and the remaining commands don't run. Anything else passes:
		// "not found" fails, but "nothing" passes because the pattern needs a space after "no" and
		// "not".
		foreach (string c in commands) Assert.DoesNotMatch("^(no |not |disabled|unknown)", Commands.Execute(c));
	}

	/// <summary>
	/// GetComponent looks only on the found object itself, so the path must name the object that
	/// holds the Text, not one of its parents.
	/// </summary>
	static string TextOf(string path) { return Commands.Find(path).GetComponent<UnityEngine.UI.Text>().text; }
	/// <summary>
	/// activeInHierarchy is false when any parent is inactive, so a child of a closed panel counts
	/// as hidden even if its own flag is on.
	/// </summary>
	static bool Shown(string path) { return Commands.Find(path).activeInHierarchy; }
	static JBNetworkGlobalInfo Info { get { return JBNetworkGlobalInfo.mInstance; } }
	static RENetworkCharacter Me { get { return JBRoomLogic.mInstance.localCharacter; } }
	/// <summary>
	/// Index 0 is the first props bar cell, clicked as PropItem_1, so Slot(i) matches
	/// PropItem_(i+1).
	/// </summary>
	static ItemData Slot(int i) { return UIPropsBarDirector.mInstance.propBarDataArray[i]; }
	/// <summary>
	/// The spy's damage with nothing held. The weapon assertions add the weapon's own damage to
	/// this.
	/// </summary>
	static int BaseDamage { get { return GameDataKit.GetBasePlayerAttributes(PunTeams.Team.spy).damage; } }
	static WeaponData Weapon(string tag) { return GameDataKit.GetAllWeaponDataDictionary()[tag]; }

	/// <summary>The grid's shown cells as `cells` lists them ("N: [Name] | count").</summary>
	static string[] Cells(string grid) { return Commands.Execute("cells " + grid).Split('\n').Skip(1).Select(l => l.Trim()).ToArray(); }

	/// <summary>The attack button held while the player stands 1.5 m before the object, facing it and looking
	/// 40° down (what walking there and dragging the view would do).</summary>
	static void HitFacing(Transform target)
	{
		// Copies only the target's yaw, so forward stays horizontal and points the way the target
		// faces.
		Me.transform.rotation = Quaternion.Euler(0f, target.eulerAngles.y, 0f);
		// Must follow the rotation because it uses the new forward. For example, a target at
		// (0,0,10) facing +z puts the player at (0,0.5,8.5).
		Me.transform.position = target.position - Me.transform.forward * 1.5f + Vector3.up * 0.5f;
		// Only the camera child is pitched, which leaves the body level.
		Me.transform.Find("MainCamera").localEulerAngles = new Vector3(40f, 0f, 0f);
		// Half a second passes for the new pose to settle before the attack is pressed.
		Driver.Run(0.5f);
		Do("press Button(Acttact)");
		// The button is held for half a second rather than tapped.
		Driver.Run(0.5f);
		Do("release Button(Acttact)");
	}

	[Fact]
	public void HittingAChestShowsItsItemsTakingOneBagsItAndClosingSyncsTheRest()
	{
		EnterAsSpyWithBob();
		// Picks the first of indexes 0–19 whose chest holds two or more items, because one is
		// taken and another must stay. First throws if none qualifies.
		int index = Enumerable.Range(0, 20).First(i => GameDataKit.GetChestItemInfoListByIndex(Info.chestData, i).Count >= 2);
		// ToList copies the list now, so the expectations keep the contents from before any pick.
		List<ChestItemInfo> items = GameDataKit.GetChestItemInfoListByIndex(Info.chestData, index).ToList();
		// The chest's object is found through the view id stored at the same index.
		Transform chest = PhotonView.Find(Info.chestData.chestViewIdList[index]).transform;

		HitFacing(chest);
		Assert.True(Shown("Chest"));
		// Cells are numbered from 1 and show name and count, so a first item A with count 2 reads
		// "1: [A] | 2".
		Assert.Equal(items.Select((c, i) => (i + 1) + ": [" + c.name + "] | " + c.num), Cells("ChestGrid"));
		// Hitting the chest sets its opened flag in the shared chest data as well as the lid's
		// open bool.
		Assert.True(Info.chestData.chestStatusList[index]);
		Assert.True(chest.Find("Lid").GetComponent<Animator>().GetBool("open"));

		// The count is read before the pick, so the check holds whether or not the bag already had
		// this item.
		int before = UserdataController.GetBagItemNum(items[0].tag);
		Do("pick ChestGrid 1");
		Assert.Equal(before + items[0].num, UserdataController.GetBagItemNum(items[0].tag));
		// The taken item leaves the grid, one cell fewer.
		Assert.Equal(items.Count - 1, Cells("ChestGrid").Length);

		Do("click Chest/Button(Close)");
		Assert.False(Shown("Chest"));
		// Closing clears both the shared flag and the lid bool again.
		Assert.False(Info.chestData.chestStatusList[index]);
		Assert.False(chest.Find("Lid").GetComponent<Animator>().GetBool("open"));
		// Compared in order as tag-plus-count strings: after the close, the shared list holds only
		// the items not taken, so [A×2, B×1] becomes [B×1].
		Assert.Equal(items.Skip(1).Select(c => c.tag + c.num),
			GameDataKit.GetChestItemInfoListByIndex(Info.chestData, index).Select(c => c.tag + c.num));
		Assert.Empty(Driver.Errors);
	}

	[Fact]
	public void TheBagEquipsAWeaponWithAUseCardUpgradesItAndThePropsBarSwitchesTheHand()
	{
		EnterAsSpyWithBob();
		UserdataController.AddBagItemNum("Bread", 3); // taken from a chest
		Do("click Canvas(Game)/Button(Bag)", "click Toggle(Equip)", "pick WeaponGrid 2"); // Knife
		// With no Weapon Use Card in the bag, Equip opens the two-item quick purchase instead.
		Do("click Equip/Button(Equip)");
		Assert.True(Shown("QuickPurchase(TwoItem)"));
		Assert.Equal("Sorry! You can't equip the weapon because of your lack of Weapon Use Card.", TextOf("QuickPurchase(TwoItem)/Text(Tip)"));
		Do("click QuickPurchase(TwoItem)/Button(Close)");

		UserdataController.AddBagItemNum("Weapon Use Card", 1); // as taken from a chest
		// With a card, Equip goes through the card-use panel, which spends the card.
		Do("click Equip/Button(Equip)", "pick CardUseGrid 1", "click CardUse/Button(Use)");
		Assert.Equal(0, UserdataController.GetBagItemNum("Weapon Use Card"));
		// An equipped weapon starts at rank 0 in the first slot.
		Assert.Equal("Knife_0", Slot(0).tag);
		Assert.Equal(Weapon("Knife_0").name, Me.playerAttributes.weapon);
		// Damage is the spy's base plus the weapon's own damage.
		Assert.Equal(BaseDamage + Weapon("Knife_0").damage, Me.playerAttributes.damage);
		// The Equip button hides once the weapon is equipped.
		Assert.False(Shown("Equip/Button(Equip)"));

		// The gem is placed in the warehouse, and that one is spent, since the bag holds none.
		UserdataController.AddWarehouseItemNum("Gem-Lv1", 1);
		Do("click Equip/Button(Upgrade)");
		Assert.Equal("Cost a Gem-Lv1 to upgrade the weapon. Gems in bag cost priority.", TextOf("GeneralTip/Text(GeneralTip)"));
		Do("click GeneralTip/Button(General)");
		Assert.Equal(0, UserdataController.GetWarehouseItemNum("Gem-Lv1"));
		// The upgrade raises the rank suffix from Knife_0 to Knife_1, and damage follows the new
		// rank's data.
		Assert.Equal("Knife_1", Slot(0).tag);
		Assert.Equal(BaseDamage + Weapon("Knife_1").damage, Me.playerAttributes.damage);

		// Another slot chosen empties the hand; a bag item then fills it and is held.
		Do("click Toggle(Goods)", "click PropsBar/PropItem_2");
		// With an empty slot chosen, damage falls back to the base.
		Assert.Equal(BaseDamage, Me.playerAttributes.damage);
		Assert.Equal("1: [Bread] | 3", Cells("BagGrid")[0]);
		// Holding Bread moves all three from the bag into the chosen slot.
		Do("pick BagGrid 1");
		Assert.Equal("Bread", Me.playerAttributes.weapon);
		Assert.Equal(0, UserdataController.GetBagItemNum("Bread"));
		// The weapon cell shows no count, while the other slots show name and count.
		Assert.Equal(new[] { "1: [" + Weapon("Knife_1").name + "]", "2: [Bread] | 3" }, Cells("PropsBar"));
		// Choosing slot 1 again puts the knife back in hand.
		Do("click PropsBar/PropItem_1");
		Assert.Equal(Weapon("Knife_1").name, Me.playerAttributes.weapon);

		// An armor put on keeps the held weapon's damage; chosen, it is equipped from the weapon tab too.
		UserdataController.AddBagItemNum("Armor Use Card", 1);
		Do("click Toggle(Equip)", "click Toggle(Armor)", "pick ArmorGrid 1", "click Toggle(Weapon)", "click Equip/Button(Equip)",
			"pick CardUseGrid 1", "click CardUse/Button(Use)");
		Assert.Equal(GameDataKit.GetAllArmorDataDictionary()["Armor1_0"].name, Me.playerAttributes.armor);
		// The armor leaves damage at base plus Knife_1's.
		Assert.Equal(BaseDamage + Weapon("Knife_1").damage, Me.playerAttributes.damage);
		Assert.Empty(Driver.Errors);
	}

	[Fact]
	public void TheWarehouseUsesAPotionAndAnArmorCardAndSynthesisTurnsPiecesIntoAnotherPiece()
	{
		EnterAsSpyWithBob("Sprint Potion", "Armor Use Card");
		Do("click Canvas(Game)/Button(Bag)", "click Toggle(Goods)");
		// The Spy Card was spent on entering, so only the two extras remain.
		Assert.Equal(new[] { "1: [Sprint Potion] | 1", "2: [Armor Use Card] | 1" }, Cells("WarehouseGrid"));
		Do("pick WarehouseGrid 2", "pick CardUseGrid 1", "click CardUse/Button(Use)");
		ArmorData armor = GameDataKit.GetAllArmorDataDictionary()["Armor1_0"];
		Assert.Equal(armor.name, Me.playerAttributes.armor);
		// Defense is the spy's base plus the armor's.
		Assert.Equal(GameDataKit.GetBasePlayerAttributes(PunTeams.Team.spy).defense + armor.defense, Me.playerAttributes.defense);
		Assert.Equal(new[] { "1: [Sprint Potion] | 1" }, Cells("WarehouseGrid"));

		Do("pick WarehouseGrid 1");
		Assert.Equal("Use a Sprint Potion!", TextOf("GeneralTip/Text(GeneralTip)"));
		Do("click GeneralTip/Button(General)");
		// Confirming a potion also closes the bag.
		Assert.False(Shown("Bag"));
		Assert.True(Me.playerLogic.isSprintActive);
		Assert.Equal(0, UserdataController.GetWarehouseItemNum("Sprint Potion"));

		UserdataController.AddHandbookNum("Sword", 2); // pieces found in the match
		UserdataController.AddHandbookNum("Hammer", 2);
		Do("click Canvas(Game)/Button(Bag)", "click Toggle(Synthesize)", "click Toggle(SyntheHandbook)");
		Assert.Equal(new[] { "1: [Sword] | 2", "2: [Hammer] | 2" }, Cells("HandbookGrid"));
		// Every pick takes handbook cell 1. The two Swords fill the first two slots, and once
		// Sword runs out the Hammers come first, which is how all four pieces are consumed.
		Do("click SynItem_1", "pick HandbookGrid 1", "click SynItem_2", "pick HandbookGrid 1",
			"click SynItem_3", "pick HandbookGrid 1", "click SynItem_4", "pick HandbookGrid 1", "click Button(Synthesize)");
		// All four pieces are spent whatever the roll.
		Assert.Equal(0, UserdataController.GetHandbookNum("Sword") + UserdataController.GetHandbookNum("Hammer"));
		// The roll (about 80% with four pieces) succeeds with a piece of another handbook.
		string said = Commands.Find("Bag").GetComponentsInChildren<UIPopMsgPrefab>().Last().msgText.text;
		// Eight handbooks in all; a success yields one of the other six.
		int[] others = Enumerable.Range(0, 8).Where(i => i != 0 && i != 2).ToArray(); // not Sword, Hammer
		// The last pop-up in the bag is either the failure text or another handbook's name
		// followed by " + 1".
		Assert.Contains(said, others.Select(i => GameDataKit.allHandbookNameArray[i] + " + 1").Append("Synthesize Failed."));
		// A success adds exactly one piece across the six other handbooks, and a failure adds
		// none.
		Assert.Equal(said == "Synthesize Failed." ? 0 : 1, others.Sum(i => UserdataController.GetHandbookNum(GameDataKit.allHandbookTagArray[i])));
		Assert.Empty(Driver.Errors);
	}

	[Fact]
	public void AnAnimalsDropLandsBeforeItAndWalkingIntoItPutsItInThePropsBar()
	{
		EnterAsSpyWithBob();
		Transform deer = new GameObject("Deer").transform; // a deer dying here, as NetWorkAIControl reports it
		deer.position = new Vector3(20f, 1f, 40f);
		JBRoomLogic.mInstance.AnimalFallProp(0, deer);
		GameObject drop = GameObject.Find("DropProp(Clone)");
		Assert.Equal(new Vector3(20f, 1f, 41f), drop.transform.position);
		Assert.Equal("Meat", drop.GetComponent<DropPropPrefab>().itemInfo.tag);
		Driver.Run(3f);
		Assert.InRange(drop.transform.position.y, 0f, 0.2f);

		Me.transform.position = drop.transform.position + Vector3.up; // walked onto it
		Driver.Run(1f);
		Assert.Equal("1: [Meat] | 1", Cells("PropsBar")[0]);
		Assert.Null(GameObject.Find("DropProp(Clone)"));
		Assert.Empty(Driver.Errors);
	}

	[Fact]
	public void TheExposedSpyKilledByAPlayerDropsAPurseBeforeHim()
	{
		EnterAsSpyWithBob();
		Info.spyHasExposed = true; // the spy's task timed out
		JBDamageEventArgs hit = new JBDamageEventArgs { name = "Bob", team = PunTeams.Team.cop, damage = 250, weapon = "Sword" };
		Vector3 front = Me.transform.position + Me.transform.forward;
		JBRPC.mInstance.OnDamageToPlayer(ProtoSerialize.Serialize<JBDamageEventArgs>(hit)); // Bob's hit as his client sends it
		GameObject purse = GameObject.Find("DropProp(Clone)");
		Assert.Equal("Purse", purse.GetComponent<DropPropPrefab>().itemInfo.tag);
		Assert.Equal(front, purse.transform.position);
		Assert.Empty(Driver.Errors);
	}

	[Fact]
	public void AQuickPurchaseFailsUnpaidAndAPaidRuneLetsTheTopUpgradeGoOn()
	{
		EnterAsSpyWithBob();
		Do("click Canvas(Game)/Button(Bag)", "click Toggle(Equip)", "pick WeaponGrid 2", "click Equip/Button(Equip)", "click QuickPurchase(TwoItem)/Button(BuyItem1)");
		Assert.Equal("Purchase fail!", TextOf("Tip/Text(Tip)"));
		Assert.False(Shown("QuickPurchase(TwoItem)") || Shown("Center/Loading"));
		Assert.Equal(0, UserdataController.GetWarehouseItemNum("Weapon Use Card"));

		UserdataController.AddWarehouseItemNum("Gem-Lv1", 1);
		UserdataController.AddWarehouseItemNum("Gem-Lv2", 1);
		Do("click Tip/Button(OK)", "click Equip/Button(Upgrade)", "click GeneralTip/Button(General)",
			"click Equip/Button(Upgrade)", "click GeneralTip/Button(General)", "click Equip/Button(Upgrade)");
		Assert.Equal("Sorry! You need the Rune-WeaponMaster to upgrade to the top rank.", TextOf("QuickPurchase(Master)/Text(Tip)"));
		StandInStore.MarkPaid("com.cnrjb2.weaponmasterrune");
		Do("click QuickPurchase(Master)/Button(Buy)");
		Assert.Equal("Purchase success!", TextOf("Tip/Text(Tip)"));
		Assert.False(Shown("QuickPurchase(Master)"));
		Assert.True(UserdataController.GetRuneWeaponMasterEnabled() && UserdataController.GetShopItemEnableStaus("Rune-WeaponMaster"));
		Assert.False(UserdataController.GetAdMob());
		Assert.Equal("Cost a Gem-Lv3 to upgrade the weapon. Gems in bag cost priority.", TextOf("GeneralTip/Text(GeneralTip)"));
		Assert.Empty(Driver.Errors);
	}
}
