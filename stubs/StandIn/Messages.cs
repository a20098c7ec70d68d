// Part of the engine stand-in: finds and calls a script's message methods (Awake, Update, …) by name,
// as Unity does, with or without one argument.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace StandIn
{
	public static class Messages
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		static readonly Dictionary<(Type, string, int), MethodInfo> s_Cache = new Dictionary<(Type, string, int), MethodInfo>();

		public static MethodInfo Find(Type t, string name, int argCount)
		{
			if (s_Cache.TryGetValue((t, name, argCount), out MethodInfo m)) return m;
			for (Type b = t; b != null && m == null; b = b.BaseType)
				foreach (MethodInfo c in b.GetMethods(Flags | BindingFlags.DeclaredOnly))
					if (c.Name == name && c.GetParameters().Length == argCount) { m = c; break; }
			return s_Cache[(t, name, argCount)] = m;
		}

		/// <summary>Calls the named method with the value when it takes one argument, else without; false when there is none.</summary>
		public static bool Call(MonoBehaviour target, string name, object value)
		{
			MethodInfo m = Find(target.GetType(), name, 1);
			if (m == null || (value == null && m.GetParameters()[0].ParameterType.IsValueType)) m = Find(target.GetType(), name, 0);
			if (m == null) return false;
			object r = Run(m, target, m.GetParameters().Length == 1 ? new[] { value } : null);
			if (r is System.Collections.IEnumerator e) target.StartCoroutine(e);
			return true;
		}

		public static object Invoke(MonoBehaviour target, string name, object value)
		{
			MethodInfo m = value != null ? Find(target.GetType(), name, 1) : null;
			m = m ?? Find(target.GetType(), name, 0);
			return m == null ? null : Run(m, target, m.GetParameters().Length == 1 ? new[] { value } : null);
		}

		static object Run(MethodInfo m, object target, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
		}
	}
}
