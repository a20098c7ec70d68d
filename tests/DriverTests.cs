using System.Collections;
using StandIn;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class DriverTests
{
	class Probe : MonoBehaviour
	{
		public string log = "";
		void Awake() { log += "A"; }
		void Start() { log += "S"; StartCoroutine(Later()); }
		IEnumerator Later() { yield return new WaitForSeconds(1f); log += "W"; }
		void OnDestroy() { log += "D"; }
	}

	[Fact]
	public void MessagesCoroutinesAndDestroyRunInUnityOrder()
	{
		Driver.Reset();
		var go = new GameObject("probe");
		Probe p = go.AddComponent<Probe>();
		Driver.Frame();
		Assert.Equal("AS", p.log);
		Driver.Run(1f);
		Assert.Equal("ASW", p.log);
		Object.Destroy(go);
		Assert.True(go);
		Driver.Frame();
		Assert.False(go);
		Assert.Equal("ASWD", p.log);
	}
}
