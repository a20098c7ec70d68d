// The shop's typed commands: the cells of a grid (gear, mystery offers, bag items) as the user sees
// them, each with its number, and picking one by that number.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Commands
{
	/// <summary>cells PATH: each shown cell of the grid with its number, texts, icon and toggle.</summary>
	static string Cells(string path)
	{
		GameObject grid = Find(path);
		if (grid == null || !grid.activeInHierarchy) return "not on screen: " + path;
		var lines = new List<string> { path + ":" };
		for (int i = 0; i < grid.transform.childCount; i++)
		{
			var shown = new List<string>();
			foreach (Graphic g in grid.transform.GetChild(i).GetComponentsInChildren<Graphic>())
			{
				if (g is Text t && t.text != "") shown.Add(t.text);
				if (g is Image img && img.sprite != null && img.gameObject.name == "Image(Logo)") shown.Add("[" + img.sprite.name + "]");
			}
			Toggle toggle = grid.transform.GetChild(i).GetComponent<Toggle>();
			if (toggle != null && toggle.isOn) shown.Add("(chosen)");
			if (shown.Count > 0) lines.Add("  " + (i + 1) + ": " + string.Join(" | ", shown));
		}
		return string.Join("\n", lines);
	}

	/// <summary>pick PATH N: clicks the grid's Nth cell (numbered as cells shows them).</summary>
	static string Pick(string arg)
	{
		int space = arg.LastIndexOf(' ');
		GameObject grid = space < 0 ? null : Find(arg.Substring(0, space));
		if (grid == null || !int.TryParse(arg.Substring(space + 1), out int n) || n < 1 || n > grid.transform.childCount)
			return "no such cell: " + arg;
		return Click(grid.transform.GetChild(n - 1).gameObject, arg);
	}
}
