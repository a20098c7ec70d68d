// Part of the engine stand-in (not Unity API): the per-frame step of the plain physics and navigation,
// called by Driver.Frame after FixedUpdate. Rigidbodies move by their velocity, NavMeshAgents walk, and
// triggers that begin or stop overlapping another collider send OnTriggerEnter/OnTriggerExit to the
// scripts of both objects, as Unity does when one of the two has a Rigidbody or a CharacterController.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

namespace StandIn
{
	public static class Simulation
	{
		static readonly List<(Collider trigger, Collider other)> s_Touching = new List<(Collider, Collider)>();

		public static void Step()
		{
			float dt = Time.deltaTime;
			foreach (GameObject go in Driver.ActiveSceneObjects())
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c.destroyed) continue;
						else if (c is Rigidbody rb) rb.Step(dt);
						else if (c is NavMeshAgent agent && agent.enabled) agent.Step(dt);
			Triggers();
		}

		static void Triggers()
		{
			List<Collider> all = Physics.All();
			var box = all.ConvertAll(c => c.bounds);
			var now = new List<(Collider, Collider)>();
			for (int i = 0; i < all.Count; i++)
				for (int j = 0; j < all.Count && all[i].isTrigger; j++)
				{
					Collider a = all[i], b = all[j];
					if (i == j || b.isTrigger && j < i || a.gameObject == b.gameObject || !Touch(box[i], box[j])) continue;
					Rigidbody ra = a.Body, rb = b.Body;
					if (ra == null && rb == null && !(a is CharacterController) && !(b is CharacterController)) continue;
					if (ra != null && ra == rb) continue;
					if (Physics.Overlap(a, box[i].center, b)) now.Add((a, b));
				}
			var nowSet = new HashSet<(Collider, Collider)>(now);
			var was = new HashSet<(Collider, Collider)>(s_Touching);
			foreach (var pair in s_Touching.ToArray())
				if (!nowSet.Contains(pair) && pair.trigger.Live && pair.other.Live) Send(pair, "OnTriggerExit");
			s_Touching.Clear();
			s_Touching.AddRange(now);
			foreach (var pair in now)
				if (!was.Contains(pair)) Send(pair, "OnTriggerEnter");
		}

		static bool Touch(Bounds a, Bounds b)
		{
			Vector3 d = a.center - b.center, e = a.extents + b.extents;
			return Math.Abs(d.x) <= e.x && Math.Abs(d.y) <= e.y && Math.Abs(d.z) <= e.z;
		}

		static void Send((Collider trigger, Collider other) pair, string message)
		{
			Tell(pair.trigger.gameObject, message, pair.other);
			Tell(pair.other.gameObject, message, pair.trigger);
		}

		static void Tell(GameObject go, string message, Collider other)
		{
			if (!go) return;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed)
					try { Messages.Call(mb, message, other); }
					catch (Exception e) { Driver.Errors.Add(e); Debug.LogException(e); }
		}
	}
}
