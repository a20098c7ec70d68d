// The animals' typed commands: what the user sees of the match's animals and of the drops on the ground.
using System.Collections.Generic;
using System.Globalization;
using StandIn;
using UnityEngine;

public static partial class Commands
{
	/// <summary>animals: the match's animals, numbered, with what each is doing, its blood and how far away it
	/// is; then the drops lying on the ground.</summary>
	static string Animals()
	{
		if (JBRoomLogic.mInstance == null || JBRoomLogic.mInstance.localPlayer == null) return "not in a match";
		Vector3 me = JBRoomLogic.mInstance.localPlayer.transform.position;
		var lines = new List<string>();
		GameObject[] animals = GameObject.FindGameObjectsWithTag("AI");
		for (int i = 0; i < animals.Length; i++)
			lines.Add((i + 1) + " " + animals[i].name + ": " + animals[i].GetComponent<NetWorkAIControl>().mState + ", blood "
				+ animals[i].GetComponent<NetWorkAIProperty>().mBlood + ", " + Away(me, animals[i].transform.position));
		foreach (GameObject go in Driver.ActiveSceneObjects())
			if (go.GetComponent<DropPropPrefab>() != null)
				lines.Add("drop " + go.GetComponent<DropPropPrefab>().itemInfo.name + ", " + Away(me, go.transform.position));
		return lines.Count == 0 ? "no animals" : string.Join("\n", lines);
	}

	static string Away(Vector3 from, Vector3 to)
	{
		return Vector3.Distance(from, to).ToString("0.0", CultureInfo.InvariantCulture) + " m away";
	}
}
