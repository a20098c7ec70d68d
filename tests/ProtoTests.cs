/*
 * Round-trips network message types through ProtoSerialize and compares their fields.
 * NetworkPlayerAttributes also keeps hp and hunger in encrypted copies. The test checks that those
 * copies differ from each other, come through serialization unchanged, and match the copy a fresh
 * object gets from hp alone.
 */
using System.Collections.Generic;
using Xunit;

public class ProtoTests
{
	[Fact]
	public void PlayerAttributesRoundTripWithTheirEncryptedCopies()
	{
		TestGame.Fresh();
		var sent = new NetworkPlayerAttributes(300, "Skin_3", "Long Sword", "Plate Mail") { name = "Rex", team = PunTeams.Team.spy, id = 7, damage = 22, defense = 5, speed = 50, distance = 3.5f };
		sent.hunger = 60;
		// hp does not read back as the constructor's 300; the test fixes it at 44.
		Assert.Equal(44, sent.hp);
		Assert.NotEqual(sent._mEncryptHp, sent._mEncryptHunger);

		NetworkPlayerAttributes got = ProtoSerialize.Deserialize<NetworkPlayerAttributes>(ProtoSerialize.Serialize<NetworkPlayerAttributes>(sent));
		// inited comes back false, while the fields set after construction all survive the round
		// trip.
		Assert.Equal((false, 44, 60, "Skin_3", "Long Sword", "Plate Mail", "Rex", PunTeams.Team.spy, 7, 22, 5, 50, 3.5f),
			(got.inited, (int)got.hp, (int)got.hunger, got.skin, got.weapon, got.armor, got.name, got.team, got.id, (int)got.damage, (int)got.defense, (int)got.speed, got.distance));
		Assert.Equal((sent._mEncryptHp, sent._mEncryptHunger), (got._mEncryptHp, got._mEncryptHunger));
		// The encrypted hp depends only on the hp value: a fresh object given hp 44 produces the
		// same copy.
		Assert.Equal(new NetworkPlayerAttributes { hp = 44 }._mEncryptHp, got._mEncryptHp);
	}

	[Fact]
	public void GameMessagesRoundTrip()
	{
		TestGame.Fresh();
		var damage = ProtoSerialize.Deserialize<JBDamageEventArgs>(ProtoSerialize.Serialize<JBDamageEventArgs>(
			new JBDamageEventArgs { name = "Rex", id = 2, team = PunTeams.Team.cop, damage = 17, weapon = "Axe" }));
		Assert.Equal(("Rex", 2, PunTeams.Team.cop, 17, "Axe"), (damage.name, damage.id, damage.team, damage.damage, damage.weapon));

		var chests = new ChestData();
		chests.chestItemInfoList20.Add(new ChestItemInfo { tag = "Bread", name = "Bread", num = 3 });
		chests.chestStatusList.AddRange(new[] { true, false });
		chests.chestViewIdList.Add(1001);
		ChestData gotChests = ProtoSerialize.Deserialize<ChestData>(ProtoSerialize.Serialize<ChestData>(chests));
		// The single item added is found at index 19, while index 0 has no items.
		ChestItemInfo bread = GameDataKit.GetChestItemInfoListByIndex(gotChests, 19)[0];
		Assert.Equal(("Bread", "Bread", 3), (bread.tag, bread.name, bread.num));
		Assert.Empty(GameDataKit.GetChestItemInfoListByIndex(gotChests, 0));
		Assert.Equal(new[] { true, false }, gotChests.chestStatusList);
		Assert.Equal(new[] { 1001 }, gotChests.chestViewIdList);

		var chest = ProtoSerialize.Deserialize<ChestInfo>(ProtoSerialize.Serialize<ChestInfo>(
			new ChestInfo { index = 4, infoList = new List<ChestItemInfo> { new ChestItemInfo { tag = "Iron", name = "Iron", num = 2 } } }));
		Assert.Equal((4, "Iron", 2), (chest.index, chest.infoList[0].tag, chest.infoList[0].num));

		var door = ProtoSerialize.Deserialize<DoorItemInfo>(ProtoSerialize.Serialize<DoorItemInfo>(
			new DoorItemInfo { index = 5, isOpen = true, handleActive = true, isHandleIn = false, isDown = true }));
		Assert.Equal((5, true, true, false, true), (door.index, door.isOpen, door.handleActive, door.isHandleIn, door.isDown));

		var drop = ProtoSerialize.Deserialize<DropPropItemInfo>(ProtoSerialize.Serialize<DropPropItemInfo>(
			new DropPropItemInfo { name = "Meat", num = 2, pos = "1_2_3", rotation = "0_90_0", propsViewID = 12, tag = "Meat", isAi = true }));
		// Position and rotation travel as underscore-separated strings.
		Assert.Equal(("Meat", 2, "1_2_3", "0_90_0", 12, "Meat", true), (drop.name, drop.num, drop.pos, drop.rotation, drop.propsViewID, drop.tag, drop.isAi));

		var skin = ProtoSerialize.Deserialize<PlayerSkinInfo>(ProtoSerialize.Serialize<PlayerSkinInfo>(new PlayerSkinInfo { id = 3, skinData = new byte[] { 1, 2, 255 } }));
		Assert.Equal(3, skin.id);
		// Byte arrays survive the round trip, including the value 255.
		Assert.Equal(new byte[] { 1, 2, 255 }, skin.skinData);

		Assert.Equal(8, ProtoSerialize.Deserialize<NetworkAIItemInfo>(ProtoSerialize.Serialize<NetworkAIItemInfo>(new NetworkAIItemInfo { NetworkAIViewID = 8 })).NetworkAIViewID);
		var boss = ProtoSerialize.Deserialize<BossDamageArgs>(ProtoSerialize.Serialize<BossDamageArgs>(new BossDamageArgs { viewID = 6, damage = 30 }));
		Assert.Equal((6, 30), (boss.viewID, boss.damage));
	}
}
