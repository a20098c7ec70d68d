// The match's animals: the prefabs "Chicken", "Pig" and "Wolf" that NetWorkAIGenerate has JBNetworkKit
// instantiate by name at the scene's spawn points. Each is a network object steered by the master: its
// synced data (NetWorkAIProperty, observed by the PhotonView), the agent and the seeker that walk it, the
// state machine (NetWorkAIControl, which sets the kind, the blood and the "AI" tag itself), its voice,
// the model with its Animator and animation events, the skin it flashes red on a hit, and the fire
// point its bite is cast from. Art is missing: the model is a bare renderer.
using StandIn;
using UnityEngine;
using UnityEngine.AI;
using static SceneKit;

public static partial class Scenes
{
	static void RegisterAnimals()
	{
		foreach (string name in new[] { "Chicken", "Pig", "Wolf" })
			Driver.Prefab(name, () => Animal(name));
	}

	static GameObject Animal(string name)
	{
		GameObject animal = new GameObject(name);
		animal.AddComponent<CharacterController>();
		animal.AddComponent<NavMeshAgent>();
		NetWorkAIProperty property = animal.AddComponent<NetWorkAIProperty>();
		animal.AddComponent<PhotonView>().ObservedComponents.Add(property);
		animal.AddComponent<NetWorkAISeeker>();
		NetWorkAIControl control = animal.AddComponent<NetWorkAIControl>();
		animal.AddComponent<NetWorkAIBase>();
		animal.AddComponent<AudioSource>();

		GameObject model = Node("Model", animal.transform);
		control.mAnimator = model.AddComponent<Animator>();
		model.AddComponent<NetWorkAnimationEvent>();
		Add<SkinnedMeshRenderer>("Mesh", model.transform);

		// The bite's ray starts in front of the body, outside its own capsule.
		control.FirePoint = Node("FirePoint", animal.transform).transform;
		control.FirePoint.localPosition = new Vector3(0f, 0f, 0.6f);
		return animal;
	}
}
