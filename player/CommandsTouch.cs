// The touch screen's typed commands: a finger on the screen, given to the FingerGestures stand-in's hooks.
using System;
using System.Globalization;
using StandIn;
using UnityEngine;

public static partial class Commands
{
	/// <summary>drag X1 Y1 X2 Y2: a finger touches at (X1, Y1) in pixels, moves to (X2, Y2) and lifts, a frame each.</summary>
	static string Drag(string arg)
	{
		string[] w = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length != 4) return "usage: drag X1 Y1 X2 Y2";
		float[] v = Array.ConvertAll(w, s => float.Parse(s, CultureInfo.InvariantCulture));
		Vector2 from = new Vector2(v[0], v[1]), to = new Vector2(v[2], v[3]);
		FingerGestures.TouchDown(0, from);
		Driver.Frame();
		FingerGestures.TouchMove(0, to);
		Driver.Frame();
		FingerGestures.TouchUp(0, to);
		Driver.Frame();
		return "dragged from " + w[0] + " " + w[1] + " to " + w[2] + " " + w[3];
	}
}
