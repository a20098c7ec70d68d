// The lobby scene "UINewLobby" as its scene file holds it: the kept helpers, the lobby director with its
// canvases (room list, create room, dialog, loading), the room row prefab, and the lobby's audio objects.
using StandIn;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

public static partial class Scenes
{
	static void RegisterLobby()
	{
		Driver.RegisterScene("UINewLobby", BuildLobby);
	}

	static void BuildLobby()
	{
		XmlReader();
		new GameObject("JBNetworkKit").AddComponent<JBNetworkKit>();
		new GameObject("HeyzapManager").AddComponent<HeyzapManager>();

		GameObject audio = new GameObject("UIAudioManager");
		UIAudioManager audioManager = audio.AddComponent<UIAudioManager>();
		audioManager.audioSource = audio.AddComponent<AudioSource>();
		audioManager.baseBtn = Resources.Load<AudioClip>("Audio/baseBtn");
		GameObject sound = new GameObject("LobbySoundDirector");
		sound.AddComponent<UILobbyMusicManager>();
		// The lobby's music plays on awake, looping; UILobbyMusicManager sets its volume.
		AudioSource music = Add<AudioSource>("lobbySound", sound.transform);
		music.clip = Resources.Load<AudioClip>("Audio/lobbySound");
		music.loop = true;
		music.Play();

		UINewLobbyDirector lobby = new GameObject("UINewLobbyDirector").AddComponent<UINewLobbyDirector>();

		// The top bar: back, region, signal and the waiting text.
		Transform top = new GameObject("Canvas(Lobby)").transform;
		Button("Button(Back)", top, lobby.LobbyToHome);
		Button("Button(LastRegion)", top, lobby.LastRegion);
		lobby.mGoServerRegion = Text("Text(Region)", top);
		Button("Button(NextRegion)", top, lobby.NextRegion);
		lobby.mGoSinalImg = Add<Image>("Image(Signal)", top);
		lobby.mGoUnSinalImg = Add<Image>("Image(NoSignal)", top);
		lobby.mGoWaiting = Text("Text(Waiting)", top, "please waiting").gameObject;

		// The room list: filter, the grid with its rows, pages and the create/join buttons.
		Transform list = new GameObject("Canvas(RoomList)").transform;
		lobby.mGoRoomListCanvas = list.gameObject;
		InputField filter = Input("InputField(Filter)", list);
		UnityEventTools.AddVoidPersistentListener(filter.onEndEdit, lobby.SeachRoomSubmit);
		lobby.mGoFilterRoomName = filter.textComponent;
		lobby.mGoRoomGrid = Node("RoomGrid", list);
		lobby.mRoomScrollview = Add<ToggleGroup>("RoomScrollview", lobby.mGoRoomGrid.transform).gameObject;
		lobby.mGoRoomWidget = Driver.Prefab(null, RoomWidget);
		Button("Button(LastPage)", list, lobby.LastRoomListPage);
		lobby.mGoRoomPageInfo = Text("Text(Page)", list, "1/1");
		Button("Button(NextPage)", list, lobby.NextRoomListPage);
		lobby.mGoButtonSet = Node("ButtonSet", list);
		Button("Button(CreateRoom)", lobby.mGoButtonSet.transform, lobby.RoomListCreateRoom);
		Button("Button(JoinRoom)", lobby.mGoButtonSet.transform, lobby.JoinRoom);
		Button("Button(JoinRandom)", lobby.mGoButtonSet.transform, lobby.JoinRandomRoom);

		// Create room: name, players, minutes.
		Transform create = Node("Canvas(CreateRoom)", null, false).transform;
		lobby.mGoCreateRoomCanvas = create.gameObject;
		InputField roomName = Input("InputField(RoomName)", create, lobby.RoomNameChanged);
		UnityEventTools.AddVoidPersistentListener(roomName.onEndEdit, lobby.RoomNameChanged);
		lobby.mRoomNameToCreate = roomName.gameObject;
		Button("Button(SubPlayers)", create, lobby.SubRoomPlayerNum);
		lobby.mMaxPlayersToCreate = Text("Text(MaxPlayers)", create);
		Button("Button(AddPlayers)", create, lobby.AddRoomPlayerNum);
		Button("Button(SubTime)", create, lobby.SubPlayTime);
		lobby.mGoPlayTime = Text("Text(PlayTime)", create);
		Button("Button(AddTime)", create, lobby.AddPlayTime);
		Button("Button(Create)", create, lobby.CreateRoom);
		Button("Button(Back)", create, lobby.CreateRoomCanvasToRoomListCanvas);

		GameObject dialog = Node("Canvas(Dialog)", null, false);
		lobby.mGoDialogCanvas = dialog;
		Transform tip = Node("GeneralTipNode", dialog.transform).transform;
		Text("Text(tips-general)", tip);
		Button("Button(OK)", tip, lobby.HideDialogOneButton);

		GameObject loading = Node("Canvas(Loading)", null, false);
		lobby.mGoLoadingCanvas = loading;
		UINewLobbyLoadingDirector loadingDirector = loading.AddComponent<UINewLobbyLoadingDirector>();
		loadingDirector.bgImage = Add<Image>("Image(Bg)", loading.transform);
		loadingDirector.tipText = Text("Text(Tip)", loading.transform);
	}

	/// <summary>One row of the room list: a toggle in the list's group, with its room's texts.</summary>
	static GameObject RoomWidget()
	{
		Toggle row = Add<Toggle>("RoomWidget", null);
		UIRoomInfoPrefab info = row.gameObject.AddComponent<UIRoomInfoPrefab>();
		info.mGoRoomName = Text("Text(RoomName)", row.transform);
		info.mGoCreator = Text("Text(Creator)", row.transform);
		info.mGoPlayerNumInfo = Text("Text(Players)", row.transform);
		info.mGoRoomJoinable = Text("Text(Closed)", row.transform, "Closed");
		return row.gameObject;
	}
}
