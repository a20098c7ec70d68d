// The other side's typed commands: what the connection, the ad network and the other players' clients do,
// through their stand-ins' own calls; and what a peer's client does with the RPCs your client sends him (he
// takes the role the master gives him, answers a request for his custom skin), and, in a room listed as
// playing, what its master's client sends you on joining (his global info: the match is in play).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using StandIn;
using UnityEngine;

public static partial class Commands
{
	static readonly Dictionary<string, Texture2D> s_PeerSkins = new Dictionary<string, Texture2D>();
	static readonly HashSet<string> s_PlayingRooms = new HashSet<string>();
	static bool s_Listening;

	/// <summary>The other players' clients start listening to what yours sends them; the host does this once.</summary>
	public static void ListenAsPeers()
	{
		if (s_Listening) return;
		s_Listening = true;
		PhotonStandIn.RpcToPeer += PeerClientReceives;
		Driver.EndOfFrame += MasterOfPlayingRoom;
		Driver.OnReset += () => { s_PeerSkins.Clear(); s_PlayingRooms.Clear(); };
	}

	/// <summary>Runs once at the end of this frame, with the network's messages.</summary>
	static void Later(Action act)
	{
		void Once() { Driver.EndOfFrame -= Once; act(); }
		Driver.EndOfFrame += Once;
	}

	/// <summary>ping MS: the connection's round trip from now on.</summary>
	static string Ping(string arg)
	{
		if (!int.TryParse(arg, out int ms)) return "usage: ping MS";
		PhotonStandIn.SetPing(ms);
		return "ping " + ms + " ms";
	}

	/// <summary>ad: the ad network has one rewarded video ready.</summary>
	static string Ad()
	{
		AdNetwork.MakeRewardedVideoAvailable();
		return "a rewarded video is ready";
	}

	/// <summary>say NAME TEXT [All|Cop|Spy]: a chat message "name^text^target". Yours is sent by your client; another
	/// player's arrives from his client as JBRPC's chat RPC.</summary>
	static string Say(string arg)
	{
		List<string> w = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries).ToList();
		bool toTeam = w.Count > 2 && (w[^1] == "All" || w[^1] == "Cop" || w[^1] == "Spy");
		string target = toTeam ? w[^1] : "All";
		if (toTeam) w.RemoveAt(w.Count - 1);
		RENetworkCharacter me = JBRoomLogic.mInstance != null ? JBRoomLogic.mInstance.localCharacter : null;
		if (w.Count < 2 || me == null) return "usage: say NAME TEXT [All|Cop|Spy] (in a match)";
		string text = string.Join(" ", w.Skip(1)), message = w[0] + "^" + text + "^" + target;
		if (w[0] == me.playerAttributes.name) UIMessageManager.mInstance.AddOneChatMessage(message);
		else if (PeerCharacter(w[0]) != null)
			PhotonStandIn.ReceiveRpc(JBRPC.mInstance.GetComponent<PhotonView>(), w[0], "OnAddOneChatMessage", ProtoSerialize.Serialize<string>(message));
		else return "no player " + w[0] + " in the match";
		Driver.Frame();
		return w[0] + " says \"" + text + "\" to " + target;
	}

	/// <summary>vote NAME SUSPECT: that player's vote reaches the master (you) as his client sends it.</summary>
	static string Vote(string arg)
	{
		string[] w = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length != 2 || PeerCharacter(w[0]) == null) return "usage: vote NAME SUSPECT (NAME a player in the match)";
		if (!PhotonNetwork.isMasterClient) return "not the master: " + w[0] + "'s vote goes to the master";
		PhotonStandIn.ReceiveRpc(JBRPC.mInstance.GetComponent<PhotonView>(), w[0], "OnSubmitVoteIndex", w[1]);
		Driver.Frame();
		return w[0] + " votes for " + w[1];
	}

	/// <summary>What a peer's client does with an RPC of yours that reaches him, on the network's next messages.</summary>
	static void PeerClientReceives(PhotonPlayer peer, string method, object[] args)
	{
		if (method == "OnAllocatePlayerRole")
			Later(() => TakeRole(peer, ProtoSerialize.Deserialize<NetworkPlayerAttributes>((byte[])args[0]).team));
		else if (method == "ReceiveSkinRequest" && s_PeerSkins.TryGetValue(peer.name, out Texture2D skin) && skin != null)
			Later(() =>
			{
				RENetworkCharacter his = PeerCharacter(peer.name);
				if (his == null) return;
				PlayerSkinInfo info = new PlayerSkinInfo();
				info.id = his.photonView.viewID;
				info.skinData = SkinManager.mInstance.SerializeSkinData(skin);
				PhotonStandIn.ReceiveRpc(JBRPC.mInstance.GetComponent<PhotonView>(), peer.name, "ReceiveSkinInfo", ProtoSerialize.Serialize<PlayerSkinInfo>(info));
			});
	}

	/// <summary>His client takes the team's attributes with his view id, as JBPlayerLogic.OnAllocatePlayerRole does,
	/// and his next state carries them.</summary>
	static void TakeRole(PhotonPlayer peer, PunTeams.Team team)
	{
		RENetworkCharacter his = PeerCharacter(peer.name);
		if (his == null) return;
		BasePlayerAttributesData b = GameDataKit.GetBasePlayerAttributes(team);
		NetworkPlayerAttributes a = new NetworkPlayerAttributes(b.hp, team == PunTeams.Team.cop ? "Skin_Cop" : his.playerAttributes.skin, string.Empty, string.Empty);
		a.inited = true;
		a.name = peer.name;
		a.team = team;
		a.id = his.photonView.viewID;
		a.hunger = (byte)b.hunger;
		a.damage = (byte)b.damage;
		a.defense = (byte)b.defense;
		a.distance = b.distance;
		a.speed = (byte)b.speed;
		SendState(his, his.transform.position, his.transform.rotation, a);
	}

	/// <summary>In a room listed as playing, once your match has loaded, its first player, the master, has his
	/// JBNetworkGlobalInfo instantiated here and sends its state, as OnPhotonSerializeView writes it: in play.</summary>
	static void MasterOfPlayingRoom()
	{
		if (PhotonNetwork.room == null || !s_PlayingRooms.Contains(PhotonNetwork.room.name) || PhotonNetwork.isMasterClient
			|| JBRoomLogic.mInstance == null || JBNetworkGlobalInfo.mInstance != null) return;
		GameObject info = PhotonStandIn.InstantiateForPeer(PhotonNetwork.otherPlayers[0].name, "JBNetworkGlobalInfo", Vector3.zero, Quaternion.identity);
		PhotonStandIn.Receive(info.GetComponent<PhotonView>(), 1800, 0, 0, false, true, (byte)0, false,
			(byte)0, (byte)0, false, false, false, false, false, false, false, false, false, (byte)0, (byte)0);
	}

	/// <summary>A texture's size and a short digest of its pixels.</summary>
	static string Pixels(Texture2D tex)
	{
		byte[] bytes = tex.GetPixels().SelectMany(c => { Color32 p = c; return new[] { p.r, p.g, p.b, p.a }; }).ToArray();
		return tex.width + "x" + tex.height + ", pixels " + Convert.ToHexString(SHA256.HashData(bytes))[..8].ToLowerInvariant();
	}
}
