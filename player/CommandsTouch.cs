// The touch screen's typed commands: a finger on the screen, as the engine's touches (the joystick on the
// left half, looking on the right) and as the FingerGestures stand-in's hooks.
using System;
using System.Globalization;
using StandIn;
using UnityEngine;

public static partial class Commands
{
	/// <summary>drag X1 Y1 X2 Y2 [SECONDS]: a finger touches at (X1, Y1) in pixels, moves to (X2, Y2), stays there
	/// for SECONDS (none if left out) and lifts.</summary>
	static string Drag(string arg)
	{
		string[] w = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length != 4 && w.Length != 5) return "usage: drag X1 Y1 X2 Y2 [SECONDS]";
		float[] v = Array.ConvertAll(w, s => float.Parse(s, CultureInfo.InvariantCulture));
		Vector2 from = new Vector2(v[0], v[1]), to = new Vector2(v[2], v[3]);
		Input.SetTouches(new Touch { position = from, phase = TouchPhase.Began });
		FingerGestures.TouchDown(0, from);
		Driver.Frame();
		Input.SetTouches(new Touch { position = to, phase = TouchPhase.Moved });
		FingerGestures.TouchMove(0, to);
		Driver.Frame();
		if (w.Length == 5)
		{
			Input.SetTouches(new Touch { position = to, phase = TouchPhase.Stationary });
			Driver.Run(v[4]);
		}
		Input.SetTouches(new Touch { position = to, phase = TouchPhase.Ended });
		FingerGestures.TouchUp(0, to);
		Driver.Frame();
		Input.SetTouches();
		return "dragged from " + w[0] + " " + w[1] + " to " + w[2] + " " + w[3];
	}
}
