// The animals' typed commands: what the user sees of the match's animals and of the drops on the ground,
// and walking up to an animal.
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

	/// <summary>approach N: you walk up to animal N (as `animals` numbers them) and stand 2 m from it, facing
	/// it. It stands in for walking there with the joystick, which does not move the player yet.</summary>
	static string Approach(string arg)
	{
		GameObject[] animals = GameObject.FindGameObjectsWithTag("AI");
		if (JBRoomLogic.mInstance == null || JBRoomLogic.mInstance.localPlayer == null || !int.TryParse(arg, out int n) || n < 1 || n > animals.Length)
			return "no animal " + arg + " (see animals)";
		Transform me = JBRoomLogic.mInstance.localPlayer.transform;
		Vector3 at = animals[n - 1].transform.position, back = me.position - at;
		back.y = 0;
		back = back == Vector3.zero ? Vector3.back : back.normalized;
		me.position = at + back * 2f;
		me.rotation = Quaternion.LookRotation(-back);
		Driver.Frame();
		return "you stand 2 m from " + animals[n - 1].name + ", facing it";
	}
}
