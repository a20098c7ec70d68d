// Stand-in for Unity's Component, Behaviour and MonoBehaviour (the engine is not on this machine):
// the messages, coroutines and Invoke run on the stand-in's frame loop (StandIn.Driver).
using System;
using System.Collections;
using StandIn;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_GameObject;
		internal bool isPrefabPart;
		internal bool awoken, started;

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject.transform; } }
		public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }
		public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }
		public bool CompareTag(string t) { return m_GameObject.tag == t; }

		public Component GetComponent(Type t) { return m_GameObject.GetComponent(t); }
		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }
		public Component GetComponentInChildren(Type t)
		{
			foreach (Component c in GetComponentsInChildren<Component>()) if (t.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponentInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return m_GameObject.GetComponentInParent<T>(); }
		public void SendMessage(string method) { m_GameObject.SendMessage(method); }
		public void SendMessage(string method, object value) { m_GameObject.SendMessage(method, value); }
		public void SendMessage(string method, object value, SendMessageOptions options) { m_GameObject.SendMessage(method, value, options); }
		public void SendMessage(string method, SendMessageOptions options) { m_GameObject.SendMessage(method, options); }
		public void BroadcastMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { m_GameObject.BroadcastMessage(method, value, options); }
	}

	public class Behaviour : Component
	{
		bool m_Enabled = true;
		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				// This calls OnEnable or OnDisable directly, not through the driver's Send. An
				// exception thrown by that message therefore reaches whoever set enabled. Unity
				// would log it and carry on.
				if (m_GameObject != null && m_GameObject.activeInHierarchy && awoken && this is MonoBehaviour mb)
					Messages.Call(mb, value ? "OnEnable" : "OnDisable", null);
			}
		}
		public bool isActiveAndEnabled { get { return m_Enabled && m_GameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Driver.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var routine = (IEnumerator)Messages.Invoke(this, methodName, value);
			return Driver.StartCoroutine(this, routine, methodName);
		}
		public void StopCoroutine(Coroutine routine) { Driver.StopCoroutines(this, c => c == routine); }
		public void StopCoroutine(IEnumerator routine) { Driver.StopCoroutines(this, c => c.Holds(routine)); }
		public void StopCoroutine(string methodName) { Driver.StopCoroutines(this, c => c.method == methodName); }
		public void StopAllCoroutines() { Driver.StopCoroutines(this, c => true); }

		public void Invoke(string methodName, float time) { Driver.Invoke(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Driver.Invoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { Driver.CancelInvoke(this, null); }
		public void CancelInvoke(string methodName) { Driver.CancelInvoke(this, methodName); }
		public bool IsInvoking(string methodName) { return Driver.IsInvoking(this, methodName); }
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}
	public class WaitUntil : CustomYieldInstruction
	{
		readonly Func<bool> m_Predicate;
		public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
		public override bool keepWaiting { get { return !m_Predicate(); } }
	}

	/// <summary>A running coroutine: a stack of enumerators stepped once a frame by the driver.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly string method;
		internal readonly System.Collections.Generic.Stack<IEnumerator> stack = new System.Collections.Generic.Stack<IEnumerator>();
		internal float waitUntil;
		internal Coroutine waitFor;
		internal bool done;
		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string method) { this.owner = owner; this.method = method; stack.Push(routine); }
		internal bool Holds(IEnumerator e) { return stack.Contains(e); }
	}
}
