// The match's typed commands: the HUD's hold buttons (pressed and released, as a finger does), and the
// other players of the room, who join and leave through the Photon stand-in's own calls.
using StandIn;
using UnityEngine;
using UnityEngine.EventSystems;

public static partial class Commands
{
	/// <summary>peer NAME: another player joins the room. In the match its client spawns its player in the
	/// start room and sends its first state (its name, no team yet) as RENetworkCharacter writes it; that
	/// arrives with the network's messages at the end of the frame.</summary>
	static string AddPeer(string name)
	{
		PhotonPlayer peer = PhotonStandIn.AddPeer(name);
		if (peer == null) return "no room for " + name + " to join";
		if (JBRoomLogic.mInstance != null)
		{
			void Spawn()
			{
				Driver.EndOfFrame -= Spawn;
				Vector3 at = GameDataKit.bornPosStartRoom[peer.ID % GameDataKit.bornPosStartRoom.Length];
				GameObject player = PhotonStandIn.InstantiateForPeer(name, "NetworkPlayer(Clone)", at, Quaternion.identity);
				NetworkPlayerAttributes attributes = new NetworkPlayerAttributes(100, "Skin_1", string.Empty, string.Empty);
				attributes.name = name;
				attributes.inited = true;
				PhotonStandIn.Receive(player.GetComponent<PhotonView>(), at, Quaternion.identity, ObveVo.REPlayerState.Idle,
					ProtoSerialize.Serialize<NetworkPlayerAttributes>(attributes), (byte)0, Quaternion.identity);
			}
			Driver.EndOfFrame += Spawn;
		}
		Driver.Frame();
		return name + " joined " + PhotonNetwork.room.name + " (" + PhotonNetwork.room.playerCount + "/" + PhotonNetwork.room.maxPlayers + ")";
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
