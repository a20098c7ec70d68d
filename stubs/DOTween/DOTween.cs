// Stand-in for DOTween (DG.Tweening), the tween library, which is not on this machine: the Transform
// shortcuts, sequences and loops the scripts use. Tweens really play over the simulated time of the
// frame loop: they advance once a frame, at StandIn.Driver.EndOfFrame, by Time.deltaTime, starting the
// frame after they were made. A tweener takes its start value when it first plays, eases with
// DOTween's default ease (OutQuad); a sequence runs its tweens one after another, linearly, and its
// loops restart (the scripts loop sequences no other way). A tween whose target was destroyed stops.
using System;
using System.Collections.Generic;
using StandIn;
using UnityEngine;

namespace DG.Tweening
{
	public enum RotateMode { Fast }

	/// <summary>Restart plays each loop from the start again; Incremental adds the change once more each loop.</summary>
	public enum LoopType { Restart, Incremental }

	public abstract class Tween
	{
		internal float duration, elapsed;
		internal int loops = 1, completedLoops;
		internal LoopType loopType;
		internal bool complete;
		internal readonly int bornFrame = Time.frameCount;

		internal abstract bool TargetAlive { get; }
		/// <summary>Sets the target to its value at time t of the current loop.</summary>
		internal abstract void Goto(float t);
		/// <summary>Puts the target back to the start values (a restarting sequence, last tween first).</summary>
		internal abstract void Rewind();

		/// <summary>Plays on by dt; true when the tween is over.</summary>
		internal bool Advance(float dt)
		{
			elapsed += dt;
			while (true)
			{
				Goto(Math.Min(elapsed, duration));
				if (elapsed < duration) return false;
				if (duration <= 0 || loops >= 0 && completedLoops + 1 >= loops) return true;
				completedLoops++;
				elapsed -= duration;
				if (this is Sequence) Rewind();
			}
		}
	}

	public class Tweener : Tween
	{
		readonly Transform m_Target;
		readonly Func<Vector3> m_Get;
		readonly Action<Vector3> m_Set;
		readonly Vector3 m_End;
		readonly bool m_ShortestAngles;
		bool m_Started;
		Vector3 m_Start, m_Change;

		internal Tweener(Transform target, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 end, bool shortestAngles)
		{
			m_Target = target; this.duration = duration; m_Get = get; m_Set = set; m_End = end; m_ShortestAngles = shortestAngles;
		}

		internal override bool TargetAlive { get { return m_Target; } }

		internal override void Goto(float t)
		{
			if (!m_Started)
			{
				m_Started = true;
				m_Start = m_Get();
				m_Change = m_End - m_Start;
				if (m_ShortestAngles) m_Change = new Vector3(Shortest(m_Change.x), Shortest(m_Change.y), Shortest(m_Change.z));
			}
			float p = duration > 0 ? t / duration : 1;
			p = p * (2 - p);
			m_Set(m_Start + m_Change * (p + (loopType == LoopType.Incremental ? completedLoops : 0)));
		}

		internal override void Rewind()
		{
			if (m_Started) Goto(0);
			complete = false;
		}

		static float Shortest(float d)
		{
			d %= 360;
			return d > 180 ? d - 360 : d < -180 ? d + 360 : d;
		}
	}

	/// <summary>Plays its tweens one after another; the tweens in it are played by it only.</summary>
	public sealed class Sequence : Tween
	{
		readonly List<(float at, Tween tween)> m_Items = new List<(float, Tween)>();

		public Sequence Append(Tween t)
		{
			DOTween.Stop(t);
			m_Items.Add((duration, t));
			duration += t.duration;
			return this;
		}

		internal override bool TargetAlive { get { return m_Items.TrueForAll(i => i.tween.TargetAlive); } }

		internal override void Goto(float t)
		{
			foreach (var item in m_Items)
			{
				if (item.tween.complete || item.at > t) continue;
				float local = Math.Min(t - item.at, item.tween.duration);
				item.tween.Goto(local);
				item.tween.complete = local >= item.tween.duration;
			}
		}

		internal override void Rewind()
		{
			for (int i = m_Items.Count - 1; i >= 0; i--) m_Items[i].tween.Rewind();
			complete = false;
		}
	}

	public static class DOTween
	{
		static readonly List<Tween> s_Playing = new List<Tween>();

		static DOTween()
		{
			Driver.EndOfFrame += Update;
			Driver.OnReset += () => s_Playing.Clear();
		}

		public static Sequence Sequence() { return Play(new Sequence()); }

		internal static T Play<T>(T t) where T : Tween { s_Playing.Add(t); return t; }
		internal static void Stop(Tween t) { s_Playing.Remove(t); }

		static void Update()
		{
			foreach (Tween t in s_Playing.ToArray())
			{
				if (t.bornFrame == Time.frameCount) continue;
				if (!t.TargetAlive || t.Advance(Time.deltaTime)) s_Playing.Remove(t);
			}
		}
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
		{
			return DOTween.Play(new Tweener(target, duration, () => target.position, v => target.position = v, endValue, false));
		}

		/// <summary>Turns to the world euler angles; Fast takes the shortest way on each axis.</summary>
		public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			return DOTween.Play(new Tweener(target, duration, () => target.eulerAngles, v => target.rotation = Quaternion.Euler(v), endValue, true));
		}
	}

	public static class TweenSettingsExtensions
	{
		/// <summary>loops -1 plays forever.</summary>
		public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops; return t; }
		public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
	}
}
