// The match's way to an object: the scene has no map to read, so "goto" takes the local player to an object
// of the scene and turns him to look at it, as walking there with the joystick and looking would.
using System.Linq;
using StandIn;
using UnityEngine;

public static partial class Commands
{
	/// <summary>goto PATH [N]: the local player stands on the floor 1.5 units in front of the object (along its
	/// forward; the Nth object of that path in scene order, e.g. one chest of several) and looks at its middle.</summary>
	static string Goto(string arg)
	{
		int space = arg.LastIndexOf(' '), n = 1;
		string path = space > 0 && int.TryParse(arg.Substring(space + 1), out n) ? arg.Substring(0, space) : arg;
		GameObject go = FindAll(path).Skip(Mathf.Max(n, 1) - 1).FirstOrDefault();
		RENetworkCharacter me = JBRoomLogic.mInstance != null ? JBRoomLogic.mInstance.localCharacter : null;
		if (go == null || !go.activeInHierarchy || me == null) return "nowhere to go: " + arg;
		Collider box = go.GetComponent<Collider>();
		Vector3 at = box != null ? box.bounds.center : go.transform.position;
		Vector3 front = Vector3.ProjectOnPlane(go.transform.forward, Vector3.up).normalized;
		Vector3 stand = new Vector3(at.x, at.y + 0.5f, at.z) + front * 1.5f;
		if (Physics.Raycast(stand, Vector3.down, out RaycastHit floor, 100f)) stand.y = floor.point.y + 1f;
		me.transform.position = stand;
		me.transform.rotation = Quaternion.LookRotation(-front);
		Transform eye = me.transform.Find("MainCamera");
		Vector3 look = at - eye.position;
		eye.localEulerAngles = new Vector3(-Mathf.Atan2(look.y, 1.5f) * Mathf.Rad2Deg, 0f, 0f);
		Driver.Frame();
		return "standing in front of " + arg;
	}
}
