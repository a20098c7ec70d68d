// The match's typed commands: the HUD's hold buttons (pressed and released, as a finger does), and the
// other players of the room, who join and leave through the Photon stand-in's own calls.
using System;
using System.IO;
using StandIn;
using UnityEngine;
using UnityEngine.EventSystems;

public static partial class Commands
{
	/// <summary>peer NAME [SKIN]: another player joins the room, wearing SKIN (Skin_1 if left out): a system skin's
	/// name, or a PNG file of a 64x32 skin, his first custom skin. In the match his client spawns his player in the
	/// start room and sends its first state (his name and skin, no team yet) as RENetworkCharacter writes it; that
	/// arrives with the network's messages at the end of the frame.</summary>
	static string AddPeer(string arg)
	{
		string[] w = arg.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return "usage: peer NAME [SKIN]";
		string name = w[0], skin = w.Length > 1 ? w[1] : "Skin_1";
		Texture2D custom = null;
		if (skin.EndsWith(".png", StringComparison.OrdinalIgnoreCase))
		{
			custom = new Texture2D(2, 2);
			if (!File.Exists(skin) || !custom.LoadImage(File.ReadAllBytes(skin)) || custom.width != 64 || custom.height != 32)
				return "not a 64x32 PNG skin: " + skin;
			skin = "Custom Skin 1";
		}
		PhotonPlayer peer = PhotonStandIn.AddPeer(name);
		if (peer == null) return "no room for " + name + " to join";
		s_PeerSkins[name] = custom;
		if (JBRoomLogic.mInstance != null)
			Later(() =>
			{
				Vector3 at = GameDataKit.bornPosStartRoom[peer.ID % GameDataKit.bornPosStartRoom.Length];
				GameObject player = PhotonStandIn.InstantiateForPeer(name, "NetworkPlayer(Clone)", at, Quaternion.identity);
				NetworkPlayerAttributes attributes = new NetworkPlayerAttributes(100, skin, string.Empty, string.Empty);
				attributes.name = name;
				attributes.inited = true;
				SendState(player.GetComponent<RENetworkCharacter>(), at, Quaternion.identity, attributes);
			});
		Driver.Frame();
		return name + " joined " + PhotonNetwork.room.name + " (" + PhotonNetwork.room.playerCount + "/" + PhotonNetwork.room.maxPlayers + ")"
			+ (custom != null ? ", wearing " + skin + ": " + Pixels(custom) : "");
	}

	/// <summary>leave NAME: that player leaves the room.</summary>
	static string RemovePeer(string name)
	{
		if (!PhotonStandIn.RemovePeer(name)) return "no player " + name + " in the room";
		Driver.Frame();
		return name + " left the room";
	}

	/// <summary>press PATH / release PATH: a finger goes down on or lifts from a hold button (its EventTrigger).</summary>
	static string Press(string path, bool down)
	{
		GameObject go = Find(path);
		EventTrigger trigger = go != null && go.activeInHierarchy ? go.GetComponent<EventTrigger>() : null;
		if (trigger == null) return "no button to hold on screen: " + path;
		if (down) trigger.OnPointerDown(new PointerEventData(null));
		else trigger.OnPointerUp(new PointerEventData(null));
		Driver.Frame();
		return (down ? "pressed " : "released ") + path;
	}
}
