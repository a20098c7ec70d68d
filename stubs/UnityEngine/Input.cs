// Stand-in for Unity's Input, Touch and Screen (the engine is not on this machine): no device here, so the
// touches are what the player's commands and the tests set through Input.SetTouches (the stand-in's own
// call, not Unity API); the screen is a fixed landscape phone screen.
namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		static Touch[] s_Touches = new Touch[0];

		static Input() { StandIn.Driver.OnReset += () => s_Touches = new Touch[0]; }

		/// <summary>The stand-in's own hook: the touches the scripts read from now on, until set again.</summary>
		public static void SetTouches(params Touch[] touches) { s_Touches = touches ?? new Touch[0]; }

		public static int touchCount { get { return s_Touches.Length; } }
		public static Touch GetTouch(int index) { return s_Touches[index]; }
	}

	public static class Screen
	{
		public static int width { get { return 1334; } }
		public static int height { get { return 750; } }
	}
}
