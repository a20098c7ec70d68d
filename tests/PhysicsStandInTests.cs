using StandIn;
using UnityEngine;
using Xunit;

public class PhysicsStandInTests
{
	class TriggerLog : MonoBehaviour
	{
		public string log = "";
		void OnTriggerEnter(Collider other) { log += "E:" + other.name + ";"; }
		void OnTriggerExit(Collider other) { log += "X:" + other.name + ";"; }
	}

	[Fact]
	public void RaycastHitsTheNearerColliderInRangeOnly()
	{
		Driver.Reset();
		var far = new GameObject("far");
		far.transform.position = new Vector3(0, 0, 3);
		far.transform.localScale = new Vector3(2, 2, 2);
		far.AddComponent<SphereCollider>().center = new Vector3(0, 0, 2);
		var near = new GameObject("near");
		near.transform.position = new Vector3(0, 0, 5);
		near.AddComponent<BoxCollider>();

		Assert.True(Physics.Raycast(Vector3.zero, Vector3.forward, out RaycastHit hit, 10f));
		Assert.Equal("near", hit.collider.name);
		Assert.Equal(4.5f, hit.distance, 3);
		Assert.False(Physics.Raycast(Vector3.zero, Vector3.forward, out hit, 4f));
		// A ray that starts inside a collider does not hit it, as in Unity.
		Assert.False(Physics.Raycast(new Vector3(0, 0, 5), Vector3.back, out hit, 10f));
	}

	[Fact]
	public void TriggerEnterAndExitAreSentOnceToBothObjects()
	{
		Driver.Reset();
		var zone = new GameObject("zone");
		zone.AddComponent<BoxCollider>().isTrigger = true;
		TriggerLog zoneLog = zone.AddComponent<TriggerLog>();
		var walker = new GameObject("walker");
		walker.transform.position = new Vector3(-3, 0, 0);
		CharacterController cc = walker.AddComponent<CharacterController>();
		TriggerLog walkerLog = walker.AddComponent<TriggerLog>();

		for (int i = 0; i < 60; i++) { cc.Move(new Vector3(0.1f, 0, 0)); Driver.Frame(); }

		Assert.Equal("E:walker;X:walker;", zoneLog.log);
		Assert.Equal("E:zone;X:zone;", walkerLog.log);
	}
}
