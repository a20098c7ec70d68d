/*
 * Plays the match scene after creating or joining a room, checking spawning, chests, roles, the
 * clock, messages, the pause panel, ads and lighting. EnterMatch creates ROOM1 from the lobby and
 * runs until the game scene has started. EnterAsCopWithBob builds on it: it uses a Cop Card from
 * the bag, brings in peers Bob and Carol, and lets the master start the match. Info and Me reach
 * the shared match info and the local character. Several tests write Info fields directly to jump
 * the clock forward.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>The match, entered the way creating a room enters it.</summary>
public class MatchTests
{
	/// <summary>Creates room ROOM1 in the lobby; joining it loads the match through the loading scene.</summary>
	internal static void EnterMatch()
	{
		// Scenes are registered here, but the caller must call TestGame.Fresh first, as every
		// caller in this class does.
		Scenes.RegisterAll();
		Driver.LoadScene("UINewLobby");
		Driver.Run(0.1f);
		Do("click Canvas(RoomList)/ButtonSet/Button(CreateRoom)", "type Canvas(CreateRoom)/InputField(RoomName) room1",
			"click Canvas(CreateRoom)/Button(Create)");
		// The 2.5 s covers the loading screen, and the further 0.5 s lets the match scene start.
		Driver.Run(2.5f);
		Assert.Equal(JBNetworkKit.gameSceneName, Driver.CurrentScene);
		Driver.Run(0.5f);
	}

	/// <summary>Tester uses a Cop Card from the bag's warehouse, then Bob and Carol join and the master starts the match.</summary>
	internal static void EnterAsCopWithBob()
	{
		TestGame.Fresh();
		UserdataController.SetUsername("Tester");
		UserdataController.AddWarehouseItemNum("Cop Card", 1);
		EnterMatch();
		Do("click Canvas(Game)/Button(Bag)", "click Toggle(Goods)", "click WarehouseGrid/ItemPrefab(Clone)",
			"click GeneralTip/Button(General)", "click Bag/Button(Close)", "peer Bob", "peer Carol");
		// The card is used while the tester is alone, Bob and Carol join afterwards, and these 2 s
		// let the master start the match.
		Driver.Run(2f);
	}

	internal static void Do(params string[] commands)
	{
		// Any reply beginning with "no ", "not ", "disabled" or "unknown" fails the assertion, so
		// a bad path stops the test at the failing command.
		foreach (string c in commands) Assert.DoesNotMatch("^(no |not |disabled|unknown)", Commands.Execute(c));
	}

	internal static string TextOf(string path) { return Commands.Find(path).GetComponent<UnityEngine.UI.Text>().text; }
	/// <summary>
	/// Uses activeInHierarchy, so an object under a hidden parent also counts as not shown.
	/// </summary>
	internal static bool Shown(string path) { return Commands.Find(path).activeInHierarchy; }
	internal static JBNetworkGlobalInfo Info { get { return JBNetworkGlobalInfo.mInstance; } }
	internal static RENetworkCharacter Me { get { return JBRoomLogic.mInstance.localCharacter; } }

	[Fact]
	public void CreatingARoomSpawnsThePlayerFillsTwentyChestsAndSetsThePause()
	{
		TestGame.Fresh();
		UserdataController.SetMusic(false);
		EnterMatch();

		Assert.Equal("JBGame", Driver.CurrentScene);
		Vector3 at = Me.transform.position;
		// The spawn point is matched on x and z only, because the height is checked separately at
		// -8.2.
		Assert.Contains(GameDataKit.bornPosStartRoom, p => p.x == at.x && p.z == at.z);
		Assert.Equal(-8.2f, at.y, 3);
		// Before the master starts the match, the player has no team, the match is not playing and
		// 1800 s remain.
		Assert.Equal(PunTeams.Team.none, Me.playerAttributes.team);
		Assert.False(Info.isPlaying);
		Assert.Equal(1800, Info.remainTime);

		// There are twenty chest objects with twenty distinct view IDs.
		Assert.Equal(20, GameObject.FindGameObjectsWithTag("Chest").Length);
		Assert.Equal(20, Info.chestData.chestViewIdList.Distinct().Count());
		var chests = Enumerable.Range(0, 20).Select(i => GameDataKit.GetChestItemInfoListByIndex(Info.chestData, i)).ToList();
		foreach (ChestItemData item in GameDataKit.GetAllChestItemList())
		{
			// For each chest item type, the amount in every chest stays within perMin to perMax,
			// and the total over all 20 chests stays within min to max.
			int[] counts = chests.Select(l => l.Where(c => c.tag == item.tag).Sum(c => c.num)).ToArray();
			Assert.All(counts, n => Assert.InRange(n, item.perMin, item.perMax));
			Assert.InRange(counts.Sum(), item.min, item.max);
		}
		Assert.Contains(chests[18], c => c.tag == "Insulating Gloves" && c.num == 1);
		Assert.Contains(chests[19], c => c.tag == "Helicopter Key" && c.num == 1);

		// The pause toggles follow the saved settings: music off and sound on. The local
		// character's audio source is at volume 0.
		Assert.False(UIPauseDirector.mInstance.settingMusicToggle.isOn);
		Assert.True(UIPauseDirector.mInstance.settingSoundToggle.isOn);
		Assert.Equal(0f, Me.audioManager.audioSource.volume);
		Assert.False(Commands.Find("Toggle(FaceCam)").activeSelf);
		Assert.Empty(Driver.Errors);
	}

	[Fact]
	public void TheMastersStartMakesTheCardUserCopAndAPeerSpy()
	{
		EnterAsCopWithBob();

		Assert.True(Info.isPlaying);
		Assert.Equal(PunTeams.Team.cop, Me.playerAttributes.team);
		Assert.Equal("Cop Card activate successfully!\nYou are the cop this round. And Carol is the spy. He will help you to guard the robbers. Please protect him from attack!", TextOf("Tip/Text(Tip)"));
		Assert.Equal(ToolClass.ColorString("Cop", GameDataKit.copColor), TextOf("Text(Role)"));
		Assert.False(Shown("Button(CopSpyCard)"));
		// The cop spawn is compared on x only.
		Assert.Equal(GameDataKit.copBornPos.x, Me.transform.position.x);
		// Using the card consumes it, fills the bag with 50 bread and 30 meat, enables the bow and
		// sword handbook entries, and equips Sword_3.
		Assert.Equal(0, UserdataController.GetWarehouseItemNum("Cop Card"));
		Assert.Equal(50, UserdataController.GetBagItemNum("Bread"));
		Assert.Equal(30, UserdataController.GetBagItemNum("Meat"));
		Assert.True(UserdataController.GetHandbookEnabled("Bow") && UserdataController.GetHandbookEnabled("Sword"));
		Assert.Equal(GameDataKit.GetAllWeaponDataDictionary()["Sword_3"].name, Me.playerAttributes.weapon);
		Assert.Empty(Driver.Errors);
	}

	[Fact]
	public void APlayerJoiningAMatchInPlayIsARobberWithKnifeAndArmor()
	{
		TestGame.Fresh();
		Scenes.RegisterAll();
		Driver.LoadScene("UINewLobby");
		// The first wait lets the lobby connect, and the second lets the listing refresh before
		// the playing room yard is chosen. The last 3 s cover the loading screen.
		Do("wait 1.1", "room yard 2 10 playing", "wait 1.1", "choose yard", "click Canvas(RoomList)/ButtonSet/Button(JoinRoom)", "wait 3");
		Assert.Equal(JBNetworkKit.gameSceneName, Driver.CurrentScene);
		Assert.True(Info.isPlaying && !PhotonNetwork.isMasterClient); // the master's global info has arrived
		// A player who joins while the match is playing becomes a robber. They spawn at an
		// ordinary spawn point and get knife and armor.
		Assert.Equal(PunTeams.Team.robber, Me.playerAttributes.team);
		Assert.Contains(GameDataKit.bornPos, p => p.x == Me.transform.position.x && p.z == Me.transform.position.z);
		Assert.True(UserdataController.GetHandbookEnabled("Knife") && UserdataController.GetHandbookEnabled("Armor1"));
		Assert.False(Shown("Button(CopSpyCard)"));
		Assert.Empty(Driver.Errors);
	}

	[Fact]
	public void TheClockRunsNightFollowsDayATaskIsPublishedAndTimeOutEndsTheMatch()
	{
		EnterAsCopWithBob();
		int remain = Info.remainTime;
		Driver.Run(10f);
		Assert.InRange(remain - Info.remainTime, 9, 10); // a tick each 51 frames of 0.02 s

		Info.isNight = false;
		Info.dayOrNightPastTime = 840; // the last second of the day
		Driver.Run(1.1f);
		// One second past the day's end, isNight flips.
		Assert.True(Info.isNight);

		Assert.False(Shown("Task"));
		// Within 300 s of play the task panel appears, carrying a spy task.
		Driver.Run(300f);
		Assert.True(Shown("Task"));
		Assert.StartsWith("Spy Task: ", TextOf("Task/Text(Task)"));

		// With 1 s left, the next tick ends the match. The time-out reason and the win panel show,
		// the room closes to new players, and the bread and the sword handbook entry are taken
		// away.
		Info.remainTime = 1;
		Driver.Run(1.1f);
		Assert.True(Shown("GameOver"));
		Assert.Equal("Time out, and Game over!", TextOf("GameOver/Text(Reason)"));
		Assert.True(Shown("GameOver/Win"));
		Assert.False(Info.isPlaying);
		Assert.False(PhotonNetwork.room.open);
		Assert.Equal(0, UserdataController.GetBagItemNum("Bread"));
		Assert.False(UserdataController.GetHandbookEnabled("Sword"));
		Assert.Empty(Driver.Errors);
	}

	[Fact]
	public void TheLastPlayerLeftInTheRoomEndsTheMatch()
	{
		EnterAsCopWithBob();
		Do("leave Carol");
		// The leave command's reply names the player who left. Once both peers are gone the match
		// ends within 4 s and the match items are taken away.
		Assert.Equal("Bob left the room", Commands.Execute("leave Bob"));
		Driver.Run(4f);

		Assert.True(Shown("GameOver"));
		Assert.Equal("All the other players left the room. Game over!", TextOf("GameOver/Text(Reason)"));
		Assert.Equal(0, UserdataController.GetBagItemNum("Bread"));
		Assert.Empty(Driver.Errors);
	}

	[Fact]
	public void TheCopAndTheSpyLeavingEndsTheMatchThoughTheTeamsWereCountedBeforeTheRoles()
	{
		TestGame.Fresh();
		UserdataController.SetUsername("Tester");
		EnterMatch();
		Driver.Run(5f); // Tester waits alone in the start room, with no role yet, while the teams are counted
		Do("peer Bob", "peer Carol", "peer Dave");
		foreach (RENetworkCharacter peer in GameObject.FindGameObjectsWithTag("NetworkPlayer").Select(p => p.GetComponent<RENetworkCharacter>()))
		{
			peer.useCopCard = peer.photonView.owner?.name == "Bob"; // what their clients' updates carry once they used their cards
			peer.useSpyCard = peer.photonView.owner?.name == "Carol";
		}
		Do("wait 6");
		// Roles come from the peers' card flags even though the team tally ran while the tester
		// was alone: Bob becomes cop, Carol spy and the tester robber.
		Assert.Equal(("Bob", "Carol", PunTeams.Team.robber), (JBLocalGlobalInfo.mInstance.copName, JBLocalGlobalInfo.mInstance.spyName, Me.playerAttributes.team));
		// With both the cop and the spy gone, the match ends for that reason.
		Do("leave Bob", "leave Carol", "wait 5");
		Assert.True(Shown("GameOver"));
		Assert.Equal("Both the cop and the spy left the room. Game over!", TextOf("GameOver/Text(Reason)"));
		Assert.Empty(Driver.Errors);
	}

	[Fact]
	public void MessagesShowToTheirTeamExpireAndAreCapped()
	{
		EnterAsCopWithBob();
		UIMessageManager messages = UIMessageManager.mInstance;
		messages.AddOneSystemMessage("Bob is dead.");
		// A plain chat shows as "Bob :" and the local player's own as "You :". A message ending in
		// Cop reaches the cop as a coloured "Spy to You" line, while the one ending in Spy does
		// not appear.
		Do("say Bob Hello", "say Tester Hi", "say Bob Watch the gate Cop", "say Bob Psst Spy");
		Driver.Run(1f);
		Assert.Equal("Bob is dead.", TextOf("Text(SystemMsg)"));
		Assert.Equal("Bob :Hello\nYou :Hi\n" + ToolClass.ColorString("Spy to You :Watch the gate", "#EE00EE"), TextOf("Text(ChatMsg)"));

		// At 6 s the chat pane is empty while the system message remains; by 7.5 s that is gone
		// too.
		Driver.Run(5f);
		Assert.Equal("", TextOf("Text(ChatMsg)"));
		Assert.Equal("Bob is dead.", TextOf("Text(SystemMsg)"));
		Driver.Run(1.5f);
		Assert.Equal("", TextOf("Text(SystemMsg)"));

		// After seven of each, the system pane keeps the last four and the chat pane the last six.
		for (int i = 1; i <= 7; i++)
		{
			messages.AddOneSystemMessage("S" + i);
			Do("say Bob C" + i);
		}
		Driver.Run(3f);
		Assert.Equal("S4\nS5\nS6\nS7", TextOf("Text(SystemMsg)"));
		Assert.Equal("Bob :C2\nBob :C3\nBob :C4\nBob :C5\nBob :C6\nBob :C7", TextOf("Text(ChatMsg)"));
		Assert.Empty(Driver.Errors);
	}

	[Fact]
	public void PauseListsThePlayersChangesSettingsAndQuitsToTheLobby()
	{
		EnterAsCopWithBob();
		Do("click Canvas(Game)/Button(Pause)");
		Driver.Run(2.5f);
		Assert.Equal("ROOM1", TextOf("Text(RoomName)"));
		// The player count is shown as "3/ 10", with the space, for the tester, Bob and Carol out
		// of 10.
		Assert.Equal("3/ 10", TextOf("Text(PlayerNum)"));
		Assert.Equal("Tester", TextOf("Text(Cop)"));
		Assert.Equal("Bob\nCarol\n", TextOf("Text(Robbers)")); // the spy hides among the robbers
		Assert.False(Shown("Text(Spy)"));

		// Turning sound and music off mutes both the UI and the character audio and saves both
		// settings as false.
		Do("click Toggle(Setting)", "toggle Toggle(Sound) off", "toggle Toggle(Music) off");
		Assert.Equal(0f, UIAudioManager.mInstance.audioSource.volume);
		Assert.Equal(0f, Me.audioManager.audioSource.volume);
		Assert.False(UserdataController.GetSoundFx() || UserdataController.GetMusic());

		// Quit asks for confirmation, and confirming leaves the room and requests the lobby scene.
		Do("click Pause/Button(Quit)");
		Assert.Equal("Leave the room ?", TextOf("GeneralTip/Text(GeneralTip)"));
		Do("click GeneralTip/Button(General)");
		Assert.False(PhotonNetwork.inRoom);
		Assert.Equal("UINewLobby", UserdataController.GetSceneNameToGo());
		Assert.Empty(Driver.Errors);
	}

	[Fact]
	public void TheRewardedVideoFailsWithoutAnAdAndRewardsWithOne()
	{
		TestGame.Fresh();
		EnterMatch();
		// The ads button starts hidden and appears within 181 s once a video is available.
		Assert.False(Shown("Button(Ads)"));
		AdNetwork.MakeRewardedVideoAvailable();
		Driver.Run(181f);
		Assert.True(Shown("Button(Ads)"));
		AdNetwork.ShowRewardedVideo(done => { }); // the offered video is gone before the user asks for it
		Do("click Button(Ads)");
		Assert.Equal("Watch a video to get some reward!", TextOf("GeneralTip/Text(GeneralTip)"));
		Do("click GeneralTip/Button(General)");
		Assert.Equal("Sorry! It's failed to play a video.", TextOf("Tip/Text(Tip)"));

		// With a video available, the reward is coins, a recovery, sprint or rage boost, or one
		// Handle in the bag, and afterwards no video is available.
		AdNetwork.MakeRewardedVideoAvailable();
		Do("click Button(Ads)", "click GeneralTip/Button(General)");
		Assert.StartsWith("Congratulations on getting ", TextOf("Tip/Text(Tip)"));
		JBPlayerLogic logic = Me.playerLogic;
		Assert.True(UserdataController.GetCoin() > 0 || logic.isRecoveryActive || logic.isSprintActive || logic.isRageActive
			|| UserdataController.GetBagItemNum("Handle") == 1);
		Assert.False(AdNetwork.IsRewardedVideoAvailable());
		Assert.Empty(Driver.Errors);
	}

	[Fact]
	public void TheLightFollowsTheTimeOfDayAndDayAndNightSoundsSwitch()
	{
		EnterAsCopWithBob();
		Light sun = GameObject.Find("zhudengguang").GetComponent<Light>();
		Info.isNight = false;
		Info.dayOrNightPastTime = 80; // morning, between 60 and 120 s of the day
		float before = sun.intensity;
		int time = 0;
		// This runs at most 600 frames until the intensity changes, recording the elapsed time
		// before each frame.
		for (int i = 0; i < 600 && sun.intensity == before; i++)
		{
			time = Info.dayOrNightPastTime; // what the light reads on the frame it changes
			Driver.Frame();
		}
		// Morning intensity goes from 0.8 at 60 s to 1.4 at 120 s. For example, at 80 s it is 0.8
		// + 0.6 × 20/60 = 1.0.
		Assert.Equal(Mathf.Lerp(0.8f, 1.4f, (time - 60) / 60f), sun.intensity, 3);
		Assert.Equal(30f, sun.transform.localEulerAngles.x, 3);
		Assert.True(Shown("SunFlare(Clone)"));
		Assert.True(Shown("DaySound(Birds)") && !Shown("NightSound(Crickets)"));

		Info.isNight = true;
		Info.dayOrNightPastTime = 900; // night
		// At night, after 10.5 s, the intensity sits at 0.2 with the sun flare off and the
		// crickets and star flare on.
		Driver.Run(10.5f);
		Assert.Equal(0.2f, sun.intensity);
		Assert.False(Shown("SunFlare(Clone)"));
		Assert.True(Shown("NightSound(Crickets)") && !Shown("DaySound(Birds)") && Shown("StarFlare(Clone)"));

		Info.dayOrNightPastTime = 1200; // the last second of the night
		Driver.Run(1.1f);
		// Once the night's last second passes, day returns, with the birds on and the owl and star
		// flare off.
		Assert.False(Info.isNight);
		Assert.True(Shown("DaySound(Birds)") && !Shown("NightSound(Owl)") && !Shown("StarFlare(Clone)"));
		Assert.Empty(Driver.Errors);
	}
}
