// The Photon PUN stand-in's own calls (not Photon API; the game's Photon server is not rebuilt here):
// what the other players would do. The player's typed commands and the tests use them to list rooms of
// other players, let passive peers join or leave the current room, instantiate a peer's objects (not
// mine), set the ping, read the RPCs sent and hear which peers each reaches, and read or feed what
// OnPhotonSerializeView writes or reads.
// The stand-in forgets all of it when StandIn.Driver.Reset() runs.
using System.Collections.Generic;
using ExitGames.Client.Photon;
using UnityEngine;

public static class PhotonStandIn
{
	/// <summary>Lists a room of other players (playerCount passive peers, "Player2", "Player3", …) on the server;
	/// lobbyProperties are its custom properties, all shown in the lobby's list. Replaces a listed room of that name.
	/// With firstIsMaster, its first player is the room's master (otherwise the local client is, once in it).</summary>
	public static void ListRoom(string name, int playerCount, int maxPlayers, bool open, Hashtable lobbyProperties = null, bool firstIsMaster = false)
	{
		var options = new RoomOptions { MaxPlayers = (byte)maxPlayers, IsOpen = open, CustomRoomProperties = lobbyProperties };
		if (lobbyProperties != null)
		{
			var keys = new List<string>();
			foreach (object key in lobbyProperties.Keys) keys.Add((string)key);
			options.CustomRoomPropertiesForLobby = keys.ToArray();
		}
		var room = new Room(name, options);
		for (int i = 0; i < playerCount; i++) { int id = room.NextActorId(); room.Add(new PhotonPlayer(id, "Player" + id, false)); }
		if (firstIsMaster && playerCount > 0) room.master = room.players[0];
		PhotonNetwork.ListRoom(room);
	}

	/// <summary>A passive peer joins the local client's room (OnPhotonPlayerConnected); null when not in a room or it is closed or full.</summary>
	public static PhotonPlayer AddPeer(string name) { return PhotonNetwork.AddPeer(name); }

	/// <summary>The peer leaves: its network objects are destroyed, then OnPhotonPlayerDisconnected.</summary>
	public static bool RemovePeer(string name) { return PhotonNetwork.RemovePeer(name); }

	/// <summary>PhotonNetwork.Instantiate done by a peer of the current room: the object's views are owned by the peer (isMine false).</summary>
	public static GameObject InstantiateForPeer(string peerName, string prefabName, Vector3 position, Quaternion rotation, object[] data = null)
	{
		PhotonPlayer peer = PhotonNetwork.inRoom ? System.Array.Find(PhotonNetwork.otherPlayers, p => p.name == peerName) : null;
		if (peer == null) { Debug.LogError("InstantiateForPeer: no peer named " + peerName + " in the room."); return null; }
		return PhotonNetwork.DoInstantiate(prefabName, position, rotation, peer.ID, data);
	}

	/// <summary>What GetPing answers from now on (ms; 50 after a reset).</summary>
	public static void SetPing(int ms) { PhotonNetwork.ping = ms; }

	/// <summary>The values the view's observed scripts wrote on the last send tick; null before the first.</summary>
	public static object[] Sent(PhotonView view) { return view.lastSent; }

	/// <summary>The RPCs this client sent in its room, oldest first: method, target (All, MasterClient, … or the
	/// player's name), arguments and whether it reached another player; those to other players are sent but not
	/// delivered, as they are not here.</summary>
	public static IReadOnlyList<(string method, string target, object[] args, bool toOthers)> Rpcs { get { return PhotonNetwork.s_Rpcs; } }

	/// <summary>Raised for each peer an RPC of this client reaches (the peer, the method, its arguments), so that
	/// what his client does with it can be played back here.</summary>
	public static event System.Action<PhotonPlayer, string, object[]> RpcToPeer;
	internal static void Reached(PhotonPlayer peer, string methodName, object[] args) { RpcToPeer?.Invoke(peer, methodName, args); }

	/// <summary>Delivers an update from the view's owner: its observed scripts read the values (OnPhotonSerializeView, isWriting false).</summary>
	public static void Receive(PhotonView view, params object[] values)
	{
		view.Serialize(new PhotonStream(false, values), new PhotonMessageInfo(view.owner, PhotonNetwork.time, view));
	}

	/// <summary>An RPC the peer of that name sent to this client arrives: the view's [PunRPC] method runs, the peer its sender.</summary>
	public static void ReceiveRpc(PhotonView view, string peerName, string methodName, params object[] args)
	{
		PhotonPlayer peer = System.Array.Find(PhotonNetwork.otherPlayers, p => p.name == peerName);
		if (peer == null) { Debug.LogError("ReceiveRpc: no peer named " + peerName + " in the room."); return; }
		try { view.ExecuteRpc(methodName, args, new PhotonMessageInfo(peer, PhotonNetwork.time, view)); }
		catch (System.Exception e) { StandIn.Driver.Errors.Add(e); Debug.LogException(e); }
	}
}
