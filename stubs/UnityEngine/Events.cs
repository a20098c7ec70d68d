// Stand-in for Unity's UnityEngine.Events (the engine is not on this machine): UnityEvent, UnityEvent<T0>
// and UnityAction. As in Unity an event holds two kinds of listeners:
// - runtime listeners (AddListener) are plain delegates; RemoveAllListeners drops them and Instantiate
//   does not copy them (the list is readonly, which Object.Instantiate leaves alone);
// - persistent listeners are the scene's inspector bindings, which the player's scene builders add through
//   UnityEditor.Events.UnityEventTools (below). Each is a target object, a method and an argument, so
//   Instantiate copies it with the target and an object argument remapped to the copy; RemoveAllListeners
//   keeps them, and they run before the runtime listeners.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	[Serializable]
	internal class PersistentCall
	{
		internal Object target;
		internal MethodInfo method;
		internal object argument;
		internal bool dynamic;

		public PersistentCall() { }

		internal void Invoke(object[] args)
		{
			if (!target) return;
			object[] a = method.GetParameters().Length == 0 ? null : dynamic ? args : new[] { argument };
			try { method.Invoke(target, a); }
			catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
		}
	}

	[Serializable]
	public abstract class UnityEventBase
	{
		internal List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
		internal readonly List<Delegate> m_Calls = new List<Delegate>();

		public void RemoveAllListeners() { m_Calls.Clear(); }

		/// <summary>Runs the listeners there are when the event fires: persistent ones first.</summary>
		internal void Run(object[] args, Action<Delegate> call)
		{
			PersistentCall[] persistent = m_PersistentCalls.ToArray();
			Delegate[] calls = m_Calls.ToArray();
			foreach (PersistentCall p in persistent) p.Invoke(args);
			foreach (Delegate d in calls) call(d);
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { m_Calls.Add(call); }
		public void Invoke() { Run(null, d => ((UnityAction)d)()); }
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { m_Calls.Add(call); }
		public void Invoke(T0 arg0) { Run(new object[] { arg0 }, d => ((UnityAction<T0>)d)(arg0)); }
	}
}

namespace UnityEditor.Events
{
	using UnityEngine.Events;
	using Object = UnityEngine.Object;

	/// <summary>Unity's editor calls that bind an event in a scene or prefab; the player's scene builders use them.</summary>
	public static class UnityEventTools
	{
		static void Add(UnityEventBase unityEvent, Delegate call, object argument, bool dynamic)
		{
			if (!(call.Target is Object target))
				throw new ArgumentException("Could not register callback " + call.Method.Name + ": its target is not a UnityEngine.Object");
			unityEvent.m_PersistentCalls.Add(new PersistentCall { target = target, method = call.Method, argument = argument, dynamic = dynamic });
		}

		public static void AddPersistentListener(UnityEvent unityEvent, UnityAction call) { Add(unityEvent, call, null, false); }
		public static void AddPersistentListener<T0>(UnityEvent<T0> unityEvent, UnityAction<T0> call) { Add(unityEvent, call, null, true); }
		public static void AddVoidPersistentListener(UnityEventBase unityEvent, UnityAction call) { Add(unityEvent, call, null, false); }
		public static void AddObjectPersistentListener<T>(UnityEventBase unityEvent, UnityAction<T> call, T argument) where T : Object { Add(unityEvent, call, argument, false); }
		public static void AddIntPersistentListener(UnityEventBase unityEvent, UnityAction<int> call, int argument) { Add(unityEvent, call, argument, false); }
		public static void AddBoolPersistentListener(UnityEventBase unityEvent, UnityAction<bool> call, bool argument) { Add(unityEvent, call, argument, false); }
		public static void AddStringPersistentListener(UnityEventBase unityEvent, UnityAction<string> call, string argument) { Add(unityEvent, call, argument, false); }
	}
}
