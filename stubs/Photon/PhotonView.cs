// Stand-in for Photon PUN's PhotonView, Photon.MonoBehaviour, the [PunRPC] attribute, PhotonStream,
// PhotonMessageInfo and the GetPhotonView extension (the game's Photon server is not rebuilt here). An
// RPC that reaches the local client calls the [PunRPC] method at once through reflection; one meant
// for other clients is not delivered (they are not in this process; PhotonStandIn.Rpcs lists what was
// sent). OnPhotonSerializeView is called on the observed components of
// the local client's views on each send tick (PhotonNetwork).
using System;
using System.Collections.Generic;
using System.Reflection;
using StandIn;
using UnityEngine;

namespace Photon
{
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
		public PhotonView photonView { get { return GetComponent<PhotonView>(); } }
	}
}

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute { }

public class PhotonView : Photon.MonoBehaviour
{
	public int viewID;
	/// <summary>The owner's actor id; 0 for a scene object (owned by the room's master).</summary>
	public int ownerId;
	public object[] instantiationData;
	public List<Component> ObservedComponents = new List<Component>();
	internal bool instantiated, removed;
	internal object[] lastSent;

	public PhotonPlayer owner { get { return PhotonNetwork.FindPlayer(ownerId); } }
	public bool isSceneView { get { return ownerId == 0; } }
	public bool isMine { get { return ownerId == PhotonNetwork.player.ID || (owner == null && PhotonNetwork.isMasterClient); } }

	public static PhotonView Find(int viewID)
	{
		foreach (PhotonView v in All()) if (v.viewID == viewID && !v.removed) return v;
		return null;
	}

	internal static IEnumerable<PhotonView> All()
	{
		foreach (GameObject go in Driver.AllSceneObjects())
			foreach (PhotonView v in go.GetComponents<PhotonView>()) yield return v;
	}

	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		bool toLocal = target == PhotonTargets.All || target == PhotonTargets.AllBuffered || (target == PhotonTargets.MasterClient && PhotonNetwork.isMasterClient);
		PhotonPlayer[] peers = target != PhotonTargets.MasterClient ? PhotonNetwork.otherPlayers
			: !PhotonNetwork.inRoom || PhotonNetwork.isMasterClient ? new PhotonPlayer[0] : new[] { PhotonNetwork.room.master };
		PhotonNetwork.RPC(this, methodName, target.ToString(), toLocal, peers, parameters);
	}

	public void RPC(string methodName, PhotonPlayer targetPlayer, params object[] parameters)
	{
		bool toLocal = targetPlayer != null && targetPlayer.isLocal;
		PhotonNetwork.RPC(this, methodName, targetPlayer?.name, toLocal, targetPlayer == null || toLocal ? new PhotonPlayer[0] : new[] { targetPlayer }, parameters);
	}

	/// <summary>Calls the [PunRPC] methods of that name on this object's scripts, with the info last when the method takes it.</summary>
	internal void ExecuteRpc(string methodName, object[] args, PhotonMessageInfo info)
	{
		bool found = false;
		foreach (UnityEngine.MonoBehaviour mb in GetComponents<UnityEngine.MonoBehaviour>())
			foreach (MethodInfo m in mb.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (m.Name != methodName || !m.IsDefined(typeof(PunRPC), true)) continue;
				ParameterInfo[] ps = m.GetParameters();
				object[] call = args;
				if (ps.Length == args.Length + 1 && ps[args.Length].ParameterType == typeof(PhotonMessageInfo))
				{
					call = new object[args.Length + 1];
					args.CopyTo(call, 0);
					call[args.Length] = info;
				}
				else if (ps.Length != args.Length) continue;
				found = true;
				try { m.Invoke(mb, call); }
				catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
			}
		if (!found) Debug.LogError("PhotonView with ID " + viewID + " has no method \"" + methodName + "\" marked with the [PunRPC] property that takes " + args.Length + " argument(s).");
	}

	/// <summary>Runs OnPhotonSerializeView of the observed scripts with the stream; what a writing stream got is kept.</summary>
	internal void Serialize(PhotonStream stream, PhotonMessageInfo info)
	{
		foreach (Component c in ObservedComponents)
		{
			MethodInfo m = c ? Messages.Find(c.GetType(), "OnPhotonSerializeView", 2) : null;
			if (m == null) continue;
			try { m.Invoke(c, new object[] { stream, info }); }
			catch (TargetInvocationException e) { Driver.Errors.Add(e.InnerException); Debug.LogException(e.InnerException); }
		}
		if (stream.isWriting) lastSent = stream.ToArray();
	}

	public override string ToString() { return "View (" + viewID + ") " + gameObject.name; }
}

public class PhotonStream
{
	readonly bool m_Write;
	readonly List<object> m_Data;
	int m_Read;

	internal PhotonStream(bool write, object[] incoming)
	{
		m_Write = write;
		m_Data = new List<object>(incoming ?? new object[0]);
	}

	public bool isWriting { get { return m_Write; } }
	public void SendNext(object obj) { m_Data.Add(obj); }
	public object ReceiveNext() { return m_Data[m_Read++]; }
	internal object[] ToArray() { return m_Data.ToArray(); }
}

public struct PhotonMessageInfo
{
	public readonly PhotonPlayer sender;
	public readonly double timestamp;
	public readonly PhotonView photonView;

	public PhotonMessageInfo(PhotonPlayer player, double timestamp, PhotonView view)
	{
		sender = player;
		this.timestamp = timestamp;
		photonView = view;
	}
}

public static class Extensions
{
	public static PhotonView GetPhotonView(this GameObject go) { return go.GetComponent<PhotonView>(); }
}
