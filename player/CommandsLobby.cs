// The lobby's typed commands: rooms and peers of other players (what the network brings, through the
// Photon stand-in's own calls), and the room list's rows as the user sees and picks them.
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using StandIn;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Commands
{
	/// <summary>room NAME PLAYERS MAX [closed] [playing] [CREATOR]: another player's room appears on the server. In a
	/// playing room the match is already in play, and its first player is the room's master.</summary>
	static string ListRoom(string arg)
	{
		string[] w = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length < 3) return "usage: room NAME PLAYERS MAX [closed] [playing] [CREATOR]";
		int next = 3;
		bool open = !(w.Length > next && w[next] == "closed");
		if (!open) next++;
		bool playing = w.Length > next && w[next] == "playing";
		if (playing) next++;
		string creator = w.Length > next ? w[next] : "Player2";
		PhotonStandIn.ListRoom(w[0], int.Parse(w[1]), int.Parse(w[2]), open, new Hashtable { { "creator", creator } }, playing);
		if (playing) s_PlayingRooms.Add(w[0]);
		else s_PlayingRooms.Remove(w[0]);
		return "listed room " + w[0] + " " + w[1] + "/" + w[2] + (open ? "" : " closed") + (playing ? " playing" : "") + " by " + creator;
	}

	/// <summary>The rows of the lobby's room list as shown: name, creator, players, closed, chosen.</summary>
	static string ShowRooms()
	{
		var lines = new List<string>();
		foreach (UIRoomInfoPrefab row in Rows())
			lines.Add(row.mGoRoomName.text + "  by " + row.mGoCreator.text + "  " + row.mGoPlayerNumInfo.text
				+ (row.mGoRoomJoinable.gameObject.activeSelf ? "  " + row.mGoRoomJoinable.text : "")
				+ (row.GetComponent<Toggle>().isOn ? "  (chosen)" : ""));
		return lines.Count == 0 ? "no rooms listed" : string.Join("\n", lines);
	}

	/// <summary>choose NAME: a click on the room list's row of that room.</summary>
	static string ChooseRoom(string name)
	{
		UIRoomInfoPrefab row = Rows().Find(r => r.mGoRoomName.text == name);
		if (row == null) return "no room listed as " + name;
		row.GetComponent<Toggle>().OnPointerClick(new PointerEventData(null));
		Driver.Frame();
		return "chose " + name;
	}

	static List<UIRoomInfoPrefab> Rows()
	{
		var rows = new List<UIRoomInfoPrefab>();
		foreach (GameObject go in Driver.AllSceneObjects())
			if (go.activeInHierarchy && go.GetComponent<UIRoomInfoPrefab>() != null) rows.Add(go.GetComponent<UIRoomInfoPrefab>());
		return rows;
	}
}
