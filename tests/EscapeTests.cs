using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;
using static MatchTests;

/// <summary>Spy tasks, voting, door handles, the secret passage and the escape by boat.</summary>
public class EscapeTests
{
	/// <summary>What NAME's client sends of its player before the round, as RENetworkCharacter writes it: no team
	/// yet, and the cards it used (bit 1 cop, bit 2 spy).</summary>
	static void Cards(string name, byte cards)
	{
		PhotonView peer = GameObject.FindGameObjectsWithTag("NetworkPlayer").Select(p => p.GetComponent<PhotonView>())
			.First(v => !v.isMine && v.owner.name == name);
		NetworkPlayerAttributes attributes = GameDataKit.GetPlayerAttributes(PunTeams.Team.none);
		attributes.name = name;
		PhotonStandIn.Receive(peer, peer.transform.position, Quaternion.identity, ObveVo.REPlayerState.Idle,
			ProtoSerialize.Serialize<NetworkPlayerAttributes>(attributes), cards, Quaternion.identity);
	}

	/// <summary>Tester enters, Bob (who used a Cop Card) and Carol join, and the master starts the round: Tester
	/// is a robber and Carol the spy, or, with a Spy Card used from Tester's bag, Tester the spy and Carol a robber.
	/// Bob's and Carol's clients take the roles the master sends them.</summary>
	static void EnterWithBobAndCarol(bool spyCard = false)
	{
		TestGame.Fresh();
		UserdataController.SetUsername("Tester");
		UserdataController.AddWarehouseItemNum("Spy Card", spyCard ? 1 : 0);
		EnterMatch();
		if (spyCard) Do("click Canvas(Game)/Button(Bag)", "click Toggle(Goods)", "click WarehouseGrid/ItemPrefab(Clone)",
			"click GeneralTip/Button(General)", "click Bag/Button(Close)");
		Do("peer Bob", "peer Carol");
		Cards("Bob", 1);
		if (!spyCard) Cards("Carol", 2);
		Driver.Run(4.1f); // the team lists are rebuilt every 2 s
		Do("click Tip/Button(OK)");
		Assert.Equal(spyCard ? PunTeams.Team.spy : PunTeams.Team.robber, Me.playerAttributes.team);
	}

	/// <summary>Long waits that are not the job itself pass in coarse frames, one master clock tick each.</summary>
	static void Wait(float seconds)
	{
		Driver.Step = 1.02f;
		try { Driver.Run(seconds); }
		finally { Driver.Step = 0.02f; }
	}

	/// <summary>Holds the bag's TAG in the first props bar slot: the slot, the bag's goods, the item's cell, close.</summary>
	static void Hold(string tag)
	{
		if (UIPropsBarDirector.mInstance.curSelectIndex != 0) Do("click PropsBar/PropItem_1");
		Do("click Canvas(Game)/Button(Bag)", "click Toggle(Goods)",
			"pick BagGrid " + (GameDataKit.GetCurBagItemDataList().FindIndex(i => i.tag == tag) + 1), "click Bag/Button(Close)");
		Assert.Equal(tag, Me.playerAttributes.weapon);
	}

	/// <summary>Walks up to PATH and strikes it once.</summary>
	static void Hit(string path)
	{
		Do("goto " + path, "press Button(Acttact)", "release Button(Acttact)");
	}

	static string LastRpc(string method) { return (string)PhotonStandIn.Rpcs.Last(r => r.method == method).args[0]; }

	[Fact]
	public void TheSpyFinishesThePublishedTaskByGoingThereAndANewTaskComes()
	{
		EnterWithBobAndCarol(spyCard: true);
		Wait(310f);
		Assert.True(Shown("Task")); // the master's clock published a task, and holds the next one back
		JBRPC.mInstance.BroadcastTask((int)TaskIndex.LibraryVisite); // its same call, with the draw fixed to the library
		Driver.Frame();
		Assert.Equal("Spy Task: Go to the library.", TextOf("Task/Text(Task)"));
		Assert.Equal("01:30", TextOf("Task/Text(TaskTime)"));

		Do("goto task_library");
		Driver.Frame();
		Assert.False(Shown("Task"));
		Assert.Equal("The spy finished his task! Find him out with a vote.", TextOf("Text(SystemMsg)"));
		Assert.True(Info.canVote && Shown("Button(SeekVote)"));
		Do("goto task_playground");
		Assert.False(Me.playerLogic.isInLibrary);

		Wait(310f);
		Assert.True(Shown("Task"));
		Assert.False(Info.spyHasExposed);
		Assert.Empty(Driver.Errors);
	}

	[Fact]
	public void ATaskLeftUndoneExposesTheSpyAndEndsTheVotes()
	{
		EnterWithBobAndCarol();
		Info.canVote = true;
		Wait(310f);
		string[] left = TextOf("Task/Text(TaskTime)").Split(':'); // the task's clock, mm:ss
		Wait(int.Parse(left[0]) * 60 + int.Parse(left[1]) - 4f);
		Assert.True(Shown("Task"));
		Driver.Run(6f);

		Assert.False(Shown("Task"));
		Assert.Equal("00:00", TextOf("Task/Text(TaskTime)"));
		Assert.Contains("The spy failed his task and is exposed: Carol!", TextOf("Text(SystemMsg)"));
		Assert.True(Info.spyHasExposed);
		Assert.False(Info.canVote || Shown("Button(SeekVote)"));
		Driver.Run(2.1f); // the team lists are rebuilt every 2 s: the exposed spy is no suspect
		Assert.Equal(new[] { "Tester" }, JBLocalGlobalInfo.mInstance.robberNamelist);
		Assert.Empty(Driver.Errors);
	}

	[Fact]
	public void AVoteAsksTheMasterEveryoneVotesAndTheMostVotedIsAnnouncedAfter30Seconds()
	{
		EnterWithBobAndCarol();
		Info.canVote = true; // what the spy's finished task tells the master
		Driver.Frame();
		Do("click Button(SeekVote)");
		Assert.Equal("Tester asks to seek the spy. Who is the spy?", TextOf("Vote/Text(Title)"));
		Assert.Equal("Tester,Carol", string.Join(",", Commands.Find("VoteGrid").GetComponentsInChildren<UnityEngine.UI.Text>().Select(t => t.text)));
		Do("pick VoteGrid 2");
		Assert.False(Shown("Vote"));
		Do("vote Bob Carol");
		Driver.Run(29f);
		Assert.False(Shown("Tip"));
		Driver.Run(1.1f);
		Assert.Equal("Carol^0", LastRpc("OnNotificationVoteResultToAll"));
		Assert.Equal("Carol was voted out, and Carol is the spy!", TextOf("Tip/Text(Tip)"));

		Do("click Tip/Button(OK)");
		Info.canVote = true;
		JBRPC.mInstance.OnRequestSeekVote("Bob"); // Bob asks, and his request reaches the master
		Assert.Equal("Bob asks to seek the spy. Who is the spy?", TextOf("Vote/Text(Title)"));
		Assert.False(Info.canVote);
		Do("pick VoteGrid 1"); // the first vote's tallies are gone: this one vote decides
		Driver.Run(30.1f);
		Assert.Equal("Tester^1", LastRpc("OnNotificationVoteResultToAll"));
		Assert.Equal("Tester was voted out, but Tester is not the spy.", TextOf("Tip/Text(Tip)"));

		// With Dave in, three suspects: one vote is too few for a result.
		Do("click Tip/Button(OK)", "peer Dave", "wait 4");
		Info.canVote = true;
		JBRPC.mInstance.OnRequestSeekVote("Bob");
		Do("vote Bob Dave");
		Driver.Run(30.1f);
		Assert.Equal("Nobody was voted out.", TextOf("Tip/Text(Tip)"));
		Assert.Empty(Driver.Errors);
	}

	[Fact]
	public void AFittedHandleOpensAndClosesTheDoorAndALateJoinerGetsEveryDoor()
	{
		EnterWithBobAndCarol();
		UserdataController.AddBagItemNum("Handle", 1); // found in a chest
		Hold("Handle");
		HandleItemManager inside = Commands.Find("HandleIn_1").GetComponent<HandleItemManager>();
		HandleItemManager outside = Commands.Find("HandleOut_1").GetComponent<HandleItemManager>();
		Hit("HandleIn_1");
		Assert.True(inside.handleActive && Shown("HandleIn_1/Handle"));
		Assert.False(inside.doorOpen);
		Assert.Equal("", Me.playerAttributes.weapon);
		Assert.Equal(0, UIPropsBarDirector.mInstance.propBarDataArray[0].num);
		Assert.StartsWith("0000", Info.handleStausStr);
		Assert.Contains("^1000", Info.handleStausStr);

		Hit("HandleIn_1");
		Assert.True(inside.doorOpen && outside.doorOpen);
		Assert.Equal(90f, Commands.Find("Door_1").transform.localEulerAngles.y, 3);
		Assert.StartsWith("1000", Info.handleStausStr);
		Hit("HandleOut_1");
		Assert.False(inside.doorOpen || outside.doorOpen);
		Assert.StartsWith("0000", Info.handleStausStr);
		Hit("HandleIn_1");

		Do("peer Dave");
		Assert.Contains(PhotonStandIn.Rpcs, r => r.method == "OnSyncHandleStatus" && r.target == "Dave" && (string)r.args[0] == Info.handleStausStr);
		// A late joiner's client given every door: all handles fitted, the odd doors open.
		string open = string.Concat(Enumerable.Range(1, 29).Select(i => i % 2 == 1 ? '1' : '0'));
		JBRPC.mInstance.OnSyncHandleStatus(open + "^" + new string('1', 29));
		for (int i = 1; i <= 29; i++)
		{
			HandleItemManager handle = Commands.Find("HandleIn_" + i).GetComponent<HandleItemManager>();
			Assert.True(handle.handleActive);
			Assert.Equal(i % 2 == 1, handle.doorOpen);
			Assert.Equal(i % 2 == 1, Commands.Find("HandleOut_" + i).GetComponent<HandleItemManager>().doorOpen);
		}
		Assert.Empty(Driver.Errors);
	}

	[Fact]
	public void TheSecretPassageOpensWithItsToolsAndTheBoatCarriesTheRobbersAway()
	{
		EnterWithBobAndCarol();
		foreach (string tag in new[] { "Spade", "Pliers", "Insulating Gloves", "Helicopter Key", "Office Key", "Sails", "Rudder" })
			UserdataController.AddBagItemNum(tag, 1); // found in the chests or made in the bag
		UserdataController.AddBagItemNum("Ladder", 2);

		Hold("Spade");
		Info.isNight = false;
		Hit("SewerEntry");
		Assert.False(Info.sewerOpen);
		Info.isNight = true;
		Hit("SewerEntry");
		Assert.True(Info.sewerOpen);
		Driver.Frame();
		Assert.False(Shown("SewerEntry"));

		Hold("Pliers");
		Hit("WireMess");
		Assert.False(Info.wireBroken);
		Assert.Equal(30, Me.playerAttributes.hp);
		Assert.Equal("You need some insulator to avoid electrical shock!", TextOf("Tip/Text(Tip)"));
		Do("click Tip/Button(OK)", "click Canvas(Game)/Button(Bag)",
			"pick BagGrid " + (GameDataKit.GetCurBagItemDataList().FindIndex(i => i.tag == "Insulating Gloves") + 1),
			"click GeneralTip/Button(General)", "click Bag/Button(Close)");
		Hit("WireMess");
		Assert.True(Info.wireBroken);

		Hit("PlaneDoor");
		Assert.Equal("You need find the helicopter key first!", TextOf("Tip/Text(Tip)"));
		Hold("Helicopter Key");
		Hit("PlaneDoor");
		Assert.True(Info.planeDoorOpen);
		Assert.Equal(0, UIPropsBarDirector.mInstance.propBarDataArray[0].num);
		Hold("Office Key");
		Hit("CopOfficeDoor");
		Assert.True(Info.copOfficeDoorOpen);
		Driver.Frame();
		Assert.False(Shown("WireMess") || Shown("PlaneDoor") || Shown("CopOfficeDoor"));

		Hold("Ladder");
		Hit("LadderSpot");
		Hit("LadderSpot");
		Assert.True(Info.ladderisSetup && !Info.ladderisSetup2);
		Assert.Equal(1, UIPropsBarDirector.mInstance.propBarDataArray[0].num);
		Hit("LadderSpot2");
		Assert.True(Info.ladderisSetup2);
		Hold("Sails");
		Hit("SailsSpot");
		Hold("Rudder");
		Hit("RudderSpot");
		Driver.Frame();
		Assert.True(Shown("Ladder") && Shown("Ladder2") && Shown("Boat/Sails") && Shown("Boat/Rudder"));
		Assert.False(Shown("GameOver"));

		Do("goto Boat/BoardPoint");
		Assert.Equal("Someone Escape Success By Boat! Robbers win.", TextOf("GameOver/Text(Reason)"));
		Assert.True(Shown("GameOver/Win"));
		Assert.False(Info.isPlaying);
		Assert.Empty(Driver.Errors);
	}
}
