// Stand-in for Unity's GameObject (the engine is not on this machine): name, tag, layer, active state,
// components, and the lookups by path and tag.
using System;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool selfActive = true;
		internal bool keepOnLoad;
		internal bool isPrefab;
		Transform m_Transform;

		/// <summary>
		/// Any string is accepted as a tag here, and CompareTag only compares strings, whereas
		/// Unity throws when an undefined tag is assigned.
		/// </summary>
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			isPrefab = Driver.BuildingPrefab;
			// Every object gets a RectTransform as its transform here, unlike Unity, where an
			// object made with new GameObject starts with a plain Transform.
			m_Transform = new RectTransform();
			Attach(m_Transform);
			if (!isPrefab) Driver.Register(this);
			foreach (Type t in components) AddComponent(t);
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return selfActive; } }
		public bool activeInHierarchy { get { return selfActive && !destroyed && (m_Transform.parent == null || m_Transform.parent.gameObject.activeInHierarchy); } }
		public bool isStatic { get; set; }

		internal void Attach(Component c)
		{
			c.m_GameObject = this;
			c.isPrefabPart = isPrefab;
			if (c is Transform t && t != m_Transform) { components.Remove(m_Transform); m_Transform = t; components.Insert(0, t); return; }
			components.Add(c);
		}

		public void SetActive(bool value)
		{
			if (selfActive == value) return;
			bool was = activeInHierarchy;
			selfActive = value;
			if (was != activeInHierarchy) Driver.ActiveChanged(this, !was);
		}

		public bool CompareTag(string t) { return tag == t; }

		public Component AddComponent(Type t)
		{
			var c = (Component)Activator.CreateInstance(t, true);
			if (c is Transform tr) { m_Transform.CopyTo(tr); }
			Attach(c);
			Driver.ComponentAdded(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type t)
		{
			foreach (Component c in components) if (t.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(string type)
		{
			foreach (Component c in components) if (c.GetType().Name == type && !c.destroyed) return c;
			return null;
		}
		public T[] GetComponents<T>()
		{
			var l = new List<T>();
			foreach (Component c in components) if (c is T x && !c.destroyed) l.Add(x);
			return l.ToArray();
		}
		public T GetComponentInChildren<T>() { return m_Transform.GetComponentInChildren<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive) { return m_Transform.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>() { return m_Transform.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_Transform.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return m_Transform.GetComponentInParent<T>(); }

		public void SendMessage(string method) { SendMessage(method, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string method, object value) { SendMessage(method, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string method, SendMessageOptions options) { SendMessage(method, null, options); }
		public void SendMessage(string method, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour mb && !c.destroyed) received |= Messages.Call(mb, method, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + method + " has no receiver!");
		}
		/// <summary>
		/// The options argument is ignored, so this stub never reports a missing receiver; in
		/// Unity, RequireReceiver logs an error when nothing receives the message.
		/// </summary>
		public void BroadcastMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
			foreach (Transform child in m_Transform) child.gameObject.BroadcastMessage(method, value, SendMessageOptions.DontRequireReceiver);
		}

		/// <summary>Finds an active object by name, or by a path such as "Canvas/Panel/Button".</summary>
		public static GameObject Find(string name)
		{
			string[] parts = name.Trim('/').Split('/');
			foreach (GameObject go in Driver.ActiveSceneObjects())
			{
				if (!go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
				Transform t = go.transform;
				int i = parts.Length - 2;
				for (; i >= 0 && t.parent != null && t.parent.name == parts[i]; i--) t = t.parent;
				if (i < 0 && (!name.StartsWith("/") || t.parent == null)) return go;
			}
			return null;
		}
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject[] all = FindGameObjectsWithTag(tag);
			return all.Length > 0 ? all[0] : null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			var l = new List<GameObject>();
			foreach (GameObject go in Driver.ActiveSceneObjects()) if (go.activeInHierarchy && go.tag == tag) l.Add(go);
			return l.ToArray();
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
