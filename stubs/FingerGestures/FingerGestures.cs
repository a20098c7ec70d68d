// Stand-in for FingerGestures, the touch gesture library, which is not on this machine: its static
// finger events, recognised from raw finger input. There is no touch screen here, so the input comes
// from the stand-in's own hooks TouchDown / TouchMove / TouchUp (not the library's API), which the
// player's touch and drag commands and the tests call. A finger that moves farther than DragThreshold
// pixels from where it touched drags, from where that move began; one held without dragging is
// stationary (checked once a frame, at Driver.EndOfFrame) and long-pressed after LongPressTime; a short
// press that does not drag taps (taps close together in time and place count up); a fast drag swipes.
using System;
using System.Collections.Generic;
using StandIn;
using UnityEngine;

public static class FingerGestures
{
	public enum SwipeDirection { Right, Left, Up, Down }

	const float DragThreshold = 5f, LongPressTime = 1f, TapTime = 0.5f, MultiTapTime = 0.3f, MultiTapDistance = 20f;
	const float SwipeMinDistance = 50f, SwipeMinVelocity = 100f;

	public static event Action<int, Vector2> OnFingerDown, OnFingerDragEnd, OnFingerStationaryBegin, OnFingerLongPress;
	public static event Action<int, Vector2, float> OnFingerUp, OnFingerStationary, OnFingerStationaryEnd;
	public static event Action<int, Vector2, Vector2> OnFingerDragBegin, OnFingerDragMove;
	public static event Action<int, Vector2, SwipeDirection, float> OnFingerSwipe;
	public static event Action<int, Vector2, int> OnFingerTap;

	class Finger
	{
		public Vector2 start, pos;
		public float downTime, stationaryTime = -1;
		public bool dragging, longPressed;
	}

	static readonly Dictionary<int, Finger> s_Down = new Dictionary<int, Finger>();
	static readonly Dictionary<int, (Vector2 pos, float time, int count)> s_LastTap = new Dictionary<int, (Vector2, float, int)>();

	static FingerGestures()
	{
		Driver.EndOfFrame += Update;
		Driver.OnReset += () => { s_Down.Clear(); s_LastTap.Clear(); };
	}

	/// <summary>Stand-in hook: the finger touches the screen at pos (pixels).</summary>
	public static void TouchDown(int finger, Vector2 pos)
	{
		s_Down[finger] = new Finger { start = pos, pos = pos, downTime = Time.time };
		OnFingerDown?.Invoke(finger, pos);
	}

	/// <summary>Stand-in hook: the touching finger moves to pos.</summary>
	public static void TouchMove(int finger, Vector2 pos)
	{
		if (!s_Down.TryGetValue(finger, out Finger f)) return;
		if (!f.dragging && Vector2.Distance(pos, f.start) > DragThreshold)
		{
			EndStationary(finger, f);
			f.dragging = true;
			OnFingerDragBegin?.Invoke(finger, f.pos, f.start);
		}
		Vector2 delta = pos - f.pos;
		f.pos = pos;
		if (f.dragging) OnFingerDragMove?.Invoke(finger, pos, delta);
	}

	/// <summary>Stand-in hook: the finger leaves the screen at pos.</summary>
	public static void TouchUp(int finger, Vector2 pos)
	{
		if (!s_Down.TryGetValue(finger, out Finger f)) return;
		if (pos != f.pos) TouchMove(finger, pos);
		s_Down.Remove(finger);
		float held = Time.time - f.downTime;
		EndStationary(finger, f);
		if (f.dragging)
		{
			OnFingerDragEnd?.Invoke(finger, pos);
			Vector2 move = pos - f.start;
			float velocity = move.magnitude / Math.Max(held, Time.deltaTime);
			if (move.magnitude >= SwipeMinDistance && velocity >= SwipeMinVelocity)
			{
				SwipeDirection dir = Math.Abs(move.x) >= Math.Abs(move.y)
					? (move.x > 0 ? SwipeDirection.Right : SwipeDirection.Left)
					: (move.y > 0 ? SwipeDirection.Up : SwipeDirection.Down);
				OnFingerSwipe?.Invoke(finger, f.start, dir, velocity);
			}
		}
		else if (!f.longPressed && held <= TapTime)
		{
			int count = 1;
			if (s_LastTap.TryGetValue(finger, out var last) && Time.time - last.time <= MultiTapTime && Vector2.Distance(pos, last.pos) <= MultiTapDistance)
				count = last.count + 1;
			s_LastTap[finger] = (pos, Time.time, count);
			OnFingerTap?.Invoke(finger, pos, count);
		}
		OnFingerUp?.Invoke(finger, pos, held);
	}

	static void EndStationary(int finger, Finger f)
	{
		if (f.stationaryTime < 0) return;
		OnFingerStationaryEnd?.Invoke(finger, f.pos, Time.time - f.stationaryTime);
		f.stationaryTime = -1;
	}

	static void Update()
	{
		foreach (var pair in new List<KeyValuePair<int, Finger>>(s_Down))
		{
			Finger f = pair.Value;
			if (f.dragging) continue;
			if (f.stationaryTime < 0)
			{
				f.stationaryTime = Time.time;
				OnFingerStationaryBegin?.Invoke(pair.Key, f.pos);
				continue;
			}
			float elapsed = Time.time - f.stationaryTime;
			OnFingerStationary?.Invoke(pair.Key, f.pos, elapsed);
			if (!f.longPressed && Time.time - f.downTime >= LongPressTime)
			{
				f.longPressed = true;
				OnFingerLongPress?.Invoke(pair.Key, f.pos);
			}
		}
	}
}
