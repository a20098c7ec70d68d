/*
 * Drives the lobby scene through text commands and checks what it shows, what it saves and what it
 * does on the network. Each test starts from Lobby(). Lobby() resets the game, registers the
 * scenes, loads UINewLobby and runs 0.1 s. Get and Do wrap Commands.Find and Commands.Execute.
 * Commands such as "room", "wait", "choose" and "ping" add rooms, advance time or set the ping,
 * while "click" and "type" act on UI objects addressed by Canvas paths. Several tests end by
 * asserting that Driver.Errors stayed empty.
 */
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The lobby's jobs through the player's "UINewLobby" builder and typed commands.</summary>
public class LobbyTests
{
	/// <summary>
	/// TestGame.Fresh runs before the scene registry is filled and the lobby loaded. The 0.1 s run
	/// lets the lobby's start-up work happen before any assertion, which is why the region test can
	/// already expect the us cloud region.
	/// </summary>
	static void Lobby()
	{
		TestGame.Fresh();
		Scenes.RegisterAll();
		Driver.LoadScene("UINewLobby");
		Driver.Run(0.1f);
	}

	static T Get<T>(string path) { return Commands.Find(path).GetComponent<T>(); }

	static string Do(string command) { return Commands.Execute(command); }

	[Fact]
	public void RegionStepsWrapOverSixValuesAreSavedAndReconnectWithTheirColour()
	{
		Lobby();
		Text region = Get<Text>("Canvas(Lobby)/Text(Region)");
		// A fresh lobby shows US in red and is connected to the us cloud region.
		Assert.Equal("US", region.text);
		Assert.Equal(ToolClass.ColorWithRgb(255, 0, 0), region.color);
		Assert.Equal(CloudRegionCode.us, PhotonNetwork.CloudRegion);

		// Next and Last step through six region values with wrap-around. Each step changes the
		// region text and colour, and the step that lands on AU also saves AU as the default
		// server.
		Do("click Canvas(Lobby)/Button(NextRegion)");
		Assert.Equal("ASIA", region.text);
		Assert.Equal(ToolClass.ColorWithRgb(238, 173, 14), region.color);
		Do("click Canvas(Lobby)/Button(LastRegion)");
		Assert.Equal("DEFAULT", region.text);
		Do("click Canvas(Lobby)/Button(NextRegion)");
		Do("click Canvas(Lobby)/Button(NextRegion)");
		Assert.Equal("AU", region.text);
		Assert.Equal(JBServerRegion.AU, UserdataController.GetDefaultServer());
		// Switching region reconnects, which takes frames, so insideLobby and the au cloud region
		// are only checked after this run.
		Driver.Run(0.1f);
		Assert.True(PhotonNetwork.insideLobby);
		Assert.Equal(CloudRegionCode.au, PhotonNetwork.CloudRegion);

		// Back in the lobby later: the saved region is shown and connected again.
		Driver.LoadScene("UINewLobby");
		Driver.Run(0.1f);
		Assert.Equal("AU", Get<Text>("Canvas(Lobby)/Text(Region)").text);
		Assert.True(PhotonNetwork.insideLobby);
		Assert.Empty(Driver.Errors);
	}

	[Fact]
	public void RoomsListedEachSecondFilteredByUpperCasedNameHundredAPage()
	{
		Lobby();
		// This adds 250 rooms, ROOM0 to ROOM249, each with 1 of 10 players. The list is rebuilt on
		// its once-a-second refresh, so the wait comes before any rows are counted.
		for (int i = 0; i < 250; i++) Do("room ROOM" + i + " 1 10");
		Transform rows = Commands.Find("Canvas(RoomList)/RoomGrid/RoomScrollview").transform;
		Text page = Get<Text>("Canvas(RoomList)/Text(Page)");
		Do("wait 1");
		// At 100 rows a page, 250 rooms make three pages of 100, 100 and 50.
		Assert.Equal(100, rows.childCount);
		Assert.Equal("1/3", page.text);
		Do("click Canvas(RoomList)/Button(NextPage)");
		Do("click Canvas(RoomList)/Button(NextPage)");
		Assert.Equal("3/3", page.text);
		Assert.Equal(50, rows.childCount);

		// The filter is typed in lower case but matches the upper-cased names. ROOM24 and ROOM240
		// to ROOM249 give 11 rows on a single page, and this applies at once, without waiting for
		// a refresh.
		Do("type Canvas(RoomList)/InputField(Filter) room24");
		Assert.Equal("1/1", page.text);
		Assert.Equal(11, rows.childCount);
		// A closed room with 2 of 6 players created by Ann also matches and appears after the next
		// refresh. The rooms command lists it with its creator, player count and Closed.
		Do("room ROOM24X 2 6 closed Ann");
		Do("wait 1");
		Assert.Equal(12, rows.childCount);
		Assert.Contains("ROOM24X  by Ann  2/6  Closed", Do("rooms"));
	}

	[Fact]
	public void CreateRoomFiltersAndUpperCasesItsNameKeepsPlayersAndMinutesInRange()
	{
		Lobby();
		// The username set here becomes the room's creator custom property.
		UserdataController.SetUsername("Bob");
		Do("click Canvas(RoomList)/ButtonSet/Button(CreateRoom)");
		Do("type Canvas(CreateRoom)/InputField(RoomName) big fuck room");
		// Seven AddTime clicks end at 60 minutes, which is saved as 3600 seconds. Six SubPlayers
		// clicks end at 5 players.
		for (int i = 0; i < 7; i++) Do("click Canvas(CreateRoom)/Button(AddTime)");
		Assert.Equal("60", Get<Text>("Canvas(CreateRoom)/Text(PlayTime)").text);
		for (int i = 0; i < 6; i++) Do("click Canvas(CreateRoom)/Button(SubPlayers)");
		Assert.Equal("5", Get<Text>("Canvas(CreateRoom)/Text(MaxPlayers)").text);
		Do("click Canvas(CreateRoom)/Button(Create)");
		// Create shows the loading canvas at once, but the network room only exists after the next
		// frame.
		Assert.True(Commands.Find("Canvas(Loading)").activeSelf);
		Driver.Frame();

		// The network room name has the swear word masked and is upper-cased, while the saved
		// default room name keeps the upper-cased text unmasked.
		Assert.Equal("BIG *** ROOM", PhotonNetwork.room.name);
		Assert.Equal(5, PhotonNetwork.room.maxPlayers);
		Assert.Equal("Bob", PhotonNetwork.room.customProperties["creator"]);
		Assert.Equal(3600, UserdataController.GetDefaultRoomTime());
		Assert.Equal(5, UserdataController.GetRoomPlayerNum());
		Assert.Equal("BIG FUCK ROOM", UserdataController.GetDefaultRoomName());
		Assert.Equal("JBGame", UserdataController.GetSceneNameToGo());
		Assert.NotEqual("", Get<Text>("Canvas(Loading)/Text(Tip)").text);
		Assert.Empty(Driver.Errors);
	}

	[Fact]
	public void JoinTheChosenRoomClosedAndFullRefused()
	{
		Lobby();
		// This sets up three rooms: one open, one closed, and one full at 10 of 10.
		Do("room OPEN 1 10");
		Do("room SHUT 1 10 closed");
		Do("room FULL 10 10");
		Do("wait 1");
		// Choosing the closed room and joining shows the not-joinable dialog, and OK hides the
		// whole dialog canvas.
		Do("choose SHUT");
		Do("click Canvas(RoomList)/ButtonSet/Button(JoinRoom)");
		Assert.Equal("Room is not joinable!", Get<Text>("Canvas(Dialog)/GeneralTipNode/Text(tips-general)").text);
		Do("click Canvas(Dialog)/GeneralTipNode/Button(OK)");
		Assert.False(Commands.Find("Canvas(Dialog)").activeSelf);
		Do("choose FULL");
		Do("click Canvas(RoomList)/ButtonSet/Button(JoinRoom)");
		Assert.Equal("Room is full!", Get<Text>("Canvas(Dialog)/GeneralTipNode/Text(tips-general)").text);
		Do("click Canvas(Dialog)/GeneralTipNode/Button(OK)");

		Do("choose OPEN");
		Do("click Canvas(RoomList)/ButtonSet/Button(JoinRoom)");
		// After one frame the player is inside OPEN, whose player count goes from 1 to 2, and the
		// game scene is requested.
		Driver.Frame();
		Assert.Equal("OPEN", PhotonNetwork.room.name);
		Assert.Equal(2, PhotonNetwork.room.playerCount);
		Assert.Equal("JBGame", UserdataController.GetSceneNameToGo());
	}

	[Fact]
	public void JoinRandomJoinsAnOpenRoom()
	{
		Lobby();
		// The random join skips the closed room even though it was added first.
		Do("room SHUT 1 10 closed");
		Do("room OPEN 3 10");
		Do("click Canvas(RoomList)/ButtonSet/Button(JoinRandom)");
		Driver.Frame();
		Assert.Equal("OPEN", PhotonNetwork.room.name);
		Assert.Equal("JBGame", UserdataController.GetSceneNameToGo());
	}

	[Fact]
	public void NoAnswerIn20SecondsDisconnectsAndHidesTheLoading()
	{
		Lobby();
		Do("room SHUT 1 10 closed");
		Do("click Canvas(RoomList)/ButtonSet/Button(JoinRandom)");
		UINewLobbyDirector.mInstance.StopRoomExcuteTimeOut(); // what a room result does
		// With the timeout stopped by hand, 20.1 s pass and the client stays connected.
		Do("wait 20.1");
		Assert.True(PhotonNetwork.connected);

		// On a second attempt nothing stops the timer. The loading canvas is still up at 19.9 s;
		// by 20.1 s it is hidden and the client has disconnected, while the lobby scene stays
		// loaded.
		Do("click Canvas(RoomList)/ButtonSet/Button(JoinRandom)");
		Do("wait 19.9");
		Assert.True(Commands.Find("Canvas(Loading)").activeSelf);
		Do("wait 0.2");
		Assert.False(Commands.Find("Canvas(Loading)").activeSelf);
		Assert.False(PhotonNetwork.connected);
		Assert.Equal("UINewLobby", Driver.CurrentScene);
	}

	[Fact]
	public void SignalFromPingWaitingDotsWhileDisconnectedMusicFromSettings()
	{
		TestGame.Fresh();
		// Music is switched off before the lobby starts. The looping lobby music still plays, at
		// volume 0, while the UI audio source stays at full volume.
		UserdataController.SetMusic(false);
		Scenes.RegisterAll();
		Driver.LoadScene("UINewLobby");
		Driver.Run(0.1f);
		AudioSource music = GameObject.Find("LobbySoundDirector/lobbySound").GetComponent<AudioSource>();
		Assert.True(music.isPlaying && music.loop);
		Assert.Equal(0f, music.volume);
		Assert.Equal(1f, GameObject.Find("UIAudioManager").GetComponent<AudioSource>().volume);

		// A 250 ms ping leaves the signal bar half filled after 3 s, with no waiting text.
		Do("ping 250");
		Do("wait 3");
		Assert.Equal(0.5f, Get<Image>("Canvas(Lobby)/Image(Signal)").fillAmount);
		Assert.False(Commands.Find("Canvas(Lobby)/Text(Waiting)").activeSelf);

		// After a disconnect, the waiting text appears within about a second and the room buttons
		// hide. Two seconds later the no-signal image replaces the signal bar.
		JBNetworkKit.mInstance.DisconnectPhotonNetwork();
		Do("wait 1.1");
		Assert.Equal("please waiting.", Get<Text>("Canvas(Lobby)/Text(Waiting)").text);
		Assert.False(Commands.Find("Canvas(RoomList)/ButtonSet").activeSelf);
		Do("wait 2");
		Assert.True(Commands.Find("Canvas(Lobby)/Image(NoSignal)").activeSelf);
		Assert.False(Commands.Find("Canvas(Lobby)/Image(Signal)").activeSelf);
	}

	[Fact]
	public void BackHomeRequestsTheHome()
	{
		Lobby();
		Do("click Canvas(Lobby)/Button(Back)");
		Assert.Equal("UIHome", UserdataController.GetSceneNameToGo());
		Assert.Empty(Driver.Errors);
	}

	[Fact]
	public void MultiplayerAtHomeLeadsThroughTheLoadingScreenToTheLobby()
	{
		TestGame.Fresh();
		UserdataController.SetFirstPlay(false);
		Scenes.RegisterAll();
		Driver.LoadScene(Scenes.First);
		Scenes.WaitForHomeStart();
		// Multiplayer on the main menu goes through UILoadingScene, where no SkinManager object
		// exists, and reaches the lobby after about 2 s.
		Do("click Canvas(MainMenu)/Button(Multiplayer)");
		Assert.Equal("UILoadingScene", Driver.CurrentScene);
		Assert.Null(GameObject.Find("SkinManager"));
		Driver.Run(2.1f);
		Assert.Equal("UINewLobby", Driver.CurrentScene);
		Assert.Empty(Driver.Errors);
	}

	[Fact]
	public void ConnectionJoinsOrCreatesRoomTest()
	{
		TestGame.Fresh();
		Scenes.RegisterAll();
		// The Connection scene joins or creates a room named test and spawns a NetworkPlayer
		// clone.
		Driver.LoadScene("Connection");
		Driver.Run(0.1f);
		Assert.Equal("test", PhotonNetwork.room.name);
		Assert.NotNull(GameObject.Find("NetworkPlayer(Clone)"));
	}
}
