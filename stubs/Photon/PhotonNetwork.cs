// Stand-in for Photon PUN's PhotonNetwork (the game's Photon server is not rebuilt here): one client in
// one process. Connecting, room operations and leaving answer on a later frame (the driver's end of
// frame), rooms live in memory, the local client is the master of the room it is in (unless the room was
// listed with its first player as master, while he stays), and the callbacks
// (OnJoinedLobby, OnJoinedRoom, …) go to every MonoBehaviour of the active scene objects. Other players
// are passive peers that PhotonStandIn's own calls add.
using System;
using System.Collections.Generic;
using StandIn;
using UnityEngine;
using Object = UnityEngine.Object;

public enum ConnectionState { Disconnected, Connecting, Connected, Disconnecting, InitializingApplication }

public enum ClientState { Disconnected, ConnectingToMasterserver, ConnectedToMaster, JoinedLobby, Joining, Joined, Leaving, Disconnecting }

public enum PhotonTargets { All, Others, MasterClient, AllBuffered, OthersBuffered }

public enum CloudRegionCode { eu = 0, us = 1, asia = 2, jp = 3, none = 4, au = 5 }

public static class PhotonNetwork
{
	// Server answers to errors, as Photon's ErrorCode gives them.
	const short GameIdAlreadyExists = 32766, GameFull = 32765, GameClosed = 32764, NoRandomMatchFound = 32760, GameDoesNotExist = 32758;

	static ClientState s_State;
	static Room s_Room;
	static PhotonPlayer s_Player;
	static readonly List<Room> s_Rooms = new List<Room>();
	static readonly List<(int frame, Action act)> s_Later = new List<(int, Action)>();
	static float s_NextSend;
	internal static int ping;
	internal static readonly List<(string method, string target, object[] args, bool toOthers)> s_Rpcs = new List<(string, string, object[], bool)>();

	public static bool autoJoinLobby;
	public static bool automaticallySyncScene;
	public static bool isMessageQueueRunning;
	public static int sendRate;
	public static int sendRateOnSerialize;

	static PhotonNetwork()
	{
		Reset();
		Driver.EndOfFrame += EndOfFrame;
		Driver.OnReset += Reset;
	}

	static void Reset()
	{
		s_State = ClientState.Disconnected;
		s_Room = null;
		s_Player = new PhotonPlayer(-1, "", true);
		s_Rooms.Clear();
		s_Later.Clear();
		s_Rpcs.Clear();
		s_NextSend = 0;
		ping = 50;
		CloudRegion = CloudRegionCode.none;
		autoJoinLobby = true;
		automaticallySyncScene = false;
		isMessageQueueRunning = true;
		sendRate = 20;
		sendRateOnSerialize = 10;
	}

	// State -------------------------------------------------------------------------------------
	public static ClientState connectionStateDetailed { get { return s_State; } }
	public static ConnectionState connectionState
	{
		get
		{
			switch (s_State)
			{
				case ClientState.Disconnected: return ConnectionState.Disconnected;
				case ClientState.ConnectingToMasterserver: return ConnectionState.Connecting;
				case ClientState.Disconnecting: return ConnectionState.Disconnecting;
				default: return ConnectionState.Connected;
			}
		}
	}
	public static bool connected { get { return connectionState == ConnectionState.Connected; } }
	public static bool insideLobby { get { return s_State == ClientState.JoinedLobby; } }
	public static bool inRoom { get { return s_State == ClientState.Joined; } }
	public static Room room { get { return inRoom ? s_Room : null; } }
	/// <summary>The local client, unless the room was listed with its first player as master and he is still in it.</summary>
	public static bool isMasterClient { get { return inRoom && s_Room.master == null; } }
	public static CloudRegionCode CloudRegion { get; private set; }
	/// <summary>
	/// Gives the local simulated time in seconds, whereas Photon's time is the server's clock,
	/// shared by all clients in the room.
	/// </summary>
	public static double time { get { return Time.time; } }
	/// <summary>
	/// Gives the fixed value set in Reset (50) unless the field is changed, whereas Photon measures
	/// the round trip to the server.
	/// </summary>
	public static int GetPing() { return ping; }

	public static PhotonPlayer player { get { return s_Player; } }
	public static string playerName { get { return s_Player.name; } set { s_Player.name = value; } }
	public static PhotonPlayer[] playerList { get { return inRoom ? s_Room.players.ToArray() : new PhotonPlayer[0]; } }
	public static PhotonPlayer[] otherPlayers { get { return inRoom ? s_Room.players.FindAll(p => !p.isLocal).ToArray() : new PhotonPlayer[0]; } }

	// Connecting ----------------------------------------------------------------------------------
	public static bool ConnectUsingSettings(string gameVersion) { return Connect(CloudRegionCode.none); }
	/// <summary>
	/// The game version is ignored here, whereas Photon uses it to keep clients of different
	/// versions apart.
	/// </summary>
	public static bool ConnectToRegion(CloudRegionCode region, string gameVersion) { return Connect(region); }

	static bool Connect(CloudRegionCode region)
	{
		if (s_State != ClientState.Disconnected)
		{
			Debug.LogWarning("Connect failed. Can only connect while in state 'Disconnected'. Current state: " + s_State);
			return false;
		}
		s_State = ClientState.ConnectingToMasterserver;
		CloudRegion = region;
		Later(() => { s_State = ClientState.ConnectedToMaster; Send("OnConnectedToPhoton", null); OnMaster(); });
		return true;
	}

	/// <summary>Back on the master server: joins the lobby on the next frame when autoJoinLobby.</summary>
	static void OnMaster()
	{
		s_State = ClientState.ConnectedToMaster;
		if (autoJoinLobby) JoinLobby();
		else Send("OnConnectedToMaster", null);
	}

	public static bool JoinLobby()
	{
		if (s_State != ClientState.ConnectedToMaster) { Debug.LogWarning("JoinLobby failed. Client is not on the Master Server. State: " + s_State); return false; }
		Later(() => { if (s_State != ClientState.ConnectedToMaster) return; s_State = ClientState.JoinedLobby; Send("OnJoinedLobby", null); });
		return true;
	}

	/// <summary>Leaves the room at once; operations still waiting for an answer are dropped; OnDisconnectedFromPhoton on a later frame.</summary>
	public static void Disconnect()
	{
		if (s_State == ClientState.Disconnected || s_State == ClientState.Disconnecting) return;
		if (s_Room != null) LeftRoomCleanup();
		s_Later.Clear();
		s_State = ClientState.Disconnecting;
		Later(() => { s_State = ClientState.Disconnected; CloudRegion = CloudRegionCode.none; Send("OnDisconnectedFromPhoton", null); });
	}

	// Rooms -----------------------------------------------------------------------------------------
	/// <summary>The visible rooms, as the lobby lists them (only the properties listed for the lobby); empty outside the lobby.</summary>
	public static RoomInfo[] GetRoomList()
	{
		var list = new List<RoomInfo>();
		if (insideLobby) foreach (Room r in s_Rooms) if (r.visible) list.Add(r.ForLobby());
		return list.ToArray();
	}

	/// <summary>
	/// The typed lobby is ignored, so every room goes into the one list GetRoomList shows, whereas
	/// in Photon it picks the lobby the room is listed in.
	/// </summary>
	public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
	{
		return RoomOperation("CreateRoom", () =>
		{
			if (FindRoom(roomName) != null) Failed("OnPhotonCreateRoomFailed", GameIdAlreadyExists, "A game with the specified id already exist.");
			else Create(roomName, roomOptions);
		});
	}

	public static bool JoinRoom(string roomName) { return RoomOperation("JoinRoom", () => Join(FindRoom(roomName))); }

	public static bool JoinOrCreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
	{
		return RoomOperation("JoinOrCreateRoom", () =>
		{
			Room r = FindRoom(roomName);
			if (r == null) Create(roomName, roomOptions);
			else Join(r);
		});
	}

	public static bool JoinRandomRoom()
	{
		return RoomOperation("JoinRandomRoom", () =>
		{
			Room r = s_Rooms.Find(x => x.open && x.visible && !x.full);
			if (r == null) Failed("OnPhotonRandomJoinFailed", NoRandomMatchFound, "No match found");
			else Enter(r, false);
		});
	}

	public static bool LeaveRoom()
	{
		if (!inRoom) { Debug.LogWarning("PhotonNetwork.LeaveRoom() failed. Not in a room."); return false; }
		s_State = ClientState.Leaving;
		Later(() =>
		{
			LeftRoomCleanup();
			s_State = ClientState.ConnectingToMasterserver;
			Send("OnLeftRoom", null);
			Later(OnMaster);
		});
		return true;
	}

	/// <summary>Room operations are asked of the master server: only there, one at a time; the answer comes on a later frame.</summary>
	static bool RoomOperation(string what, Action answer)
	{
		if (s_State != ClientState.ConnectedToMaster && s_State != ClientState.JoinedLobby)
		{
			Debug.LogError(what + " failed. Client is not on Master Server or not yet ready to call operations. Wait for callback: OnJoinedLobby or OnConnectedToMaster.");
			return false;
		}
		ClientState was = s_State;
		s_State = ClientState.Joining;
		Later(() => { s_State = was; answer(); });
		return true;
	}

	static Room FindRoom(string name) { return s_Rooms.Find(r => r.name == name); }

	static void Failed(string callback, short code, string message) { Send(callback, new object[] { code, message }); }

	static void Create(string name, RoomOptions options)
	{
		var r = new Room(name, options ?? new RoomOptions());
		s_Rooms.Add(r);
		Enter(r, true);
	}

	static void Join(Room r)
	{
		if (r == null) Failed("OnPhotonJoinRoomFailed", GameDoesNotExist, "Game does not exist");
		else if (!r.open) Failed("OnPhotonJoinRoomFailed", GameClosed, "Game closed");
		else if (r.full) Failed("OnPhotonJoinRoomFailed", GameFull, "Game full");
		else Enter(r, false);
	}

	/// <summary>The local client enters as actor 1, the room's master.</summary>
	static void Enter(Room r, bool created)
	{
		// The local client is always actor 1, even when it joins a room that others are in,
		// whereas Photon gives each joining actor the room's next number.
		s_Player.ID = 1;
		r.Add(s_Player);
		s_Room = r;
		s_State = ClientState.Joined;
		if (created) Send("OnCreatedRoom", null);
		Send("OnJoinedRoom", null);
	}

	/// <summary>Leaving destroys what was instantiated over the network; an empty room is gone.</summary>
	static void LeftRoomCleanup()
	{
		DestroyInstantiated(v => true);
		s_Room.Remove(s_Player);
		if (s_Room.playerCount == 0) s_Rooms.Remove(s_Room);
		s_Room = null;
		s_Player.ID = -1;
	}

	/// <summary>
	/// Only loads the scene and never looks at automaticallySyncScene, whereas Photon's LoadLevel
	/// with that flag set also makes the other clients in the room load the level.
	/// </summary>
	public static void LoadLevel(string levelName) { Application.LoadLevel(levelName); }

	// Instantiating -----------------------------------------------------------------------------------
	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group) { return Instantiate(prefabName, position, rotation, group, null); }
	/// <summary>
	/// The group argument is dropped because there are no interest groups here, whereas Photon puts
	/// the instantiation into that group.
	/// </summary>
	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group, object[] data)
	{
		if (!inRoom) { Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Client should be in a room. Current connectionStateDetailed: " + s_State); return null; }
		return DoInstantiate(prefabName, position, rotation, s_Player.ID, data);
	}

	public static GameObject InstantiateSceneObject(string prefabName, Vector3 position, Quaternion rotation, byte group, object[] data)
	{
		if (!isMasterClient) { Debug.LogError("Failed to InstantiateSceneObject prefab: " + prefabName + ". Client is not the MasterClient in this room."); return null; }
		return DoInstantiate(prefabName, position, rotation, 0, data);
	}

	/// <summary>Like Photon, sets the new view ids, owner and data on the prefab's views while it is copied, so Awake sees them.</summary>
	internal static GameObject DoInstantiate(string prefabName, Vector3 position, Quaternion rotation, int ownerId, object[] data)
	{
		var prefab = Resources.Load(prefabName, typeof(GameObject)) as GameObject;
		if (prefab == null) { Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Verify the Prefab is in a Resources folder (and not in a subfolder)"); return null; }
		PhotonView[] views = prefab.GetComponentsInChildren<PhotonView>(true);
		if (views.Length == 0) { Debug.LogError("PhotonNetwork.Instantiate() can only instantiate objects with a PhotonView component. This prefab does not have one: " + prefabName); return null; }
		var used = new HashSet<int>();
		foreach (PhotonView v in PhotonView.All()) used.Add(v.viewID);
		var saved = new (int, int, object[], bool)[views.Length];
		int id = ownerId * 1000;
		for (int i = 0; i < views.Length; i++)
		{
			PhotonView v = views[i];
			saved[i] = (v.viewID, v.ownerId, v.instantiationData, v.instantiated);
			do id++; while (used.Contains(id));
			v.viewID = id; v.ownerId = ownerId; v.instantiationData = data; v.instantiated = true;
		}
		try { return Object.Instantiate(prefab, position, rotation); }
		finally
		{
			for (int i = 0; i < views.Length; i++)
				(views[i].viewID, views[i].ownerId, views[i].instantiationData, views[i].instantiated) = saved[i];
		}
	}

	public static void Destroy(GameObject targetGo)
	{
		PhotonView view = targetGo ? targetGo.GetComponent<PhotonView>() : null;
		if (view == null || !view.instantiated) { Debug.LogError("Failed to 'network-remove' GameObject because it has no PhotonView created by PhotonNetwork.Instantiate: " + targetGo); return; }
		if (!view.isMine && !isMasterClient) { Debug.LogError("Failed to 'network-remove' GameObject. Client is neither owner nor masterClient taking over for owner who left: " + view); return; }
		Remove(targetGo);
	}

	static void Remove(GameObject go)
	{
		foreach (PhotonView v in go.GetComponentsInChildren<PhotonView>(true)) v.removed = true;
		Object.Destroy(go);
	}

	internal static void DestroyInstantiated(Predicate<PhotonView> which)
	{
		foreach (PhotonView v in PhotonView.All())
			if (v.instantiated && !v.removed && which(v)) Remove(v.transform.root.gameObject);
	}

	// Peers (PhotonStandIn) ---------------------------------------------------------------------------
	internal static void ListRoom(Room r)
	{
		s_Rooms.RemoveAll(x => x.name == r.name && x != s_Room);
		s_Rooms.Add(r);
	}

	internal static PhotonPlayer AddPeer(string name)
	{
		if (!inRoom) { Debug.LogWarning("AddPeer: the local client is not in a room."); return null; }
		if (!s_Room.open || s_Room.full) { Debug.LogWarning("AddPeer: room " + s_Room.name + " is closed or full."); return null; }
		var peer = new PhotonPlayer(s_Room.NextActorId(), name, false);
		s_Room.Add(peer);
		Send("OnPhotonPlayerConnected", peer);
		return peer;
	}

	internal static bool RemovePeer(string name)
	{
		PhotonPlayer peer = inRoom ? s_Room.players.Find(p => !p.isLocal && p.name == name) : null;
		if (peer == null) { Debug.LogWarning("RemovePeer: no peer named " + name + " in the room."); return false; }
		DestroyInstantiated(v => v.ownerId == peer.ID);
		s_Room.Remove(peer);
		if (s_Room.master == peer) s_Room.master = null;
		Send("OnPhotonPlayerDisconnected", peer);
		return true;
	}

	internal static PhotonPlayer FindPlayer(int id) { return inRoom ? s_Room.players.Find(p => p.ID == id) : null; }

	// RPCs and serialization ----------------------------------------------------------------------------
	/// <summary>Records the RPC with whether it reaches another player, tells the stand-in's listeners which peers it
	/// reaches (PhotonStandIn.RpcToPeer), and runs it here when it is meant for the local client too.</summary>
	internal static void RPC(PhotonView view, string methodName, string target, bool toLocal, PhotonPlayer[] peers, object[] args)
	{
		if (!inRoom) { Debug.LogWarning("RPCs can only be sent in rooms. Call of \"" + methodName + "\" gets executed locally only, if at all."); return; }
		s_Rpcs.Add((methodName, target, args, peers.Length > 0));
		foreach (PhotonPlayer peer in peers) PhotonStandIn.Reached(peer, methodName, args);
		if (toLocal) view.ExecuteRpc(methodName, args, new PhotonMessageInfo(s_Player, time, view));
	}

	static void EndOfFrame()
	{
		if (!isMessageQueueRunning) return;
		foreach (var later in s_Later.ToArray())
			if (later.frame < Time.frameCount && s_Later.Remove(later)) later.act();
		if (inRoom && Time.time + 1e-4f >= s_NextSend)
		{
			s_NextSend = Time.time + 1f / sendRateOnSerialize;
			foreach (PhotonView v in PhotonView.All())
				if (!v.removed && v.isMine && v.gameObject.activeInHierarchy) v.Serialize(new PhotonStream(true, null), new PhotonMessageInfo(s_Player, time, v));
		}
	}

	static void Later(Action act) { s_Later.Add((Time.frameCount, act)); }

	/// <summary>Sends a callback to every MonoBehaviour of the active scene objects, as Photon does.</summary>
	static void Send(string callback, object arg)
	{
		var targets = new List<MonoBehaviour>();
		foreach (GameObject go in Driver.ActiveSceneObjects())
			if (go.activeInHierarchy)
				foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>()) targets.Add(mb);
		foreach (MonoBehaviour mb in targets)
		{
			if (!mb || !mb.gameObject.activeInHierarchy) continue;
			try { Messages.Call(mb, callback, arg); }
			catch (Exception e) { Driver.Errors.Add(e); Debug.LogException(e); }
		}
	}
}
