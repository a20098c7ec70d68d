// The fight's typed commands: another player of the match walks up to you or hits you (what its client
// would send), what your client sent to the others, and your own bars (health, hunger, the attributes).
using System;
using System.Globalization;
using System.Linq;
using StandIn;
using UnityEngine;

public static partial class Commands
{
	/// <summary>meet NAME: that player walks up to stand 1.5 m in front of you, facing you. Its client sends
	/// its new place as RENetworkCharacter writes it; the frames run until its mirror stands there.</summary>
	static string Meet(string name)
	{
		RENetworkCharacter peer = PeerCharacter(name);
		if (peer == null) return "no player " + name + " in the match";
		Transform me = JBRoomLogic.mInstance.localPlayer.transform;
		Vector3 at = me.position + me.forward * 1.5f;
		SendState(peer, at, Quaternion.LookRotation(-me.forward), peer.playerAttributes);
		for (int i = 0; i < 500 && (peer.transform.position - at).magnitude > 0.01f; i++) Driver.Frame();
		return name + " stands in front of you";
	}

	/// <summary>The peer's client sends his state as RENetworkCharacter writes it: place, state, attributes, flags.</summary>
	static void SendState(RENetworkCharacter peer, Vector3 at, Quaternion facing, NetworkPlayerAttributes attributes)
	{
		byte flags = 0;
		flags = ToolClass.SetBitValue(flags, 0, peer.useCopCard);
		flags = ToolClass.SetBitValue(flags, 1, peer.useSpyCard);
		flags = ToolClass.SetBitValue(flags, 2, peer.showFxBlood);
		flags = ToolClass.SetBitValue(flags, 3, peer.showFxSprint);
		flags = ToolClass.SetBitValue(flags, 4, peer.showFxRage);
		flags = ToolClass.SetBitValue(flags, 5, peer.showFxRecovery);
		PhotonStandIn.Receive(peer.photonView, at, facing, peer.m_PlayerState,
			ProtoSerialize.Serialize<NetworkPlayerAttributes>(attributes), flags, Quaternion.identity);
	}

	/// <summary>strike NAME DAMAGE: that player hits you for DAMAGE (before your defense): its client sends
	/// JBRPC's damage RPC to you, as its JBPlayerLogic does on a hit.</summary>
	static string Strike(string arg)
	{
		string[] w = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		RENetworkCharacter peer = w.Length == 2 ? PeerCharacter(w[0]) : null;
		if (peer == null || !int.TryParse(w[1], out int damage)) return "usage: strike NAME DAMAGE (NAME a player in the match)";
		JBDamageEventArgs args = new JBDamageEventArgs();
		args.name = peer.playerAttributes.name;
		args.id = peer.photonView.viewID;
		args.team = peer.playerAttributes.team;
		args.damage = damage;
		args.weapon = peer.playerAttributes.weapon;
		PhotonStandIn.ReceiveRpc(JBRPC.mInstance.GetComponent<PhotonView>(), w[0], "OnDamageToPlayer", ProtoSerialize.Serialize<JBDamageEventArgs>(args));
		Driver.Frame();
		return w[0] + " hit you for " + w[1];
	}

	static int s_RpcsShown;

	/// <summary>sent: the RPCs your client sent since the last `sent` that reached another player (to one by name, to All,
	/// Others or a master who is another player), with their plain arguments; a hit shows its damage and attacker id.</summary>
	static string Sent()
	{
		var rpcs = PhotonStandIn.Rpcs;
		if (s_RpcsShown > rpcs.Count) s_RpcsShown = 0;
		var lines = rpcs.Skip(s_RpcsShown).Where(r => r.toOthers).Select(r => r.method + " to " + r.target + Arguments(r.method, r.args)).ToList();
		s_RpcsShown = rpcs.Count;
		return lines.Count == 0 ? "nothing sent to the other players" : string.Join("\n", lines);
	}

	static string Arguments(string method, object[] args)
	{
		if (method == "OnDamageToPlayer")
		{
			JBDamageEventArgs hit = ProtoSerialize.Deserialize<JBDamageEventArgs>((byte[])args[0]);
			return ": damage " + hit.damage + ", attacker " + hit.id;
		}
		return args.Length == 0 ? "" : ": " + string.Join(", ", args.Select(a => a is byte[] b ? b.Length + " bytes" : a is string s ? "\"" + s + "\"" : Convert.ToString(a, CultureInfo.InvariantCulture)));
	}

	/// <summary>status: your character's bars and attributes, as the HUD shows them.</summary>
	static string Status()
	{
		RENetworkCharacter me = JBRoomLogic.mInstance != null ? JBRoomLogic.mInstance.localCharacter : null;
		if (me == null) return "not in a match";
		NetworkPlayerAttributes a = me.playerAttributes;
		return "hp " + a.hp + ", hunger " + a.hunger + ", damage " + a.damage + ", defense " + a.defense + ", speed " + a.speed
			+ ", weapon " + (a.weapon == string.Empty ? "none" : a.weapon) + ", " + a.team + ", " + me.m_PlayerState
			+ ", at " + me.transform.position.ToString("0.0");
	}

	static RENetworkCharacter PeerCharacter(string name)
	{
		if (JBRoomLogic.mInstance == null || JBRoomLogic.mInstance.localPlayer == null) return null;
		foreach (GameObject go in GameObject.FindGameObjectsWithTag("NetworkPlayer"))
		{
			RENetworkCharacter c = go.GetComponent<RENetworkCharacter>();
			if (!c.photonView.isMine && c.photonView.owner != null && c.photonView.owner.name == name) return c;
		}
		return null;
	}
}
