// The match scene "JBGame" (the name JBNetworkKit loads on joining a room) as its scene file holds it:
// the kept helpers, the room logic with the scene's PhotonView, the HUD and its managers (tips, messages,
// pause, bag, props bar, chest, task, vote, quick purchase, ads), the environment (light, sky, day and
// night sounds), the prison's floors, doors, secret passage, spy task triggers and animal spawn points,
// and the bag's character. Also the prefabs the match instantiates by name: the player, the global
// info, the two chests and the dropped prop. Places not given by the scripts' own positions
// (GameDataKit) are laid out plainly; art is missing, so models are bare renderers.
using System.Collections.Generic;
using ObveVo;
using StandIn;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static SceneKit;

public static partial class Scenes
{
	static void RegisterMatch()
	{
		// Registers the match builder under JBNetworkKit.gameSceneName rather than a literal, so
		// the scene the kit loads on joining a room and the builder stay under one name; the three
		// prefab names BuildMatch fetches with Driver.LoadPrefab must match the names registered
		// here.
		Driver.RegisterScene(JBNetworkKit.gameSceneName, BuildMatch);
		Driver.Prefab("NetworkPlayer(Clone)", NetworkPlayer);
		Driver.Prefab("JBNetworkGlobalInfo", () =>
		{
			GameObject info = new GameObject("JBNetworkGlobalInfo");
			// The PhotonView observes the JBNetworkGlobalInfo on the same object, so PUN includes
			// that component in the view's serialization; the view and the component live on one
			// object and are instantiated together.
			info.AddComponent<PhotonView>().ObservedComponents.Add(info.AddComponent<JBNetworkGlobalInfo>());
			return info;
		});
		// Both chest prefabs come from the one Chest builder and differ only in their object name,
		// e.g. "ChestPrefab2" yields a chest object named ChestPrefab2 with the same collider, lid
		// and view.
		Driver.Prefab("ChestPrefab1", () => Chest("ChestPrefab1"));
		Driver.Prefab("ChestPrefab2", () => Chest("ChestPrefab2"));
		Driver.Prefab("DropProp", () =>
		{
			GameObject prop = new GameObject("DropProp");
			// Only DropPropPrefab is observed by the view; AIPropDropControl, added next, is not
			// part of the view's serialization.
			prop.AddComponent<PhotonView>().ObservedComponents.Add(prop.AddComponent<DropPropPrefab>());
			prop.AddComponent<AIPropDropControl>();
			GameObject item = Node("Item", prop.transform);
			// The Item child holds the prop's REItemRenderer beside a plain MeshRenderer, apart
			// from the networked root.
			item.AddComponent<REItemRenderer>();
			item.AddComponent<MeshRenderer>();
			return prop;
		});
	}

	// Prefabs ---------------------------------------------------------------------------------------

	/// <summary>A player: motor, input, logic and network character, its camera, name sign, sounds,
	/// effects and model (first person puts the model under the weapon camera).</summary>
	static GameObject NetworkPlayer()
	{
		GameObject player = new GameObject("NetworkPlayer(Clone)");
		// Unity throws when a tag is set that the project's tag list does not define, so
		// "NetworkPlayer", like the other tags set in this class, has to exist there.
		player.tag = "NetworkPlayer";
		player.AddComponent<CharacterController>().radius = 0.3f;
		player.AddComponent<CharacterMotorCS>();
		player.AddComponent<MobileFPSInputController>();
		player.AddComponent<MobileMouseLook>();
		player.AddComponent<LadderPlayer>();
		player.AddComponent<JBPlayerLogic>();
		RENetworkCharacter character = player.AddComponent<RENetworkCharacter>();
		// The view observes only RENetworkCharacter; the motor, input, look, ladder and logic
		// components added above are not part of the view's serialization.
		player.AddComponent<PhotonView>().ObservedComponents.Add(character);

		GameObject camera = Node("MainCamera", player.transform);
		// Heights are relative to the player's origin: with the origin at y = 1 the camera sits at
		// 1.7, the name sign at 2.4 and the mesh root at 0.
		camera.transform.localPosition = new Vector3(0f, 0.7f, 0f);
		camera.AddComponent<Camera>();
		camera.AddComponent<MobileSmoothFollow>();
		// WeaponCamera is a child of MainCamera, so it moves and turns with it.
		Add<Camera>("WeaponCamera", camera.transform);

		PlayerSignLogic sign = Add<PlayerSignLogic>("SignNode", player.transform);
		sign.transform.localPosition = new Vector3(0f, 1.4f, 0f);
		sign.m_PlayerName = Node("Name", sign.transform);
		sign.m_PlayerNameTextMesh = sign.m_PlayerName.AddComponent<TextMesh>();
		sign.m_PlayerName.AddComponent<MeshRenderer>();
		sign.m_Team = Node("Team", sign.transform);
		sign.m_TeamMeshRenderer = sign.m_Team.AddComponent<MeshRenderer>();

		JBAudios audios = Add<JBAudios>("SoundNode", player.transform);
		audios.audioSource = audios.gameObject.AddComponent<AudioSource>();
		audios.audioSourceBeAttacked = audios.gameObject.AddComponent<AudioSource>();
		// GetFields returns the public fields of JBAudios; every one typed AudioClip is loaded
		// from "Audio/" plus its field name, so a field named X reads "Audio/X", and when no such
		// clip exists Resources.Load returns null and the field is set to null.
		foreach (System.Reflection.FieldInfo f in typeof(JBAudios).GetFields())
			if (f.FieldType == typeof(AudioClip)) f.SetValue(audios, Resources.Load<AudioClip>("Audio/" + f.Name));
		// The character reaches its sounds through the SoundNode object that holds JBAudios and
		// its two AudioSources.
		character.soundNode = audios.gameObject;

		// The four effect objects are children of the player made with false, and the character
		// holds them by field.
		character.fxBlood = Node("FX_Blood", player.transform, false);
		character.fxSprint = Node("FX_Sprint", player.transform, false);
		character.fxRage = Node("FX_Rage", player.transform, false);
		character.fxRecovery = Node("FX_Recovery", player.transform, false);

		character.meshNode = Node("MeshNode", player.transform).transform;
		character.meshNode.localPosition = new Vector3(0f, -1f, 0f);
		character.playerRender = Character(character.meshNode, "Renderer");
		// itemRender is read from the object Character returned; GetComponent gives null if that
		// object carries no REItemRenderer.
		character.itemRender = character.playerRender.GetComponent<REItemRenderer>();
		return player;
	}

	static GameObject Chest(string name)
	{
		GameObject chest = new GameObject(name);
		chest.tag = "Chest";
		// The box is 1 wide, 0.8 high and 0.7 deep around the chest's origin, the size players hit
		// when reaching the chest.
		chest.AddComponent<BoxCollider>().size = new Vector3(1f, 0.8f, 0.7f);
		// chestLid is the Lid child's object, the one holding the Animator, not the Animator
		// itself.
		chest.AddComponent<ChestPrefab>().chestLid = Add<Animator>("Lid", chest.transform).gameObject;
		// The chest's PhotonView observes nothing.
		chest.AddComponent<PhotonView>();
		return chest;
	}

	/// <summary>A bag, chest or props bar cell: button, logo, piece background and count.</summary>
	static ItemPrefab ItemCell(string name, Transform parent)
	{
		Button button = Add<Button>(name, parent);
		// The button is the cell's root and also its btn field, so clicks and the cell component
		// share one object; the bag, chest and props bar all use this shape.
		ItemPrefab cell = button.gameObject.AddComponent<ItemPrefab>();
		cell.btn = button;
		cell.logoImage = Add<Image>("Image(Logo)", button.transform);
		cell.pieceBg = Add<Image>("PieceBg", button.transform);
		cell.numText = Text("Num", button.transform);
		return cell;
	}

	// The scene -------------------------------------------------------------------------------------

	static void BuildMatch()
	{
		// The kept helpers are created before the room logic, the prison and the HUD that follow.
		XmlReader();
		new GameObject("JBNetworkKit").AddComponent<JBNetworkKit>();
		new GameObject("HeyzapManager").AddComponent<HeyzapManager>();
		new GameObject("SkinManager").AddComponent<SkinManager>();
		new GameObject("NotificationObserver").AddComponent<NotificationObserver>();

		GameObject audio = new GameObject("UIAudioManager");
		UIAudioManager audioManager = audio.AddComponent<UIAudioManager>();
		audioManager.audioSource = audio.AddComponent<AudioSource>();
		// Same reflection as the player's sounds: each public AudioClip field of UIAudioManager is
		// filled from "Audio/" plus the field's name.
		foreach (System.Reflection.FieldInfo f in typeof(UIAudioManager).GetFields())
			if (f.FieldType == typeof(AudioClip)) f.SetValue(audioManager, Resources.Load<AudioClip>("Audio/" + f.Name));

		// The scene's PhotonView carries the match's RPCs; JBRPC starts before the room logic uses it.
		GameObject rpc = new GameObject("JBRPC");
		rpc.AddComponent<JBRPC>();
		// A fixed view id gives the scene's PhotonView the same id on every client, so RPCs sent
		// through it reach the matching view everywhere.
		rpc.AddComponent<PhotonView>().viewID = 1;
		// JBLocalGlobalInfo is created here and passed to BuildPrison, which fills its two handle
		// lists.
		JBLocalGlobalInfo local = new GameObject("JBLocalGlobalInfo").AddComponent<JBLocalGlobalInfo>();
		JBRoomLogic room = new GameObject("JBRoomLogic").AddComponent<JBRoomLogic>();
		// These lookups use the names registered in RegisterMatch; if a name differs, the room
		// logic's prefab field comes back without the registered object.
		room.globalInfoPreab = Driver.LoadPrefab("JBNetworkGlobalInfo");
		room.chestPrefab1 = Driver.LoadPrefab("ChestPrefab1");
		room.chestPrefab2 = Driver.LoadPrefab("ChestPrefab2");

		FXManager fx = new GameObject("FXManager").AddComponent<FXManager>();
		// The effect prefabs are empty objects registered with a null name, so they are reached
		// only through FXManager's fields, not by name.
		fx.FX_bloodObj = Driver.Prefab(null, () => new GameObject("FX_Blood"));
		fx.FX_dustObj = Driver.Prefab(null, () => new GameObject("FX_Dust"));
		fx.FX_potionRageObj = Driver.Prefab(null, () => new GameObject("FX_PotionRage"));
		fx.FX_potionRecoveryObj = Driver.Prefab(null, () => new GameObject("FX_PotionRecovery"));
		// The Purchaser is set to QuickBuy for the match.
		new GameObject("Purchaser").AddComponent<Purchaser>().purchaseWay = Purchaser.PurchaseWay.QuickBuy;

		// Environment, then prison, then HUD; the prison step needs the JBLocalGlobalInfo made
		// above.
		BuildEnvironment();
		BuildPrison(local);
		BuildHud();
	}

	static void BuildEnvironment()
	{
		new GameObject("zhudengguang").AddComponent<Light>();
		EnviromentState state = new GameObject("EnviromentState").AddComponent<EnviromentState>();
		// The sky material is built from the procedural skybox shader found by name at run time.
		state.skyBox = new Material(Shader.Find("Skybox/Procedural"));
		state.sunFlarePrefab = Driver.Prefab(null, () => new GameObject("SunFlare"));

		EnviromentSoundDirector sound = new GameObject("EnviromentSoundDirector").AddComponent<EnviromentSoundDirector>();
		sound.starFlarePrefab = Driver.Prefab(null, () => new GameObject("StarFlare"));
		// Each group holds one looping source and one repeating one: birds loop and a seagull
		// sounds every 20 seconds by day; crickets loop and an owl sounds every 30 at night.
		sound.DaySound = new[] { Sound("DaySound(Birds)", sound.transform, true, 0f), Sound("DaySound(Seagull)", sound.transform, false, 20f) };
		sound.NightSound = new[] { Sound("NightSound(Crickets)", sound.transform, true, 0f), Sound("NightSound(Owl)", sound.transform, false, 30f) };
	}

	static GameObject Sound(string name, Transform parent, bool loop, float every)
	{
		GameObject go = Node(name, parent);
		// The clip is loaded by the object's own name, e.g. "DaySound(Birds)" reads
		// "Audio/Enviroment/DaySound(Birds)".
		go.AddComponent<AudioSource>().clip = Resources.Load<AudioClip>("Audio/Enviroment/" + name);
		EnviromentSoundControl control = go.AddComponent<EnviromentSoundControl>();
		control.isloop = loop;
		// Only non-looping sources get an interval; for looping ones the 0 passed is ignored and
		// timeCount keeps its default.
		if (!loop) control.timeCount = every;
		return go;
	}

	/// <summary>The prison: floors under the spawn points, cell doors with their handles, the way out,
	/// the spy task places, the animal spawn points, and the bag's showcase character.</summary>
	static void BuildPrison(JBLocalGlobalInfo local)
	{
		Transform prison = new GameObject("Prison").transform;
		// A box of height 1 centred at y = -0.5 puts the ground's top at y = 0, spanning x and z
		// from -200 to 200.
		Floor("Ground", prison, new Vector3(0f, -0.5f, 0f), new Vector3(400f, 1f, 400f));
		// The cell floors' tops are at 6.08 (5.58 + 0.5), covering x -20 to -14 on the left, 14 to
		// 20 on the right, and z -22 to 22, the row along which the doors stand.
		Floor("CellFloor(Left)", prison, new Vector3(-17f, 5.58f, 0f), new Vector3(6f, 1f, 44f));
		Floor("CellFloor(Right)", prison, new Vector3(17f, 5.58f, 0f), new Vector3(6f, 1f, 44f));
		// The start room's floor lies far off the prison, its top at y = -9.2 over a 30 by 30
		// square.
		Floor("StartRoomFloor", prison, new Vector3(1439.5f, -9.7f, 119f), new Vector3(30f, 1f, 30f));
		// The floors under the chest spots off the ground (the buildings are art; only their floors are kept).
		foreach (Vector3 p in new List<Vector3>(GameDataKit.chestOtherPos) { GameDataKit.chestGlovesPos, GameDataKit.chestHelicopterKeyPos })
			if (p.y < 0f || p.y > 1f) Floor("ChestFloor", prison, p - new Vector3(0f, 0.9f, 0f), new Vector3(4f, 1f, 4f));

		// One door per character of the synced handle status (29), each with a handle on both sides.
		Transform doors = Node("Doors", prison).transform;
		// The list is a copy of chestOtherPos with the gloves and helicopter key spots added; only
		// spots with y outside 0 to 1 get a floor, centred 0.9 below the spot so its top is 0.4
		// below it (a spot at y = 6 gets a top at 5.6).
		for (int i = 0; i < 29; i++)
		{
			// The first 15 doors go on the left and the other 14 on the right, 3 apart: door 1 is
			// at (-14, z -21), door 15 at (-14, 21), door 16 at (14, -21) and door 29 at (14, 18).
			float x = i < 15 ? -14f : 14f, z = -21f + (i % 15) * 3f;
			Transform door = Node("Door_" + (i + 1), doors).transform;
			door.localPosition = new Vector3(x, 1f, z);
			// The in-handle sits 0.3 outward toward its cell floor and the out-handle 0.3 toward
			// the middle (door 1: -14.3 and -13.7); both lists are filled in loop order, so entry
			// i in either belongs to Door_(i+1).
			local.handleInItemList.Add(Handle("HandleIn_" + (i + 1), doors, door, new Vector3(x + (x < 0 ? -0.3f : 0.3f), 1f, z), false));
			// Only the out-handles are built with handleActive true; every in-handle starts with
			// it false.
			local.handleOutItemList.Add(Handle("HandleOut_" + (i + 1), doors, door, new Vector3(x + (x < 0 ? 0.3f : -0.3f), 1f, z), true));
		}

		SecretPassageDirector passage = new GameObject("SecretPassageDirector").AddComponent<SecretPassageDirector>();
		// Spot places each passage object at a world position, and the director holds the sewer,
		// wire, plane door and office door objects by field.
		passage.sewerObstacleObj = Spot("SewerEntry", passage.transform, "SewerEntry", new Vector3(0f, 0.5f, 50f));
		passage.wireMessObj = Spot("WireMess", passage.transform, "WirePart", new Vector3(30f, 2f, 0f));
		passage.planeDoorObj = Spot("PlaneDoor", passage.transform, "PlaneDoor", new Vector3(60f, 2f, 30f));
		passage.copOfficeDoorObj = Spot("CopOfficeDoor", passage.transform, "CopOfficeDoor", new Vector3(0f, 1f, -10f));
		// The two ladder spots are tagged SetUpLadder and SetUpLadder2 and are not stored on the
		// director; the ladders they match are stored below.
		Spot("LadderSpot", passage.transform, "SetUpLadder", new Vector3(25f, 1f, -30f));
		Spot("LadderSpot2", passage.transform, "SetUpLadder2", new Vector3(-25f, 1f, -30f));
		passage.ladderObj = Spot("Ladder", passage.transform, "Ladder", new Vector3(25f, 3f, -31f), true);
		passage.ladder2Obj = Spot("Ladder2", passage.transform, "Ladder", new Vector3(-25f, 3f, -31f), true);
		// Both ladders are triggers that start inactive.
		passage.ladderObj.SetActive(false);
		passage.ladder2Obj.SetActive(false);
		Transform boat = Node("Boat", passage.transform).transform;
		// The boat is moved with a local position, but Spot sets world positions, so the sails and
		// rudder spots stay at their given world places; the board point, set locally, ends at
		// world z = -86, 6 behind the boat's origin.
		boat.localPosition = new Vector3(0f, 0f, -80f);
		Spot("SailsSpot", boat, "BoatSails", new Vector3(0f, 2f, -80f));
		Spot("RudderSpot", boat, "BoatRudder", new Vector3(0f, 1f, -83f));
		passage.sailsObj = Node("Sails", boat, false);
		passage.rudderObj = Node("Rudder", boat, false);
		passage.boatBoardPoint = Node("BoardPoint", boat).transform;
		passage.boatBoardPoint.localPosition = new Vector3(0f, 0f, -6f); // on deck, past the rudder
		Spot("PassageBook", passage.transform, "PassageBook", new Vector3(5f, 0.5f, 50f));

		// The spy tasks' places: entering one is what JBPlayerLogic checks by name; it clears its flag on
		// leaving the room around it ("library", "restaurant", "bathroom").
		Transform tasks = Node("SpyTasks", prison).transform;
		// Each room trigger encloses its task trigger: library spans x -13 to -3, y 0 to 4, z 20
		// to 30, while task_library spans x -11 to -5, y 0 to 3, z 22 to 28.
		Spot("library", tasks, "Untagged", new Vector3(-8f, 2f, 25f), true, new Vector3(10f, 4f, 10f));
		Spot("restaurant", tasks, "Untagged", new Vector3(8f, 2f, 25f), true, new Vector3(10f, 4f, 10f));
		Spot("bathroom", tasks, "Untagged", new Vector3(-8f, 2f, -25f), true, new Vector3(10f, 4f, 10f));
		Spot("task_library", tasks, "Untagged", new Vector3(-8f, 1.5f, 25f), true, new Vector3(6f, 3f, 6f));
		Spot("task_restaurant", tasks, "Untagged", new Vector3(8f, 1.5f, 25f), true, new Vector3(6f, 3f, 6f));
		Spot("task_bathroom", tasks, "Untagged", new Vector3(-8f, 1.5f, -25f), true, new Vector3(6f, 3f, 6f));
		// task_playground has no room trigger around it.
		Spot("task_playground", tasks, "Untagged", new Vector3(0f, 1.5f, 45f), true, new Vector3(10f, 3f, 6f));

		NetWorkAIGenerate animals = new GameObject("NetWorkAIGenerate").AddComponent<NetWorkAIGenerate>();
		// AIPositions is the generator's own transform, so its children are the spawn points.
		animals.AIPositions = animals.transform;
		for (int i = 0; i < 4; i++)
			Node("AIPosition_" + (i + 1), animals.transform).transform.position = new Vector3(i < 2 ? -40f : 40f, 1f, i % 2 == 0 ? -40f : 40f);

		GameObject inBag = new GameObject("PlayerInBag");
		// The bag's showcase character stands at y = -500, well below the ground's top at 0.
		inBag.transform.position = new Vector3(0f, -500f, 0f);
		inBag.AddComponent<PlayerInBagRotate>();
		CharacterManagerInBag bagCharacter = inBag.AddComponent<CharacterManagerInBag>();
		bagCharacter.pRenderer = Character(inBag.transform, "Renderer");
		// As with the player, iRenderer comes from the object Character returned and is null if
		// that object has no REItemRenderer.
		bagCharacter.iRenderer = bagCharacter.pRenderer.GetComponent<REItemRenderer>();

		new GameObject("PatrolShip").AddComponent<testween>().transform.position = new Vector3(100f, -1f, 0f);
	}

	static void Floor(string name, Transform parent, Vector3 center, Vector3 size)
	{
		BoxCollider floor = Add<BoxCollider>(name, parent);
		// The position is a world position and the collider keeps its default centre, so the box
		// is centred on it with the given full size.
		floor.transform.position = center;
		floor.size = size;
	}

	static GameObject Handle(string name, Transform parent, Transform door, Vector3 position, bool active)
	{
		GameObject go = Spot(name, parent, "DoorHandle", position);
		go.transform.rotation = Quaternion.LookRotation(position - door.position); // facing its side of the door
		// The handle is a solid unit box tagged DoorHandle, with the door it belongs to and an
		// inner Handle object held by its HandleItemManager.
		HandleItemManager handle = go.AddComponent<HandleItemManager>();
		handle.handleActive = active;
		handle.handleObj = Node("Handle", go.transform);
		handle.door = door;
		return go;
	}

	/// <summary>A tagged object the players hit or walk into: a box collider at a world position.</summary>
	static GameObject Spot(string name, Transform parent, string tag, Vector3 position, bool trigger = false, Vector3? size = null)
	{
		BoxCollider box = Add<BoxCollider>(name, parent);
		box.gameObject.tag = tag;
		// The tag is set on the collider's object and the position is world space; with no size
		// given the box is 1 by 1 by 1, and without trigger it is solid.
		box.transform.position = position;
		box.isTrigger = trigger;
		box.size = size ?? Vector3.one;
		return box.gameObject;
	}

	// The HUD ---------------------------------------------------------------------------------------

	static void BuildHud()
	{
		// All HUD managers are created up front so the panel builders below can wire buttons to
		// their methods and fill their fields.
		UIGameManager game = new GameObject("UIGameManager").AddComponent<UIGameManager>();
		UIMessageManager messages = new GameObject("UIMessageManager").AddComponent<UIMessageManager>();
		UIPauseDirector pause = new GameObject("UIPauseDirector").AddComponent<UIPauseDirector>();
		UIBagSystem bag = new GameObject("UIBagSystem").AddComponent<UIBagSystem>();
		UIPropsBarDirector bar = new GameObject("UIPropsBarDirector").AddComponent<UIPropsBarDirector>();
		UIChestManager chest = new GameObject("UIChestManager").AddComponent<UIChestManager>();
		UITaskManager task = new GameObject("UITaskManager").AddComponent<UITaskManager>();
		UIVoteManager vote = new GameObject("UIVoteManager").AddComponent<UIVoteManager>();
		UIQuickPurchaseManager quick = new GameObject("UIQuickPurchaseManager").AddComponent<UIQuickPurchaseManager>();
		UIUnityAdsInGame ads = new GameObject("UIUnityAdsInGame").AddComponent<UIUnityAdsInGame>();

		// One item cell prefab, registered with a null name, serves both the chest grid and the
		// bag.
		GameObject itemPrefab = Driver.Prefab(null, () => ItemCell("ItemPrefab", null).gameObject);
		Transform canvas = new GameObject("Canvas(Game)").transform;
		canvas.gameObject.AddComponent<IphoneXUIAdapt>();
		// The HUD's own orthographic camera is the scene's main camera: JoystickHide maps touches with it.
		Camera hudCamera = Add<Camera>("UICamera", null);
		hudCamera.gameObject.tag = "MainCamera";
		hudCamera.orthographic = true;

		// Always on screen: role, messages, the controls and the HUD buttons.
		game.roleText = Text("Text(Role)", canvas);
		game.roleText.gameObject.tag = "UITopLeftNode";
		messages.systemMsgText = Text("Text(SystemMsg)", canvas);
		messages.chatMsgText = Text("Text(ChatMsg)", canvas);
		messages.popParentPlay = Node("PopParent(Play)", canvas);
		// The attack and jump controls are EventTriggers with no entries added here.
		Add<EventTrigger>("Button(Acttact)", canvas).gameObject.tag = "UIBottomRightNode";
		Add<EventTrigger>("Button(Jump)", canvas);
		GameObject stick = Node("JoystickArea", canvas);
		stick.tag = "UIBottomLeftNode";
		Add<Image>("Backgrounds", stick.transform);
		Add<Image>("Joystick", stick.transform);
		stick.AddComponent<JoystickHide>();
		Button("Button(Pause)", canvas, pause.PauseBtnPressed).gameObject.tag = "UITopRightNode";
		Button("Button(Bag)", canvas, bag.OnBagOpenBtnPressed);
		// The cop/spy card button uses the same handler as the bag button.
		game.copSpyCardTipButtonNode = Button("Button(CopSpyCard)", canvas, bag.OnBagOpenBtnPressed).gameObject;
		ads.adsBtn = Button("Button(Ads)", canvas, ads.AdsBtnPressed).gameObject;
		vote.seekVoteBtnObj = Button("Button(SeekVote)", canvas, vote.SeekVoteBtnPressed).gameObject;
		game.damageScreenLogo = Node("Image(Damage)", canvas, false);
		// Each potion cooldown is a background image returned by PotionCd plus a foreground child
		// handed back through the out parameter.
		game.sprintPotionCdImage = PotionCd("Image(SprintCd)", canvas, out game.sprintPotionCdImageFg);
		game.ragePotionCdImage = PotionCd("Image(RageCd)", canvas, out game.ragePotionCdImageFg);
		game.recoveryPotionCdImage = PotionCd("Image(RecoveryCd)", canvas, out game.recoveryPotionCdImageFg);

		// The props bar: six cells, each with its selection mark; choosing a cell passes its index.
		Transform props = Node("PropsBar", canvas).transform;
		props.gameObject.tag = "UIBottomNode";
		bar.propBarItemArray = new ItemPrefab[6];
		bar.propBarSelectLogoArray = new GameObject[6];
		// Each cell gets its select mark as a child; both arrays have six entries, filled in the
		// same order.
		for (int i = 0; i < 6; i++)
		{
			bar.propBarItemArray[i] = ItemCell("PropItem_" + (i + 1), props);
			// A persistent int listener stores the value given at registration, so PropItem_3
			// calls PropBarItemPressed(2).
			UnityEventTools.AddIntPersistentListener(bar.propBarItemArray[i].btn.onClick, bar.PropBarItemPressed, i);
			bar.propBarSelectLogoArray[i] = Node("Select", bar.propBarItemArray[i].transform, false);
		}

		task.taskNode = Node("Task", canvas, false);
		task.taskText = Text("Text(Task)", task.taskNode.transform);
		task.taskTimeText = Text("Text(TaskTime)", task.taskNode.transform);

		// The panels that pop up in the middle of the screen.
		Transform center = Node("Center", canvas).transform;
		center.gameObject.AddComponent<IphoneXUIAdaptCenterNode>();
		game.tipNode = Node("Tip", center, false);
		game.tipText = Text("Text(Tip)", game.tipNode.transform);
		Button("Button(OK)", game.tipNode.transform, game.CloseTipNode);
		game.generalTipNode = Node("GeneralTip", center, false);
		game.generalTipText = Text("Text(GeneralTip)", game.generalTipNode.transform);
		// The general tip button gets no handler here; its text is a child the game manager holds.
		game.generalTipBtn = Button("Button(General)", game.generalTipNode.transform);
		game.generalTipBtnText = Text("Text", game.generalTipBtn.transform);
		Button("Button(Close)", game.generalTipNode.transform, game.CloseGeneralTipNode);
		game.gameOverNode = Node("GameOver", center, false);
		game.gameoverReasonText = Text("Text(Reason)", game.gameOverNode.transform);
		game.gameOverWinObj = Node("Win", game.gameOverNode.transform, false);
		game.gameOverLoseObj = Node("Lose", game.gameOverNode.transform, false);
		Button("Button(Quit)", game.gameOverNode.transform, game.QuitBtnPressed);
		game.dieNode = Node("Die", center, false);
		game.dieCountdownText = Text("Text(Countdown)", game.dieNode.transform);

		chest.chestNode = Node("Chest", center, false);
		chest.chestGrid = Node("ChestGrid", chest.chestNode.transform);
		chest.itemPrefab = itemPrefab;
		Button("Button(Close)", chest.chestNode.transform, chest.CloseChestBtnPressed);
		// The open chest panel is also one of UIMessageManager's pop parents, beside the play node
		// and the bag and card-use nodes.
		messages.popParentChest = chest.chestNode;

		vote.voteNode = Node("Vote", center, false);
		vote.voteTitleText = Text("Text(Title)", vote.voteNode.transform);
		vote.voteGrid = Node("VoteGrid", vote.voteNode.transform);
		// A vote row is a button with one Text child, registered with a null name and held by the
		// vote manager.
		vote.votePlayerItemPrefab = Driver.Prefab(null, () => { Button b = Button("VotePlayerItem", null); Text("Text", b.transform); return b.gameObject; });
		Button("Button(Close)", vote.voteNode.transform, vote.CloseVoteNodeBtnPressed);

		messages.popMsgPrefab = Driver.Prefab(null, () =>
		{
			UIPopMsgPrefab pop = new GameObject("PopMsg").AddComponent<UIPopMsgPrefab>();
			pop.msgText = Text("Text", pop.transform);
			return pop.gameObject;
		});

		// The quick purchase panels go under the centre node; pause and bag go on the canvas, and
		// the pause builder also needs the game manager.
		BuildQuickPurchase(quick, center);
		BuildPause(pause, game, canvas);
		BuildBag(bag, messages, itemPrefab, canvas);
	}

	static Image PotionCd(string name, Transform parent, out Image fg)
	{
		// The background is created with false and holds the foreground as its child.
		Image back = Add<Image>(name, parent, false);
		fg = Add<Image>("Image(Fg)", back.transform);
		return back;
	}

	static void BuildQuickPurchase(UIQuickPurchaseManager quick, Transform center)
	{
		// All three purchase panels close through the same handler.
		quick.quickPuchaseMasterNode = Node("QuickPurchase(Master)", center, false);
		quick.masterTipText = Text("Text(Tip)", quick.quickPuchaseMasterNode.transform);
		Button("Button(Buy)", quick.quickPuchaseMasterNode.transform, quick.MasterBuyBtnPressed);
		Button("Button(Close)", quick.quickPuchaseMasterNode.transform, quick.CloseQuickPurchaseNodeBtnPressed);

		quick.quickPuchaseGemNode = Node("QuickPurchase(Gem)", center, false);
		quick.gemTipText = Text("Text(Tip)", quick.quickPuchaseGemNode.transform);
		Button("Button(Buy)", quick.quickPuchaseGemNode.transform, quick.GemBuyBtnPressed);
		Button("Button(BuyCombined)", quick.quickPuchaseGemNode.transform, quick.GemCombinedBuyBtnPressed);
		Button("Button(Close)", quick.quickPuchaseGemNode.transform, quick.CloseQuickPurchaseNodeBtnPressed);

		quick.twoItemNode = Node("QuickPurchase(TwoItem)", center, false);
		Transform two = quick.twoItemNode.transform;
		quick.twoItemTipText = Text("Text(Tip)", two);
		quick.item1NameText = Text("Text(Item1Name)", two);
		quick.item1PriceText = Text("Text(Item1Price)", two);
		Button("Button(BuyItem1)", two, quick.Item1BuyBtnPressed);
		quick.item2NameText = Text("Text(Item2Name)", two);
		quick.item2PriceText = Text("Text(Item2Price)", two);
		Button("Button(BuyItem2)", two, quick.Item2BuyBtnPressed);
		Button("Button(Close)", two, quick.CloseQuickPurchaseNodeBtnPressed);

		// The loading node gets no children here.
		quick.loadingNode = Node("Loading", center, false);
	}

	static void BuildPause(UIPauseDirector pause, UIGameManager game, Transform canvas)
	{
		pause.pauseNode = Node("Pause", canvas, false);
		Transform p = pause.pauseNode.transform;
		ToggleGroup menu = Add<ToggleGroup>("Menu", p);
		// Both menu toggles share one group and one handler; Lobby starts on, the Lobby node is
		// built without false and the Setting node with it.
		Toggle("Toggle(Lobby)", menu.transform, true, pause.MenuToggleValueChanged, menu);
		Toggle("Toggle(Setting)", menu.transform, false, pause.MenuToggleValueChanged, menu);
		Button("Button(Back)", p, pause.BackBtnPressed);
		Button("Button(Quit)", p, pause.QuitBtnPressed);

		pause.lobbyNode = Node("Lobby", p);
		pause.roomNameText = Text("Text(RoomName)", pause.lobbyNode.transform);
		pause.roomPlayerNumText = Text("Text(PlayerNum)", pause.lobbyNode.transform);
		pause.copNameText = Text("Text(Cop)", pause.lobbyNode.transform);
		pause.robberNameText = Text("Text(Robbers)", pause.lobbyNode.transform);
		pause.spyNameText = Text("Text(Spy)", pause.lobbyNode.transform);

		pause.settingNode = Node("Setting", p, false);
		Transform s = pause.settingNode.transform;
		pause.settingMusicToggle = Toggle("Toggle(Music)", s, true, pause.SettingMusicChanged);
		pause.settingSoundToggle = Toggle("Toggle(Sound)", s, true, pause.SettingSoundFxChanged);
		Toggle("Toggle(FirstView)", s, true, pause.SettingViewChanged);
		// The face-cam toggle is held by both the pause director and, through its object, the game
		// manager.
		pause.settingFaceCamToggle = Toggle("Toggle(FaceCam)", s, false, pause.SettingEveryplayCamChanged);
		game.everyplayToggleObj = pause.settingFaceCamToggle.gameObject;
	}

	/// <summary>The bag: equipment (handbook grids, ranks, enable/equip/upgrade), goods (bag and
	/// warehouse grids), synthesis (slots, grids, result), the card-use panel and the map.</summary>
	static void BuildBag(UIBagSystem bag, UIMessageManager messages, GameObject itemPrefab, Transform canvas)
	{
		// The bag uses the same item prefab as the chest, and its node is also UIMessageManager's
		// bag pop parent.
		bag.itemPrefab = itemPrefab;
		bag.bagNode = Node("Bag", canvas, false);
		Transform b = bag.bagNode.transform;
		messages.popParentBag = bag.bagNode;
		Button("Button(Close)", b, bag.OnBagCloseBtnPressed);
		ToggleGroup tabs = Add<ToggleGroup>("Tabs", b);
		// Equip starts on and its node is built without false, while the goods and synthesis nodes
		// are built with it.
		Toggle("Toggle(Equip)", tabs.transform, true, bag.OnTabToggleValueChanged, tabs);
		Toggle("Toggle(Goods)", tabs.transform, false, bag.OnTabToggleValueChanged, tabs);
		bag.synthesizeToggle = Toggle("Toggle(Synthesize)", tabs.transform, false, bag.OnTabToggleValueChanged, tabs);

		bag.equipNode = Node("Equip", b);
		Transform e = bag.equipNode.transform;
		ToggleGroup kinds = Add<ToggleGroup>("EquipTabs", e);
		// Weapon starts on, and only the weapon scroll view is built without false among the four
		// kinds.
		Toggle("Toggle(Weapon)", kinds.transform, true, bag.OnEquipTabToggleValueChanged, kinds);
		Toggle("Toggle(Armor)", kinds.transform, false, bag.OnEquipTabToggleValueChanged, kinds);
		Toggle("Toggle(Cape)", kinds.transform, false, bag.OnEquipTabToggleValueChanged, kinds);
		Toggle("Toggle(Pet)", kinds.transform, false, bag.OnEquipTabToggleValueChanged, kinds);
		bag.weaponScrollView = Node("WeaponScrollView", e);
		bag.weaponGrid = Node("WeaponGrid", bag.weaponScrollView.transform);
		bag.armorScrollView = Node("ArmorScrollView", e, false);
		bag.armorGrid = Node("ArmorGrid", bag.armorScrollView.transform);
		bag.capeScrollView = Node("CapeScrollView", e, false);
		bag.capeGrid = Node("CapeGrid", bag.capeScrollView.transform);
		bag.petScrollView = Node("PetScrollView", e, false);
		bag.petGrid = Node("PetGrid", bag.petScrollView.transform);
		bag.pieceInstructionText = Text("Text(PieceInstruction)", e);
		bag.enableBtn = Button("Button(Enable)", e, bag.OnEnableBtnPressed);
		bag.equipBtn = Button("Button(Equip)", e, bag.EquipBtnPressed);
		bag.upgradeBtn = Button("Button(Upgrade)", e, bag.OnUpgradeBtnPressed);
		Button("Button(Smelt)", e, bag.OnSmeltBtnPressed);
		Button("Button(Recover)", e, bag.RecoverBtnPressed);
		bag.handbookRankToggleNode = Node("RankToggles", e, false);
		ToggleGroup ranks = bag.handbookRankToggleNode.AddComponent<ToggleGroup>();
		for (int i = 0; i < 4; i++)
		{
			// The four rank arrays are indexed but not created here, so UIBagSystem must already
			// hold each with at least four entries.
			bag.handbookRankToggle[i] = Toggle("Rank_" + (i + 1), ranks.transform, false, bag.HandbookRankToggleValueChanged, ranks);
			bag.handbookRankLogo[i] = Add<Image>("Image(Logo)", bag.handbookRankToggle[i].transform);
			bag.handbookRankEquipLogo[i] = Add<Image>("EquipLogo", bag.handbookRankToggle[i].transform, false);
			bag.handbookRankTitle[i] = Text("Title", bag.handbookRankToggle[i].transform);
		}

		bag.goodsNode = Node("Goods", b, false);
		bag.goodsInstructionText = Text("Text(GoodsInstruction)", bag.goodsNode.transform);
		bag.bagGrid = Node("BagGrid", Node("BagScrollView", bag.goodsNode.transform).transform);
		bag.warehouseGrid = Node("WarehouseGrid", Node("WarehouseScrollView", bag.goodsNode.transform).transform);

		bag.synthesizeNode = Node("Synthesize", b, false);
		Transform y = bag.synthesizeNode.transform;
		ToggleGroup sources = Add<ToggleGroup>("SyntheTabs", y);
		Toggle("Toggle(SyntheGoods)", sources.transform, true, bag.OnSynthesizeTabToggleValueChanged, sources);
		bag.syntheHandbookToggle = Toggle("Toggle(SyntheHandbook)", sources.transform, false, bag.OnSynthesizeTabToggleValueChanged, sources);
		bag.syntheBagScrollView = Node("SyntheBagScrollView", y);
		bag.syntheBagGrid = Node("SyntheBagGrid", bag.syntheBagScrollView.transform);
		bag.syntheWarehouseGrid = Node("SyntheWarehouseGrid", bag.syntheBagScrollView.transform);
		bag.handbookScrollView = Node("HandbookScrollView", y, false);
		bag.handbookGrid = Node("HandbookGrid", bag.handbookScrollView.transform);
		ToggleGroup slots = Add<ToggleGroup>("SynItems", y);
		// With allowSwitchOff the group lets every synthesis slot be off at once.
		slots.allowSwitchOff = true;
		for (int i = 0; i < 4; i++)
		{
			Toggle slot = Toggle("SynItem_" + (i + 1), slots.transform, false, bag.SynthesizeItemToggleValueChanged, slots);
			SynthesizeItemPrefab item = slot.gameObject.AddComponent<SynthesizeItemPrefab>();
			item.logoImage = Add<Image>("Image(Logo)", slot.transform);
			// A press on the chosen slot gives its item back (the toggle itself does not change).
			EventTrigger.Entry press = new EventTrigger.Entry { eventID = EventTriggerType.PointerDown };
			// The persistent object listener stores the slot's Toggle, so
			// SynthesizeItemToggleClick is called with the slot that was pressed.
			UnityEventTools.AddObjectPersistentListener(press.callback, bag.SynthesizeItemToggleClick, slot);
			slot.gameObject.AddComponent<EventTrigger>().triggers.Add(press);
			// synItemToggleArray is indexed but not created here and needs at least four entries.
			bag.synItemToggleArray[i] = slot.gameObject;
		}
		bag.synthesizeBtn = Button("Button(Synthesize)", y, bag.SynthesizeBtnPressed);
		bag.resultNameText = Text("Text(ResultName)", y);
		bag.resultImage = Add<Image>("Image(Result)", y);

		bag.cardUseNode = Node("CardUse", b, false);
		messages.popParentUseCardNode = bag.cardUseNode;
		bag.cardUseText = Text("Text(CardUse)", bag.cardUseNode.transform);
		bag.cardUseToggleGroup = Add<ToggleGroup>("CardUseGrid", bag.cardUseNode.transform);
		// The card-use grid is the ToggleGroup's own object, where the card-use toggles are
		// placed.
		bag.cardUseGrid = bag.cardUseToggleGroup.gameObject;
		bag.cardUseItemPrefab = Driver.Prefab(null, () =>
		{
			Toggle t = Add<Toggle>("CardUseItem", null);
			CardUseItemPrefab card = t.gameObject.AddComponent<CardUseItemPrefab>();
			card.logoImage = Add<Image>("Image(Logo)", t.transform);
			card.numText = Text("Num", t.transform);
			return t.gameObject;
		});
		Button("Button(Use)", bag.cardUseNode.transform, bag.CardUseBtnPressed);
		Button("Button(Close)", bag.cardUseNode.transform, bag.CloseCardUseNodeBtnPressed);

		// The map thumbnail node starts with only its close button.
		bag.mapThumbnailTipNode = Node("MapThumbnail", b, false);
		Button("Button(Close)", bag.mapThumbnailTipNode.transform, bag.CloseMapThumbnailTipNode);
	}
}
