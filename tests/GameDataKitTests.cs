/*
 * Checks what GameDataKit derives from the loaded tables and the saved user data. It covers team
 * attributes with equipment bonuses, weapon and armor changes, mystery-shop draws, handbook lists,
 * bag and warehouse lists, and skin info. Each test calls TestGame.Fresh() first to reset the
 * saved state. It then calls TestGame.LoadTables() where table data is read, and seeds the saved
 * state through UserdataController setters. GameDataKit reads that state when it is called, so the
 * setters must run before the call under test.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameDataKitTests
{
	[Fact]
	public void PlayerAttributesAddTheEquippedWeaponAndArmorToTheTeamBase()
	{
		// Fresh must come before LoadTables so the tables load into the reset state.
		TestGame.Fresh();
		TestGame.LoadTables();
		UserdataController.SetUsername("Rex");
		UserdataController.SetCurSkinName("Skin_7");

		// No weapon or armor tag is saved yet, so the cop gets the team base alone with empty
		// weapon and armor names. The skin is the team's own skin rather than the saved Skin_7.
		NetworkPlayerAttributes cop = GameDataKit.GetPlayerAttributes(PunTeams.Team.cop);
		Assert.Equal((true, 100, 100, 20, 20, 60), (cop.inited, (int)cop.hp, (int)cop.hunger, (int)cop.damage, (int)cop.defense, (int)cop.speed));
		Assert.Equal(("Skin_Cop", "", "", "Rex"), (cop.skin, cop.weapon, cop.armor, cop.name));

		UserdataController.SetCurWeaponTag("Sword_1");
		UserdataController.SetCurArmorTag("Armor1_2");
		NetworkPlayerAttributes robber = GameDataKit.GetPlayerAttributes(PunTeams.Team.robber);
		// Traced: the robber base of 10 damage, 0 defense and 2.5 distance, plus Sword_1's 15
		// damage and 1 distance, plus Armor1_2's 11 defense.
		Assert.Equal((10 + 15, 0 + 11, 2.5f + 1f), ((int)robber.damage, (int)robber.defense, robber.distance));
		// Unlike the cop, the robber keeps the saved skin, and the equipment tags resolve to their
		// display names.
		Assert.Equal(("Skin_7", "Broad Sword", "Studded Armor", PunTeams.Team.robber), (robber.skin, robber.weapon, robber.armor, robber.team));
	}

	[Fact]
	public void ChangingWeaponOrArmorSavesItAndRecomputesFromTheBase()
	{
		TestGame.Fresh();
		TestGame.LoadTables();
		UserdataController.SetCurArmorTag("Armor1_0");
		NetworkPlayerAttributes spy = GameDataKit.GetPlayerAttributes(PunTeams.Team.spy);
		// Changing hp here shows that the update calls carry over the passed object's current hp
		// instead of recomputing it.
		spy.hp = 40;

		// The weapon tag is saved as current. Damage is the spy base of 12 plus Bow_0's 8, defense
		// is 5 from the saved Armor1_0, and distance is 2.5 + 25.
		NetworkPlayerAttributes armed = GameDataKit.UpdatePlayerAttributesAfterWeaponChanged(spy, "Bow_0");
		Assert.Equal("Bow_0", UserdataController.GetCurWeaponTag());
		Assert.Equal((40, 12 + 8, 5 + 5, 2.5f + 25f, "Short Bow"), ((int)armed.hp, (int)armed.damage, (int)armed.defense, armed.distance, armed.weapon));

		// A tag not found in the tables adds no bonus: damage and distance fall back to the base,
		// and the raw tag becomes the weapon name.
		NetworkPlayerAttributes unknown = GameDataKit.UpdatePlayerAttributesAfterWeaponChanged(spy, "Stick");
		Assert.Equal((12, 2.5f, "Stick"), ((int)unknown.damage, unknown.distance, unknown.weapon));

		// Defense is rebuilt as base 5 plus Armor3_2's 16, not added to armed's 10. Distance keeps
		// the bow's 27.5 because the weapon stays equipped.
		NetworkPlayerAttributes plated = GameDataKit.UpdatePlayerAttributesAfterArmorChanged(armed, "Armor3_2");
		Assert.Equal("Armor3_2", UserdataController.GetCurArmorTag());
		Assert.Equal((40, 5 + 16, 27.5f, "Knight Plate Mail"), ((int)plated.hp, (int)plated.defense, plated.distance, plated.armor));
	}

	[Fact]
	public void MysteryDrawOffersFourDistinctItemsWithDiscountedRoundedUpPrices()
	{
		TestGame.Fresh();
		JBXmlReader tables = TestGame.LoadTables();
		// Seeding the random generator makes the 100 draws, and so the counts below, repeat on
		// every run.
		Random.InitState(7);
		var discounts = new List<int>();
		int roundedUp = 0;
		for (int draw = 0; draw < 100; draw++)
		{
			List<MysteryItemData> offers = GameDataKit.GetMysteryItemList();
			Assert.Equal(4, offers.Count);
			Assert.Equal(4, offers.Select(o => o.name).Distinct().Count());
			foreach (MysteryItemData o in offers)
			{
				Assert.Contains(o, tables.mysteryItemDataList);
				// curnum stays within minnum and maxnum - 1, so the upper bound is exclusive.
				Assert.InRange(o.curnum, o.minnum, o.maxnum - 1);
				Assert.Contains(o.curdiscount, new[] { 10, 50, 100 });
				// The discounted price is rounded up. For example, price 15 at 10 % gives (150 +
				// 99) / 100 = 2 rather than 1.5.
				Assert.Equal((o.price * o.curdiscount + 99) / 100, o.curprice);
				discounts.Add(o.curdiscount);
				if (o.price * o.curdiscount % 100 != 0) roundedUp++;
			}
		}
		// Rolls of 1..999: up to discount10 (50) pay 10 %, up to discount10 + discount50 (300) half price, the rest full price.
		int tenth = discounts.Count(d => d == 10), half = discounts.Count(d => d == 50), full = discounts.Count(d => d == 100);
		// The counts go into the failure message so a wrong split shows its numbers.
		Assert.True(tenth > 0 && tenth < half && half < full, tenth + " " + half + " " + full);
		// At least one draw must exercise the rounding-up path, not only exact multiples of 100.
		Assert.True(roundedUp > 0);
	}

	[Fact]
	public void HandbookListsCarryTheSavedCountsAndOnlyEnabledTagsAreListed()
	{
		TestGame.Fresh();
		TestGame.LoadTables();
		UserdataController.SetHandbookNum("Sword", 2);
		UserdataController.SetHandbookEnabled("Axe", true);
		UserdataController.SetHandbookEnabled("Armor3", true);

		// Nil returns every handbook entry, 10 in these tables, while Weapon narrows the list to
		// 7.
		Assert.Equal(10, GameDataKit.GetHandbookDataListByType(HandbookType.Nil).Count);
		List<HandbookData> weapons = GameDataKit.GetHandbookDataListByType(HandbookType.Weapon);
		Assert.Equal(7, weapons.Count);
		Assert.All(weapons, h => Assert.Equal(("Weapon", true), (h.type, h.isHandbook)));
		HandbookData sword = weapons.Single(h => h.tag == "Sword");
		// The saved count of 2 shows against a synthesize need of 3. A count alone does not enable
		// the tag.
		Assert.Equal((2, 3, false), (sword.num, sword.synthesizeNum, sword.isEnabled));
		Assert.True(weapons.Single(h => h.tag == "Axe").isEnabled);

		Assert.Equal("Plate Mail", GameDataKit.GetAllHandbookTagNameDictionary()["Armor3"]);
		// Only tags whose enabled flag was saved are listed, so Sword with a count but no flag is
		// left out.
		Assert.Equal(new[] { "Axe", "Armor3" }, GameDataKit.GetAllEnabledHandbookTagList());
	}

	[Fact]
	public void BagListsShowHeldItemsAndClearingUserDataEmptiesOnlyTheBag()
	{
		TestGame.Fresh();
		TestGame.LoadTables();
		UserdataController.SetBagItemNum("Iron", 2);
		UserdataController.SetWarehouseItemNum("Spy Card", 4);
		UserdataController.SetCurWeaponTag("Axe_0");
		UserdataController.SetHasEquipGloves(true);
		// The bag and the warehouse are kept apart: each list shows only the item saved to it,
		// with its count.
		Assert.Equal(new[] { ("Iron", 2) }, GameDataKit.GetCurBagItemDataList().Select(i => (i.tag, i.num)));
		Assert.Equal(new[] { ("Spy Card", 4) }, GameDataKit.GetCurWarehouseItemDataList().Select(i => (i.tag, i.num)));

		// Clearing empties the bag and resets the current weapon and the gloves flag, but the
		// warehouse keeps its item.
		GameDataKit.ClearAllUserData();
		Assert.Empty(GameDataKit.GetCurBagItemDataList());
		Assert.Single(GameDataKit.GetCurWarehouseItemDataList());
		Assert.Equal("", UserdataController.GetCurWeaponTag());
		Assert.False(UserdataController.GetHasEquipGloves());
	}

	[Fact]
	public void SkinInfoComesFromTheNameAndTheSavedEnabledFlag()
	{
		TestGame.Fresh();
		// Runs without LoadTables. The id comes from the name's digits, and the hand material
		// repeats the body material. A fresh state has the skin disabled.
		GSkinItemInfo special = GameDataKit.GetSkinItemInfoByName("Skin_5");
		Assert.Equal((5, "Special Forces", "Skin_5_1", "Skin_5_2", "Skin_5_2", false),
			(special.mId, special.mNameDisplay, special.mHeadMaterialName, special.mBodyMaterialName, special.mHandMaterialName, special.mIsEnabled));

		// EnableSkin returns true here. A custom skin gets its id from the name, shows the name
		// itself and has no head material.
		Assert.True(UserdataController.EnableSkin("Custom_31"));
		GSkinItemInfo custom = GameDataKit.GetSkinItemInfoByName("Custom_31");
		Assert.Equal((31, "Custom_31", true, ""), (custom.mId, custom.mNameDisplay, custom.mIsEnabled, custom.mHeadMaterialName));

		UserdataController.SetCurSkinName("Skin_12");
		// The current skin follows the saved skin name, material names included.
		Assert.Equal(("Skin_12", "Skin_12_1"), (GameDataKit.GetCurSettedSkinInfo().mName, GameDataKit.GetCurSettedSkinInfo().mHeadMaterialName));
		UserdataController.DisableSkin("Custom_31");
		// Disabling clears the saved flag, and the next lookup reflects it.
		Assert.False(GameDataKit.GetSkinItemInfoByName("Custom_31").mIsEnabled);
	}
}
