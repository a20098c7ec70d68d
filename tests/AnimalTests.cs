using System.Linq;
using System.Reflection;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>The match's animals: spawning by day and night, patrol, flight, the wolf's chase and bite,
/// a player's hits, death, loot and removal.</summary>
public class AnimalTests
{
	static GameObject[] Animals() { return GameObject.FindGameObjectsWithTag("AI"); }

	/// <summary>What the drops on the ground hold.</summary>
	static string[] Drops()
	{
		return Driver.ActiveSceneObjects().Select(go => go.GetComponent<DropPropPrefab>()).Where(d => d != null).Select(d => d.itemInfo.tag).ToArray();
	}

	/// <summary>The generator's next 10 s run out on the master (its timer set) instead of waited, to keep
	/// the frames with many animals few.</summary>
	static void NextSpawnTime()
	{
		NetWorkAIGenerate generator = GameObject.Find("NetWorkAIGenerate").GetComponent<NetWorkAIGenerate>();
		typeof(NetWorkAIGenerate).GetField("AIGenerateTime", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(generator, 10f);
		Driver.Frame();
		Driver.Frame(); // a new animal's Start tags it "AI"
	}

	[Fact]
	public void ByDayChickensAndPigsSpawnEveryTenSecondsUpToTwentyAtNightOnlyWolvesUpToTwelve()
	{
		TestGame.Fresh();
		MatchTests.EnterMatch();
		Assert.Empty(Animals());
		Driver.Run(9.5f); // the generator's first 10 s since the match loaded
		GameObject first = Assert.Single(Animals());
		Assert.Matches("^(Chicken|Pig)", first.name);

		// The master's own spawn call fills the day up to the cap, instead of 19 more waits of 10 s.
		while (JBNetworkKit.mInstance.GetNetworkAINum() < 20)
			JBNetworkKit.mInstance.CreateNetworkAIItem("Chicken", first.transform.position, Vector3.zero);
		NextSpawnTime();
		Assert.Equal(20, Animals().Length);
		Assert.Equal(20, MatchTests.Info.mNetworkAINum);

		// Night set on the master instead of waiting out the day; nine animals removed the way dead ones are.
		MatchTests.Info.isNight = true;
		foreach (GameObject animal in Animals().Skip(11)) JBNetworkKit.mInstance.DestroyNetworkAIRPC(animal);
		Driver.Frame();
		NextSpawnTime();
		Assert.Equal(12, Animals().Length);
		Assert.Single(Animals(), a => a.name.StartsWith("Wolf"));
		NextSpawnTime();
		Assert.Equal(12, Animals().Length);
		Assert.Empty(Driver.Errors);
	}

	[Fact]
	public void AnAnimalPatrolsTakesTheCopsHitFleesAWolfBitesAndEachDiesIntoItsLoot()
	{
		MatchTests.EnterAsCopWithBob();
		RENetworkCharacter me = MatchTests.Me;
		Transform cop = me.transform;
		// Animals are put in front of the cop by the master's own spawn call: the joystick does not walk yet.
		GameObject pig = JBNetworkKit.mInstance.CreateNetworkAIItem("Pig", cop.position + cop.forward * 2.5f, Vector3.zero);
		NetWorkAIControl control = pig.GetComponent<NetWorkAIControl>();
		NetWorkAIProperty property = pig.GetComponent<NetWorkAIProperty>();
		Driver.Frame();

		MatchTests.Do("press Canvas(Game)/Button(Acttact)", "release Canvas(Game)/Button(Acttact)");
		Assert.Equal(120 - me.playerAttributes.damage, property.mBlood);

		Vector3 start = pig.transform.position;
		for (int i = 0; i < 250 && control.mState == AIState.Idle; i++) Driver.Frame();
		Assert.Equal(AIState.Patrol, control.mState);
		for (int i = 0; i < 250 && control.mState == AIState.Patrol; i++) Driver.Frame();
		Assert.Equal(AIState.Idle, control.mState);
		Assert.NotEqual(start, pig.transform.position);

		// Blood set on the master just above the flight band; the hits then come by the call the cop's
		// hit branch makes (the pig has walked off from where the cop looks). Each has an even chance.
		property.mBlood = 41;
		for (int i = 0; i < 30 && control.mState != AIState.Flee; i++) control.AIDamaged(new BossDamageArgs { damage = 1 });
		Assert.Equal(AIState.Flee, control.mState);
		Assert.Equal(Driver.LoadPrefab("Pig").GetComponent<UnityEngine.AI.NavMeshAgent>().speed * 5, pig.GetComponent<UnityEngine.AI.NavMeshAgent>().speed);

		control.AIDamaged(new BossDamageArgs { damage = 100 });
		Assert.Equal(AIState.Dead, control.mState);
		Assert.Contains("Meat", Drops());
		Driver.Run(1.9f);
		Assert.True(pig != null);
		Driver.Run(0.2f);
		Assert.True(pig == null);

		// A wolf 12 m ahead has the cop inside its trigger: it rushes, and bites for 16 less his 20% defense.
		GameObject wolf = JBNetworkKit.mInstance.CreateNetworkAIItem("Wolf", cop.position + cop.forward * 12f, Vector3.zero);
		NetWorkAIControl wolfControl = wolf.GetComponent<NetWorkAIControl>();
		for (int i = 0; i < 250 && me.playerAttributes.hp == 100; i++) Driver.Frame();
		Assert.Equal(AIState.Attack, wolfControl.mState);
		Assert.Equal(88, (int)me.playerAttributes.hp);

		// Back to idle with the cop still inside its trigger (so no new OnTriggerEnter), a hurt wolf goes for him.
		wolfControl.mState = AIState.Idle;
		wolfControl.AIDamaged(new BossDamageArgs { damage = 10 });
		Assert.Equal(AIState.Rush, wolfControl.mState);
		Assert.Same(me.gameObject, wolf.GetComponent<NetWorkAISeeker>().target);

		wolfControl.AIDamaged(new BossDamageArgs { damage = 90 });
		Assert.Equal(AIState.Dead, wolfControl.mState);
		Assert.Contains(Drops(), tag => tag == "Gem-Lv1" || tag == "Gem-Lv2" || tag == "Gem-Lv3");
		Assert.Empty(Driver.Errors);
	}

	[Fact]
	public void AWolfChasingAPlayerWhoLeavesTheRoomGivesUp()
	{
		MatchTests.EnterAsCopWithBob();
		Transform bob = GameObject.FindGameObjectsWithTag("NetworkPlayer").First(p => p.GetComponent<PhotonView>().owner?.name == "Bob").transform;
		GameObject wolf = JBNetworkKit.mInstance.CreateNetworkAIItem("Wolf", bob.position + bob.forward * 8f, Vector3.zero);
		NetWorkAIControl control = wolf.GetComponent<NetWorkAIControl>();
		for (int i = 0; i < 50 && control.mState == AIState.Idle; i++) Driver.Frame();
		Assert.Equal(AIState.Rush, control.mState);
		Assert.Same(bob.gameObject, wolf.GetComponent<NetWorkAISeeker>().target);

		MatchTests.Do("leave Bob", "wait 0.5");
		Assert.Equal(AIState.Idle, control.mState);
		Assert.Empty(Driver.Errors);
	}
}
