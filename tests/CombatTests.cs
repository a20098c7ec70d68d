using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;
using static MatchTests;

/// <summary>The fight and survival of the match: attacks and hits, death and respawn, hunger and
/// eating, recovery, potions.</summary>
public class CombatTests
{
	/// <summary>Tester uses a Spy Card from the warehouse, then Bob joins with a Cop Card used: the master makes
	/// Tester the spy and Bob the cop.</summary>
	static void EnterAsSpyWithBob()
	{
		UserdataController.SetUsername("Tester");
		UserdataController.AddWarehouseItemNum("Spy Card", 1);
		EnterMatch();
		Do("click Canvas(Game)/Button(Bag)", "click Toggle(Goods)", "click WarehouseGrid/ItemPrefab(Clone)",
			"click GeneralTip/Button(General)", "click Bag/Button(Close)", "peer Bob", "peer Carol");
		Bob.useCopCard = true; // what Bob's client's updates carry once he used his card
		Do("wait 2", "click Tip/Button(OK)");
		Assert.Equal(PunTeams.Team.spy, Me.playerAttributes.team);
	}

	static RENetworkCharacter Bob
	{
		get { return GameObject.FindGameObjectsWithTag("NetworkPlayer").Select(p => p.GetComponent<RENetworkCharacter>()).Single(c => c.photonView.owner?.name == "Bob"); }
	}

	/// <summary>The damage each hit sent to Bob carries (JBRPC's RPC to his client).</summary>
	static int[] HitsOnBob()
	{
		return PhotonStandIn.Rpcs.Where(r => r.method == "OnDamageToPlayer" && r.target == "Bob")
			.Select(r => ProtoSerialize.Deserialize<JBDamageEventArgs>((byte[])r.args[0]).damage).ToArray();
	}

	/// <summary>Holds a bag item: chooses the props bar's slot, then the item's cell in the bag.</summary>
	static void Hold(int slot, string tag)
	{
		Do("click PropItem_" + slot, "click Canvas(Game)/Button(Bag)", "click Toggle(Goods)");
		Transform grid = Commands.Find("BagGrid").transform;
		int cell = Enumerable.Range(0, grid.childCount).First(i => grid.GetChild(i).GetComponent<ItemPrefab>().itemData?.tag == tag);
		Do("pick BagGrid " + (cell + 1), "click Bag/Button(Close)");
	}

	static void Eat()
	{
		Do("press Button(Acttact)", "wait 1.6", "release Button(Acttact)"); // one eat clip (1.5 s)
	}

	[Fact]
	public void StrikingAPeerInReachSendsTheHitAndTheBowsArrowHitsFromFarther()
	{
		EnterAsCopWithBob();
		Do("click Tip/Button(OK)", "meet Bob", "press Button(Acttact)", "release Button(Acttact)");
		Assert.Equal(new[] { 46 }, HitsOnBob()); // the cop's 20 and the Great Sword's 26
		Assert.Equal(Me.photonView.viewID, ProtoSerialize.Deserialize<JBDamageEventArgs>((byte[])PhotonStandIn.Rpcs.Last(r => r.method == "OnDamageToPlayer").args[0]).id);

		Me.transform.position -= Me.transform.forward * 3f; // 4.5 m away: beyond the sword's 3.5 m
		Do("press Button(Acttact)", "release Button(Acttact)");
		Assert.Single(HitsOnBob());

		Do("click PropItem_2", "press Button(Acttact)", "wait 1.5", "release Button(Acttact)");
		Assert.Equal(new[] { 46, 40 }, HitsOnBob()); // the Great Bow's 20
		Assert.Equal("Arrow_3", Bob.transform.Find("Arrow").GetChild(0).name);
		Assert.Empty(Driver.Errors);
	}

	[Fact]
	public void AHitCostsDamageAfterDefenseAndBleedsAndDeathRespawnsAfterTheCountdown()
	{
		TestGame.Fresh();
		EnterAsSpyWithBob();
		Do("strike Bob 50");
		Assert.Equal(100 - 47, Me.playerAttributes.hp); // 50 × (1 − 5/100) against the spy's defense 5
		Assert.True(Shown("Image(Damage)") && Me.fxBlood.activeSelf);
		Driver.Run(0.4f);
		Assert.False(Shown("Image(Damage)"));
		Assert.True(Me.fxBlood.activeSelf);
		Driver.Run(0.7f);
		Assert.False(Me.fxBlood.activeSelf);

		Do("strike Bob 60");
		Assert.Equal(ObveVo.REPlayerState.Dead, Me.m_PlayerState);
		Assert.Equal(0, Me.playerAttributes.hp);
		Driver.Run(3.5f);
		Assert.Equal("Tester is dead.", TextOf("Text(SystemMsg)"));
		Assert.Equal("7", TextOf("Die/Text(Countdown)"));
		Driver.Run(7f);
		Assert.False(Shown("Die"));
		Assert.Equal(ObveVo.REPlayerState.Idle, Me.m_PlayerState);
		Assert.Contains(GameDataKit.bornPos, p => p.x == Me.transform.position.x && p.z == Me.transform.position.z);
		Assert.Equal(100, Me.playerAttributes.hp);
		Assert.Equal(PunTeams.Team.spy, Me.playerAttributes.team);
		Assert.Equal(Me.photonView.viewID, Me.playerAttributes.id); // its hits are still traced to it
		Assert.Empty(Driver.Errors);
	}

	[Fact]
	public void TheWireShocksWithoutGlovesTheCopHealsEachSecondAndTheCopsDeathLetsTheRobbersWin()
	{
		EnterAsCopWithBob();
		Me.transform.position = new Vector3(30f, 1f, -2f); // facing the wire (WireMess at 30, 2, 0), as walking there would
		Do("click Tip/Button(OK)", "press Button(Acttact)", "release Button(Acttact)");
		Assert.Equal(100 - 56, Me.playerAttributes.hp); // 70 × (1 − 20/100) against the cop's defense 20
		Assert.Equal("You need some insulator to avoid electrical shock!", TextOf("Tip/Text(Tip)"));
		Driver.Run(1.02f); // one cycle of the cop's recovery
		Assert.Equal(49, Me.playerAttributes.hp);
		Me.playerAttributes.hp = 98;
		Driver.Run(1.02f);
		Assert.Equal(100, Me.playerAttributes.hp);

		Do("strike Bob 200");
		Assert.True(Shown("GameOver/Lose"));
		Assert.Equal("Cop had been killed! Game over!", TextOf("GameOver/Text(Reason)"));
		Assert.False(Info.isPlaying);
		Assert.Empty(Driver.Errors);
	}

	[Fact]
	public void HungerFallsAndSlowsEatingRestoresItAndOnlyFullHungerHeals()
	{
		TestGame.Fresh();
		UserdataController.AddBagItemNum("Bread", 2); // left from an earlier match
		UserdataController.AddBagItemNum("Meat", 1);
		EnterAsSpyWithBob();
		Driver.Run(60.5f);
		Assert.Equal(90, Me.playerAttributes.hunger);
		Assert.Equal(11, Me.playerAttributes.damage); // 12 less half the hunger lost
		Assert.Equal(47, Me.playerAttributes.speed); // 50 likewise
		Vector3 from = Me.transform.position; // a thumb pushes the joystick all the way up for a second
		Input.SetTouches(new Touch { position = new Vector2(300f, 200f), phase = TouchPhase.Began });
		Driver.Frame();
		Input.SetTouches(new Touch { position = new Vector2(300f, 425f), phase = TouchPhase.Moved });
		Driver.Run(1.02f); // the walk reads the knob a frame after it moves
		Input.SetTouches();
		Assert.Equal(47 * 0.05f, Vector3.Scale(Me.transform.position - from, new Vector3(1f, 0f, 1f)).magnitude, 2); // 2.35 m

		JBPlayerLogic logic = Me.playerLogic;
		logic.HungerValueReduce(20); // two more minutes without food
		Me.playerAttributes.hp = 15;
		Driver.Run(6.1f);
		Assert.Equal(15, Me.playerAttributes.hp); // no recovery below full hunger
		Assert.Same(Me.audioManager.heartbeat, Me.audioManager.audioSource.lastOneShot);

		Hold(1, "Meat");
		Eat();
		Assert.Equal(90, Me.playerAttributes.hunger);
		Assert.Equal(string.Empty, UIPropsBarDirector.mInstance.propBarDataArray[0].tag); // the one meat eaten
		Hold(2, "Bread");
		Eat();
		Assert.Equal(100, Me.playerAttributes.hunger);
		Assert.Equal(1, UIPropsBarDirector.mInstance.propBarDataArray[1].num);
		Assert.Equal(12, Me.playerAttributes.damage);
		Assert.Equal(50, Me.playerAttributes.speed);

		Driver.Run(5.02f); // one cycle of recovery
		Assert.Equal(20, Me.playerAttributes.hp);
		Assert.Empty(Driver.Errors);
	}

	[Fact]
	public void EachPotionGivesItsBonusFillsItsCooldownAndEndsOnTime()
	{
		TestGame.Fresh();
		foreach (string potion in new[] { "Sprint Potion", "Rage Potion", "Recovery Potion" })
			UserdataController.AddWarehouseItemNum(potion, 1);
		EnterAsSpyWithBob();
		Me.playerLogic.HungerValueReduce(100); // starving: hunger stays at its floor and gives no recovery
		NetworkPlayerAttributes a = Me.playerAttributes;
		Assert.Equal(new[] { 6, 27, 5 }, new int[] { a.damage, a.speed, a.defense });
		foreach (string potion in new[] { "Sprint", "Rage", "Recovery" })
		{
			Do("click Canvas(Game)/Button(Bag)", "click Toggle(Goods)", "pick WarehouseGrid 1");
			Assert.Equal("Use a " + potion + " Potion!", TextOf("GeneralTip/Text(GeneralTip)"));
			Do("click GeneralTip/Button(General)");
		}
		Assert.Equal(0, UserdataController.GetWarehouseItemNum("Recovery Potion"));
		Assert.Equal(new[] { 36, 77, 25 }, new int[] { a.damage, a.speed, a.defense }); // rage 30, 20, 20; sprint 30 more speed

		a.hp = 20;
		Driver.Run(4.04f); // two cycles of the recovery potion
		Assert.Equal(30, a.hp);
		Driver.Run(26f);
		Assert.Equal(0.5f, Commands.Find("Image(SprintCd)/Image(Fg)").GetComponent<UnityEngine.UI.Image>().fillAmount, 2);
		Assert.Equal(0.25f, Commands.Find("Image(RageCd)/Image(Fg)").GetComponent<UnityEngine.UI.Image>().fillAmount, 2);
		Assert.Equal(1f / 6, Commands.Find("Image(RecoveryCd)/Image(Fg)").GetComponent<UnityEngine.UI.Image>().fillAmount, 2);

		Driver.Run(30.1f);
		Assert.False(Shown("Image(SprintCd)"));
		Assert.Equal(47, a.speed);
		Driver.Run(60f);
		Assert.False(Shown("Image(RageCd)"));
		Assert.Equal(new[] { 6, 27, 10 }, new int[] { a.damage, a.speed, a.defense }); // rage's defense comes off to its floor of 10
		Assert.True(Shown("Image(RecoveryCd)"));
		Driver.Run(60f);
		Assert.False(Shown("Image(RecoveryCd)") || Me.playerLogic.isRecoveryActive);
		Assert.Equal(100, a.hp);
		Assert.Empty(Driver.Errors);
	}

	[Fact]
	public void ARagePotionKeepsItsBonusThroughARespawnAndTakesBackOnlyWhatItGave()
	{
		TestGame.Fresh();
		UserdataController.AddWarehouseItemNum("Rage Potion", 1);
		EnterAsSpyWithBob();
		Do("click Canvas(Game)/Button(Bag)", "click Toggle(Goods)", "pick WarehouseGrid 1", "click GeneralTip/Button(General)");
		NetworkPlayerAttributes a = Me.playerAttributes;
		Assert.Equal(new[] { 42, 70, 25 }, new int[] { a.damage, a.speed, a.defense }); // the spy's 12, 50, 5 and rage's 30, 20, 20

		Do("strike Bob 200", "wait 11");
		a = Me.playerAttributes;
		Assert.Equal(ObveVo.REPlayerState.Idle, Me.m_PlayerState);
		Assert.Equal(new[] { 42, 70, 25 }, new int[] { a.damage, a.speed, a.defense });
		Driver.Run(110f);
		Assert.False(Me.playerLogic.isRageActive);
		Assert.Equal(10, Me.playerAttributes.defense); // 25 less rage's 20, at its floor
		Assert.Empty(Driver.Errors);
	}
}
