/*
 * Runs the owning client's player actions: melee and bow attacks, incoming damage and death,
 * hunger scaling, potion buffs and spy task zones. Update fires UpdateAttack every 0.4 seconds on
 * the owned character; it raycasts from the screen centre and branches on the hit object's tag,
 * while arrows reach ArrowTouchEvent with the object they struck. Damage arrives through the
 * "BeDamaged" notification, and role and respawn notifications reset the base attributes. The
 * initial* fields hold those bases, AttributesAddition scales them by hungerFactor and re-adds
 * active potion bonuses, and PotionTimer later removes each bonus when its time runs out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using ObveVo;

/// <summary>
/// Awake must run before Start, because Start subscribes through networkCharacter, which Awake
/// fetches from the same GameObject.
/// </summary>
public class JBPlayerLogic : MonoBehaviour
{
	/// <summary>
	/// Sibling component that holds the photon view, player state, attributes, audio and renderers;
	/// nearly every method reads or writes through it.
	/// </summary>
	private RENetworkCharacter networkCharacter;

	/// <summary>
	/// Child object named "MainCamera"; its Camera gives the screen-centre ray origin and its
	/// forward gives the attack direction.
	/// </summary>
	private GameObject mainCamera;

	private WeaponType curWeaponType;

	/// <summary>
	/// Seconds between attack checks; attackCheckTime accumulates frame time toward it.
	/// </summary>
	private float attackCheckCycleTime = 0.4f;
	private float attackCheckTime;
	
	/// <summary>
	/// The motor gives the grounded test that ends auto-move, and the fall-damage switch; the
	/// controller applies the auto-move displacement.
	/// </summary>
	private CharacterMotorCS mCharacterMotorCS;
	private CharacterController mCharacterController;

	/// <summary>
	/// Only ever set to true, so a spy's death drops the purse at most once per lifetime of this
	/// component.
	/// </summary>
	private bool spyHasDeadOnce = false;

	/// <summary>
	/// Base values for the current role, set in OnRespawn and OnAllocatePlayerRole; hunger scaling
	/// and potion removal always recompute from these rather than from the live attributes.
	/// </summary>
	public int initialDamage;
	public int initialSpeed;
	public int initialDefense;

	/// <summary>
	/// Seconds since AutoMove started; Update uses it to flatten the push after one second and to
	/// stop it after four.
	/// </summary>
	private float AutoMoveTimer;
	/// <summary>
	/// Velocity in units per second; Update multiplies it by frame time before passing it to
	/// CharacterController.Move.
	/// </summary>
	private Vector3 AutoMovement = Vector3.zero;
	private bool isAutoMove;

	/// <summary>
	/// Fraction from 0.1 to 1 that scales hunger, damage and speed; eating raises it,
	/// HungerValueReduce lowers it, and a non-cop death resets it to 1.
	/// </summary>
	public float hungerFactor = 1f;
	public int initialHunger = 100;
	/// <summary>
	/// Set while the Eat state is checked in UpdateAttack and read when the eat animation ends; -1
	/// means no food slot has been recorded yet.
	/// </summary>
	private string curFoodTag = string.Empty;
	private int curFoodIndex = -1;

	/// <summary>
	/// Sprint adds 30 speed for 60 seconds; sprintTime counts up and is reset to 0 when the effect
	/// ends.
	/// </summary>
	public bool isSprintActive = false;
	private float sprintTime;
	private float sprintTimeCycle = 60f;
	private int sprintDeltaValue = 30;
	private int speedMaxValue = 110;
	
	/// <summary>
	/// Rage adds 30 damage, 20 speed and 20 defense for 120 seconds.
	/// </summary>
	public bool isRageActive = false;
	private float rageTime;
	private float rageTimeCycle = 120f;
	private int rageDeltaValue = 30;
	private int rageSprintDeltaValue = 20;
	private int rageDefenseDeltaValue = 20;

	/// <summary>
	/// Recovery heals 5 hp every 2 seconds, with the hp capped at 100, for 180 seconds;
	/// recoveryDeltaTime counts toward the next heal.
	/// </summary>
	public bool isRecoveryActive = false;
	private float recoveryTime;
	private float recoveryTimeCycle = 180f;
	private float recoveryDeltaTime;
	private float recoveryDeltaTimeCycle = 2f;
	private int recoveryDeltaValue = 5;

	/// <summary>
	/// Set by spy-only trigger zones in OnTriggerEnter and cleared in OnTriggerExit.
	/// </summary>
	public bool isInLibrary = false;
	public bool isInRestaurant = false;
	public bool isInBathroom = false;

	void Awake()
	{
		networkCharacter = this.GetComponent<RENetworkCharacter>();

		mainCamera = this.transform.Find("MainCamera").gameObject;

		mCharacterMotorCS = GetComponent<CharacterMotorCS>();
		mCharacterController = GetComponent<CharacterController>();
	}

	/// <summary>
	/// OnAnimationFinished handles the end of eat and bow clips; the four notification names are
	/// routed to the handlers below.
	/// </summary>
	void Start()
	{
		networkCharacter.playerRender.OnAnimationFinished += OnAnimationFinished;
		NotificationObserver.mInstance.AddEventHandler("AttackStartEvent",OnAttackStart);
		NotificationObserver.mInstance.AddEventHandler("BeDamaged",OnBeDamaged);
		NotificationObserver.mInstance.AddEventHandler("Respawn",OnRespawn);
		NotificationObserver.mInstance.AddEventHandler("AllocatePlayerRole",OnAllocatePlayerRole);
	}
	/// <summary>
	/// Only the owned character runs attack checks; auto-move and potion timers run on every client
	/// that has this component.
	/// </summary>
	void Update()
	{
		// For example, after 0.1 + 0.2 + 0.15 seconds the total is 0.45, which is above 0.4, so
		// UpdateAttack runs and the counter restarts from zero.
		if(networkCharacter.photonView.isMine)
		{
			attackCheckTime += Time.deltaTime;
			if(attackCheckTime > attackCheckCycleTime)
			{
				attackCheckTime = 0f;
				UpdateAttack();
			}
		}

		if(isAutoMove)
		{
			// Auto-move ends once the character is grounded after its first pushed frame. Movement
			// for that frame is still applied, but with a zeroed vector.
			if(mCharacterMotorCS.grounded && AutoMoveTimer > 0f)
			{
				isAutoMove = false;
				AutoMoveTimer = 0;
				AutoMovement = Vector3.zero;
			}

			// Move takes a displacement, so the velocity is scaled by frame time; at 60 fps a push
			// of (0, 6, 3) moves the character (0, 0.1, 0.05) this frame.
			mCharacterController.Move(AutoMovement * Time.deltaTime);

			AutoMoveTimer += Time.deltaTime;
			// This window is one frame wide, so the vertical part is zeroed once, on the first
			// frame at or past one second, and the push goes on horizontally only.
			if(AutoMoveTimer >= 1f && AutoMoveTimer < 1f + Time.deltaTime)
			{
				AutoMovement = new Vector3(AutoMovement.x, 0f, AutoMovement.z);
			}

			// Hard stop in case the character never lands.
			if(AutoMoveTimer > 4f)
			{
				isAutoMove = false;
				AutoMoveTimer = 0;
				AutoMovement = Vector3.zero;
			}
		}

		PotionTimer();
	}

	/// <summary>
	/// Starts a timed push with the given velocity; fall damage is switched off for 8 seconds so
	/// the landing causes no damage.
	/// </summary>
	public void AutoMove(Vector3 Movement)
	{
		isAutoMove = true;
		AutoMovement = Movement;

		mCharacterMotorCS.CalFallDamage = false;
		StartCoroutine(RecoverCalFallDamage(8f));
	}

	/// <summary>
	/// Waits the given delay, then turns fall damage back on and sets lastFallTime to now, so the
	/// fall time is counted again from this moment.
	/// </summary>
	IEnumerator RecoverCalFallDamage(float delay)
	{
		yield return new WaitForSeconds(delay);
		mCharacterMotorCS.CalFallDamage = true;
		mCharacterMotorCS.lastFallTime = Time.time;
	}
		
	void OnAnimationFinished(AnimatorType type)
	{
		// Another player's clips end here too; his own client eats and shoots for him.
		if(!networkCharacter.photonView.isMine)
		{
			return;
		}
		string curWeaponTag = UserdataController.GetCurWeaponTag();
		switch(type)
		{
			// curFoodIndex and curFoodTag were set by UpdateAttack while the Eat state was active,
			// so one food item is used only if that prop-bar slot still has a count above zero.
			// Bread adds 10 to hunger (+0.1 factor) and meat adds 20; either way one item is
			// removed.
			case AnimatorType.EAT:
				if(UIPropsBarDirector.mInstance.propBarDataArray[curFoodIndex].num > 0)
				{
					if(curFoodTag == "Bread")
					{
						HungerValueAdd(10);
					}
					else if(curFoodTag == "Meat")
					{
						HungerValueAdd(20);
					}
					UIPropsBarDirector.mInstance.SubItemByInfo(curFoodTag, 1);
				}
				break;
			case AnimatorType.WALK_EAT:
				if(UIPropsBarDirector.mInstance.propBarDataArray[curFoodIndex].num > 0)
				{
					if(curFoodTag == "Bread")
					{
						HungerValueAdd(10);
					}
					else if(curFoodTag == "Meat")
					{
						HungerValueAdd(20);
					}
					UIPropsBarDirector.mInstance.SubItemByInfo(curFoodTag, 1);
				}
				break;
			// Bow arrows are spawned when the clip ends, not during UpdateAttack. The arrow name
			// joins "Arrow_" with the second '_' part of the weapon tag, so a tag of the form X_Y
			// gives "Arrow_Y".
			case AnimatorType.IDLE_ATTACK_BOW:
				networkCharacter.itemRender.SendMessage("CreateShootingItem", "Arrow_" + UserdataController.GetCurWeaponTag().Split('_')[1], SendMessageOptions.DontRequireReceiver);
				break;
			case AnimatorType.WALK_ATTACK_BOW:
				networkCharacter.itemRender.SendMessage("CreateShootingItem", "Arrow_" + UserdataController.GetCurWeaponTag().Split('_')[1], SendMessageOptions.DontRequireReceiver);
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// Called every attack cycle by Update. The player state picks the branch: melee states raycast
	/// and act on the hit object, eat states record the selected food, and bow states only play a
	/// sound.
	/// </summary>
	void UpdateAttack()
	{
		if(networkCharacter.m_PlayerState == REPlayerState.IdleAttack || networkCharacter.m_PlayerState == REPlayerState.WalkAttack)
		{
			PlayAttackSound();

			RaycastHit hitInfo;
			// The ray starts at the near clip plane at the centre of the screen and runs along the
			// camera's forward direction, as far as the attack distance in playerAttributes.
			Vector3 rayOrigin = new Vector3();
			rayOrigin = mainCamera.GetComponent<Camera>().ScreenToWorldPoint(new Vector3( 
				Screen.width / 2.0f, Screen.height / 2.0f, mainCamera.GetComponent<Camera>().nearClipPlane ) );
			if(Physics.Raycast(rayOrigin, mainCamera.transform.forward, out hitInfo, networkCharacter.playerAttributes.distance))
			{
				switch(hitInfo.collider.gameObject.tag)
				{
					// Damage goes to the hit player's PhotonView with this player's identity, team
					// and weapon. A spy who hits a robber or a cop also triggers the matching
					// discovery task check.
					case "NetworkPlayer":
						JBDamageEventArgs args = new JBDamageEventArgs();
						args.name = networkCharacter.playerAttributes.name;
						args.id = networkCharacter.playerAttributes.id;
						args.team = networkCharacter.playerAttributes.team;
						args.damage = networkCharacter.playerAttributes.damage;
						args.weapon = networkCharacter.playerAttributes.weapon;
						JBRPC.mInstance.DamageToPlayer(args, hitInfo.collider.gameObject.GetComponent<PhotonView>());

						if(networkCharacter.playerAttributes.team == PunTeams.Team.spy)
						{
							if(hitInfo.collider.gameObject.GetComponent<RENetworkCharacter>().playerAttributes.team == PunTeams.Team.robber)
							{
								UITaskManager.mInstance.TaskFinishCheck((int)TaskIndex.SpyFindRobber);
							}
							else if(hitInfo.collider.gameObject.GetComponent<RENetworkCharacter>().playerAttributes.team == PunTeams.Team.cop)
							{
								UITaskManager.mInstance.TaskFinishCheck((int)TaskIndex.SpyFindCop);
							}
						}
						break;

					// Cops cannot open chests. The chest index is the position of the hit object's
					// viewID in chestViewIdList, and a false status means the chest is closed;
					// opening it sends the RPC, plays the sound and refreshes the chest UI.
					case "Chest":
						if(networkCharacter.playerAttributes.team != PunTeams.Team.cop)
						{
							int chestIndex = JBNetworkGlobalInfo.mInstance.chestData.chestViewIdList.IndexOf(hitInfo.collider.gameObject.GetPhotonView().viewID); 
							if(!JBNetworkGlobalInfo.mInstance.chestData.chestStatusList[chestIndex])// close
							{
								JBRPC.mInstance.OpenChest(chestIndex);
								JBRoomLogic.mInstance.localCharacter.audioManager.PlayOneShot(JBRoomLogic.mInstance.localCharacter.audioManager.openChest);

								// update ui chest
								ChestInfo chestInfo = new ChestInfo();
								chestInfo.index = chestIndex;
								chestInfo.infoList = GameDataKit.GetChestItemInfoListByIndex(JBNetworkGlobalInfo.mInstance.chestData, chestIndex);
								UIChestManager.mInstance.RefreshChestNode(chestInfo);
							}
						}
						break;

					// Works if the handle is already active or the player holds a Handle. The
					// index comes from the object name: "HandleIn_3" gives index 2 and isHandleIn
					// true, and any other first part gives false. A melee hit on an inactive
					// handle uses up one Handle item.
					case "DoorHandle":
						bool handleActive = hitInfo.collider.gameObject.GetComponent<HandleItemManager>().handleActive;
						bool doorOpen = hitInfo.collider.gameObject.GetComponent<HandleItemManager>().doorOpen;
						bool handleDown = hitInfo.collider.gameObject.GetComponent<HandleItemManager>().handleDown;
						if(handleActive || networkCharacter.playerAttributes.weapon == "Handle")
						{
							DoorItemInfo doorItemInfo = new DoorItemInfo();
							doorItemInfo.isOpen = doorOpen;
							doorItemInfo.handleActive = handleActive;
							doorItemInfo.isDown = handleDown;
							doorItemInfo.index = int.Parse(hitInfo.collider.gameObject.name.Split('_')[1])-1;
							doorItemInfo.isHandleIn = hitInfo.collider.gameObject.name.Split('_')[0] == "HandleIn";
							JBRPC.mInstance.SetDoorStatus(doorItemInfo);

							if(!handleActive)
							{
								UIPropsBarDirector.mInstance.SubItemByInfo("Handle", 1);
							}
						}
						break;

					// Damage is applied to the NetWorkAIControl on the root object of the hit
					// collider's hierarchy, not on the collider itself.
					case "AI":
						BossDamageArgs damageInfo = new BossDamageArgs();
						damageInfo.damage = networkCharacter.playerAttributes.damage;
						hitInfo.collider.transform.root.gameObject.GetComponent<NetWorkAIControl>().AIDamaged(damageInfo);
						break;

					// Only acts at night and with the Spade equipped; otherwise nothing happens.
					case "SewerEntry":
						if(JBNetworkGlobalInfo.mInstance.isNight && networkCharacter.playerAttributes.weapon == "Spade")
						{
							SecretPassageDirector.mInstance.AttackSubwayEntranceObtacleInPlayGround();
						}
						break;

					// Pliers together with gloves clears the wires. Without gloves the player
					// takes a 70-point shock, reduced by defense through OnBeDamaged, and gets a
					// tip. With gloves but another weapon, nothing happens.
					case "WirePart":
						if(networkCharacter.playerAttributes.weapon == "Pliers" && UserdataController.GetHasEquipGloves())
						{
							SecretPassageDirector.mInstance.AttackWireMess();
						}
						else if(!UserdataController.GetHasEquipGloves())
						{
							networkCharacter.audioManager.PlayOneShot(networkCharacter.audioManager.electricity);
							JBDamageEventArgs electricDamage = new JBDamageEventArgs();
							electricDamage.damage = 70;
							OnBeDamaged(null, electricDamage);

							UIGameManager.mInstance.PopTipNode("You need some insulator to avoid electrical shock!");
						}
						break;

					case "PassageBook":
						UIGameManager.mInstance.PopTipNode(GameDataKit.passageBookContent);
						break;

					// With the key, one key item is used only while the door is still closed, and
					// a second hit on an open door does nothing. Any other weapon only shows a
					// tip. allBagItemNameTagDic turns the display name into the bag tag.
					case "PlaneDoor":
						if(networkCharacter.playerAttributes.weapon == "Helicopter Key")
						{
							if(!JBNetworkGlobalInfo.mInstance.planeDoorOpen)
							{
								UIPropsBarDirector.mInstance.SubItemByInfo(JBXmlReader.mInstance.allBagItemNameTagDic["Helicopter Key"], 1);
								SecretPassageDirector.mInstance.AttackPlaneDoor();
							}	
						}
						else
						{
							UIGameManager.mInstance.PopTipNode("You need find the helicopter key first!");
						}
						break;

					case "CopOfficeDoor":
						if(networkCharacter.playerAttributes.weapon == "Office Key")
						{
							if(!JBNetworkGlobalInfo.mInstance.copOfficeDoorOpen)
							{
								UIPropsBarDirector.mInstance.SubItemByInfo(JBXmlReader.mInstance.allBagItemNameTagDic["Office Key"], 1);
								JBRPC.mInstance.SetCopOfficeDoorStatus(true);
							}	
						}
						else
						{
							UIGameManager.mInstance.PopTipNode("You need get a cop office key first!");
						}
						break;

					// The ladder, ladder2, sails and rudder cases follow the key pattern: the
					// matching item is used and the status RPC is sent only if that part is not
					// yet set up, and a wrong weapon gives no tip.
					case "SetUpLadder":
						if(networkCharacter.playerAttributes.weapon == "Ladder")
						{
							if(!JBNetworkGlobalInfo.mInstance.ladderisSetup)
							{
								UIPropsBarDirector.mInstance.SubItemByInfo(JBXmlReader.mInstance.allBagItemNameTagDic["Ladder"], 1);
								JBRPC.mInstance.SetLadderStatus(true);
							}
						}
						break;

					case "SetUpLadder2":
						if(networkCharacter.playerAttributes.weapon == "Ladder")
						{
							if(!JBNetworkGlobalInfo.mInstance.ladderisSetup2)
							{
								UIPropsBarDirector.mInstance.SubItemByInfo(JBXmlReader.mInstance.allBagItemNameTagDic["Ladder"], 1);
								JBRPC.mInstance.SetLadderStatus2(true);
							}
						}
						break;

					case "BoatSails":
						if(networkCharacter.playerAttributes.weapon == "Sails")
						{
							if(!JBNetworkGlobalInfo.mInstance.sailisSetup)
							{
								UIPropsBarDirector.mInstance.SubItemByInfo(JBXmlReader.mInstance.allBagItemNameTagDic["Sails"], 1);
								JBRPC.mInstance.SetSailsStatus(true);
							}
						}
						break;

					case "BoatRudder":
						if(networkCharacter.playerAttributes.weapon == "Rudder")
						{
							if(!JBNetworkGlobalInfo.mInstance.rudderisSetup)
							{
								UIPropsBarDirector.mInstance.SubItemByInfo(JBXmlReader.mInstance.allBagItemNameTagDic["Rudder"], 1);
								JBRPC.mInstance.SetRudderStatus(true);
							}
						}
						break;

					default:
						break;
				}
			}
		}
		else if(networkCharacter.m_PlayerState == REPlayerState.Eat || networkCharacter.m_PlayerState == REPlayerState.WalkEat)
		{
			// Records which food and which prop-bar slot are being eaten so OnAnimationFinished
			// can apply and use up the right item; any other held item is ignored.
			switch(networkCharacter.playerAttributes.weapon)
			{
				case "Bread":
					networkCharacter.audioManager.PlayOneShot(networkCharacter.audioManager.eat);
					curFoodTag = "Bread";
					curFoodIndex = UIPropsBarDirector.mInstance.curSelectIndex;
					break;
				case "Meat":
					networkCharacter.audioManager.PlayOneShot(networkCharacter.audioManager.eat);
					curFoodTag = "Meat";
					curFoodIndex = UIPropsBarDirector.mInstance.curSelectIndex;
					break;
				default:
					break;
			}
		}
		else if(networkCharacter.m_PlayerState == REPlayerState.IdleAttack_Bow || networkCharacter.m_PlayerState == REPlayerState.WalkAttack_Bow)
		{
			// Only the sound plays here; the arrow itself is created in OnAnimationFinished.
			networkCharacter.audioManager.PlayOneShot(networkCharacter.audioManager.attackBow);
		}
	}

	// when arrow hit triggered
	public void ArrowTouchEvent(GameObject shotObj)
	{
		// Handles the object an arrow struck. It matches the melee cases for players, chests, door
		// handles, AI and the passage book, but a handle hit here uses up no Handle item, and
		// other tags such as wires, keys and ladders are ignored.
		switch(shotObj.tag)
		{
			case "NetworkPlayer":
				JBDamageEventArgs args = new JBDamageEventArgs();
				args.name = networkCharacter.playerAttributes.name;
				args.id = networkCharacter.playerAttributes.id;
				args.team = networkCharacter.playerAttributes.team;
				args.damage = networkCharacter.playerAttributes.damage;
				args.weapon = networkCharacter.playerAttributes.weapon;
				JBRPC.mInstance.DamageToPlayer(args, shotObj.GetComponent<PhotonView>());

				if(networkCharacter.playerAttributes.team == PunTeams.Team.spy)
				{
					if(shotObj.GetComponent<RENetworkCharacter>().playerAttributes.team == PunTeams.Team.robber)
					{
						UITaskManager.mInstance.TaskFinishCheck((int)TaskIndex.SpyFindRobber);
					}
					else if(shotObj.GetComponent<RENetworkCharacter>().playerAttributes.team == PunTeams.Team.cop)
					{
						UITaskManager.mInstance.TaskFinishCheck((int)TaskIndex.SpyFindCop);
					}
				}
				break;

			case "Chest":
				if(networkCharacter.playerAttributes.team != PunTeams.Team.cop)
				{
					int chestIndex = JBNetworkGlobalInfo.mInstance.chestData.chestViewIdList.IndexOf(shotObj.gameObject.GetPhotonView().viewID); 
					if(!JBNetworkGlobalInfo.mInstance.chestData.chestStatusList[chestIndex])// close
					{
						JBRPC.mInstance.OpenChest(chestIndex);
						JBRoomLogic.mInstance.localCharacter.audioManager.PlayOneShot(JBRoomLogic.mInstance.localCharacter.audioManager.openChest);

						// update ui chest
						ChestInfo chestInfo = new ChestInfo();
						chestInfo.index = chestIndex;
						chestInfo.infoList = GameDataKit.GetChestItemInfoListByIndex(JBNetworkGlobalInfo.mInstance.chestData, chestIndex);
						UIChestManager.mInstance.RefreshChestNode(chestInfo);
					}
				}
				break;

			case "DoorHandle":
				bool handleActive = shotObj.GetComponent<HandleItemManager>().handleActive;
				bool doorOpen = shotObj.GetComponent<HandleItemManager>().doorOpen;
				bool handleDown = shotObj.GetComponent<HandleItemManager>().handleDown;
				if(handleActive || networkCharacter.playerAttributes.weapon == "Handle")
				{
					DoorItemInfo doorItemInfo = new DoorItemInfo();
					doorItemInfo.isOpen = doorOpen;
					doorItemInfo.handleActive = handleActive;
					doorItemInfo.isDown = handleDown;
					doorItemInfo.index = int.Parse(shotObj.name.Split('_')[1])-1;
					doorItemInfo.isHandleIn = shotObj.name.Split('_')[0] == "HandleIn";
					JBRPC.mInstance.SetDoorStatus(doorItemInfo);
				}
				break;

			case "AI":
				BossDamageArgs damageInfo = new BossDamageArgs();
				damageInfo.damage = networkCharacter.playerAttributes.damage;
				shotObj.transform.root.gameObject.GetComponent<NetWorkAIControl>().AIDamaged(damageInfo);
				break;

			case "PassageBook":
				UIGameManager.mInstance.PopTipNode(GameDataKit.passageBookContent);
				break;

			default:
				break;
		}
	}

	void PlayAttackSound()
	{
		// The part of the weapon tag before the first '_' picks the clip, and any unknown weapon
		// falls back to attackBase.
		string curWeaponTag = UserdataController.GetCurWeaponTag().Split('_')[0];
		switch(curWeaponTag)
		{
			case "Axe":
				networkCharacter.audioManager.PlayOneShot(networkCharacter.audioManager.attackAxe);
				break;
			case "Dagger":
				networkCharacter.audioManager.PlayOneShot(networkCharacter.audioManager.attackDagger);
				break;
			case "Knife":
				networkCharacter.audioManager.PlayOneShot(networkCharacter.audioManager.attackKnife);
				break;
			case "Shovel":
				networkCharacter.audioManager.PlayOneShot(networkCharacter.audioManager.attackShovel);
				break;
			case "Stick":
				networkCharacter.audioManager.PlayOneShot(networkCharacter.audioManager.attackStick);
				break;
			case "Sword":
				networkCharacter.audioManager.PlayOneShot(networkCharacter.audioManager.attackSword);
				break;
			default:
				networkCharacter.audioManager.PlayOneShot(networkCharacter.audioManager.attackBase);
				break;
		}
	}
		
	/// <summary>
	/// Setting the counter to the full cycle means the next owned Update adds any positive frame
	/// time and passes the strict &gt; test, so the attack check runs on the next frame instead of
	/// up to 0.4 seconds later.
	/// </summary>
	public void OnAttackStart(object sender, System.EventArgs e)
	{
		// make next attack time = 0
		attackCheckTime = attackCheckCycleTime;
	}
	
	/// <summary>
	/// Also called directly for the electric shock. Defense is a percentage reduction, truncated to
	/// an int: damage 70 with defense 20 gives 70 × 0.8 = 56. Defense 100 or more gives 0 or less
	/// and is ignored, as is any hit on a player who is already dead.
	/// </summary>
	public void OnBeDamaged(object sender, System.EventArgs e)
	{
		JBDamageEventArgs args = ((JBDamageEventArgs)e);
		int realDamage = (int)(args.damage * (1f - (float)networkCharacter.playerAttributes.defense * 0.01f));
		if(realDamage > 0 && networkCharacter.m_PlayerState != REPlayerState.Dead)
		{
			// Hp must be strictly greater than the damage to survive; at 56 hp a 56-point hit
			// kills.
			if(networkCharacter.playerAttributes.hp > realDamage)
			{
				networkCharacter.playerAttributes.hp -= (byte)realDamage;

				StartBloodFx();
			}
			else
			{
				networkCharacter.UpdatePlayerState(REPlayerState.Dead);
				networkCharacter.playerAttributes.hp = 0;

				// A cop's death ends the game for everyone through a broadcast. All other teams
				// get a death message, the hunger reset and the respawn countdown.
				if(networkCharacter.playerAttributes.team == PunTeams.Team.cop)
				{
					JBRPC.mInstance.BroadcastGameOver("true^Cop had been killed! Game over!");
				}
				else
				{
					UIMessageManager.mInstance.AddOneSystemMessage(networkCharacter.playerAttributes.name + " is dead.");
					// Only the factor is reset here; OnRespawn reloads the base attributes and
					// calls AttributesAddition, which applies the full factor.
					hungerFactor = 1f;
					UIGameManager.mInstance.DieToStartCountdown();
					if(networkCharacter.playerAttributes.team == PunTeams.Team.spy)
					{
						UITaskManager.mInstance.TaskFinishCheck((int)TaskIndex.DeadOnce);

						// after spy had exposed, if murderer killed spy, drop a purse
						if(JBNetworkGlobalInfo.mInstance.spyHasExposed && !spyHasDeadOnce && args.name != string.Empty)
						{
							// The purse drops one unit in front of the local player, facing its
							// way, only after the spy has been exposed and only when the damage
							// args carry a non-empty attacker name. Position and rotation are sent
							// as "x_y_z" strings.
							spyHasDeadOnce = true;

							DropPropItemInfo dropInfo = new DropPropItemInfo();
							dropInfo.tag = "Purse";
							dropInfo.name = "Purse";
							dropInfo.num = 1;
							dropInfo.isAi = false;
							Vector3 dropPos = JBRoomLogic.mInstance.localPlayer.transform.position + JBRoomLogic.mInstance.localPlayer.transform.TransformDirection(Vector3.forward).normalized * 1.0f;
							Vector3 dropRot = JBRoomLogic.mInstance.localPlayer.transform.localEulerAngles;
							dropInfo.pos = dropPos.x + "_" + dropPos.y + "_" + dropPos.z;
							dropInfo.rotation = dropRot.x + "_" + dropRot.y + "_" + dropRot.z;
							JBRPC.mInstance.CreatDropProp(dropInfo);
						}

					}
					else if(networkCharacter.playerAttributes.team == PunTeams.Team.robber && args.team == PunTeams.Team.spy)
					{
						// A robber killed by a spy looks up the attacker's PhotonView from args.id
						// so the spy's client gets its task update; if the view is not found,
						// nothing is sent.
						PhotonView pv = PhotonView.Find(args.id);
						if(pv != null)
						{
							JBRPC.mInstance.HadKillARobber(pv);// update spy task
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// The showFxBlood flag blocks a restart while an effect is running, so hits within the next
	/// second neither replay the sound nor restart the timers. The screen overlay hides after 0.3
	/// seconds and the flag clears after 1 second.
	/// </summary>
	void StartBloodFx()
	{
		if(!networkCharacter.showFxBlood)
		{
			networkCharacter.showFxBlood = true;
			UIGameManager.mInstance.damageScreenLogo.SetActive(true);

			networkCharacter.audioManager.PlayOneShot(networkCharacter.audioManager.beAttack);

			StartCoroutine(EndBloodFx());
			StartCoroutine(EndBloodScreenFx());
		}
	}
	
	IEnumerator EndBloodFx()
	{
		yield return new WaitForSeconds(1.0f);
		
		if(networkCharacter.showFxBlood)
		{
			networkCharacter.showFxBlood = false;
		}
	}
	
	IEnumerator EndBloodScreenFx()
	{
		yield return new WaitForSeconds(0.3f);
		
		UIGameManager.mInstance.damageScreenLogo.SetActive(false);
	}

	/// <summary>
	/// Completes the DeadOnce task check; robbers reach it through the HadKillARobber RPC sent from
	/// OnBeDamaged.
	/// </summary>
	public void OnHadKillARobber()
	{
		UITaskManager.mInstance.TaskFinishCheck((int)TaskIndex.DeadOnce);
	}

	/// <summary>
	/// Fall damage is off for 1.5 seconds so the move to a random entry in bornPos causes no
	/// damage. Robbers reload robber attributes and every other team loads spy attributes, with the
	/// spy skin once the spy is exposed.
	/// </summary>
	public void OnRespawn(object sender, System.EventArgs e)
	{
		mCharacterMotorCS.CalFallDamage = false;
		StartCoroutine(RecoverCalFallDamage(1.5f));

		int index = Random.Range(0, GameDataKit.bornPos.Length);
		gameObject.transform.position = GameDataKit.bornPos[index];

		networkCharacter.UpdatePlayerState(REPlayerState.Idle);

		if(networkCharacter.playerAttributes.team == PunTeams.Team.robber)
		{
			networkCharacter.playerAttributes = GameDataKit.GetPlayerAttributes(PunTeams.Team.robber);
		}
		else
		{
			networkCharacter.playerAttributes = GameDataKit.GetPlayerAttributes(PunTeams.Team.spy);
			if(JBNetworkGlobalInfo.mInstance != null)
			{
				if(JBNetworkGlobalInfo.mInstance.spyHasExposed)
				{
					networkCharacter.playerAttributes.skin = "Skin_Spy";
				}
			}
		}
		// The id must be set again because the reloaded attributes replace the old object;
		// OnBeDamaged on other clients uses it through PhotonView.Find.
		networkCharacter.playerAttributes.id = this.GetComponent<PhotonView>().viewID;
		initialDamage = networkCharacter.playerAttributes.damage;
		initialSpeed = networkCharacter.playerAttributes.speed;
		initialDefense = networkCharacter.playerAttributes.defense;
		initialHunger = networkCharacter.playerAttributes.hunger;
		// Potions still running keep their bonuses on the fresh attributes, so their ends take
		// back what they gave.
		if(isRageActive)
		{
			networkCharacter.playerAttributes.defense += (byte)rageDefenseDeltaValue;
		}
		// Reapplies hunger scaling and the sprint and rage damage and speed bonuses on top of the
		// new base values.
		AttributesAddition();
	}

	/// <summary>
	/// The event args give the team to load and a name, which the cop's tip names as the spy. The
	/// team decides the spawn point, handbook entries, starting items and the card result shown in
	/// the tip.
	/// </summary>
	public void OnAllocatePlayerRole(object sender, System.EventArgs e)
	{
		NetworkPlayerAttributes info = ((NetworkPlayerAttributes)e);
		networkCharacter.playerAttributes = GameDataKit.GetPlayerAttributes(info.team);
		networkCharacter.playerAttributes.id = this.GetComponent<PhotonView>().viewID;
		initialDamage = networkCharacter.playerAttributes.damage;
		initialSpeed = networkCharacter.playerAttributes.speed;
		initialDefense = networkCharacter.playerAttributes.defense;
		initialHunger = networkCharacter.playerAttributes.hunger;
           
		if(networkCharacter.playerAttributes.team == PunTeams.Team.cop)
		{
			JBLocalGlobalInfo.mInstance.InitRoleHpRecoverCycle();

			gameObject.transform.position = GameDataKit.copBornPos;

			UserdataController.SetHandbookEnabled("Bow", true);
			UserdataController.SetHandbookEnabled("Sword", true);

			// The cop's Bow and Sword are set to rank 3, overwriting an existing rank or adding a
			// new entry.
			if(UIBagSystem.mInstance.weaponCurRankDic.ContainsKey("Bow"))
			{
				UIBagSystem.mInstance.weaponCurRankDic["Bow"] = 3;
			}
			else
			{
				UIBagSystem.mInstance.weaponCurRankDic.Add("Bow", 3);
			}

			if(UIBagSystem.mInstance.weaponCurRankDic.ContainsKey("Sword"))
			{
				UIBagSystem.mInstance.weaponCurRankDic["Sword"] = 3;
			}
			else
			{
				UIBagSystem.mInstance.weaponCurRankDic.Add("Sword", 3);
			}

			UIPropsBarDirector.mInstance.InitCopWeapon();

			// cop reward
			UserdataController.AddBagItemNum("Bread", 50);
			UserdataController.AddBagItemNum("Meat", 30);

			string card_use_ret = string.Empty;
			// A selected Cop Card is taken from the warehouse only when this player actually
			// becomes the cop.
			if(networkCharacter.useCopCard)
			{
				UserdataController.SubWarehouseItemNum("Cop Card", 1);
				card_use_ret = "Cop Card activate successfully!\n";
			}

			UIGameManager.mInstance.PopTipNode(card_use_ret + "You are the cop this round. And " + info.name + " is the spy. He will help you to guard the robbers. Please protect him from attack!");
		}
		else
		{
			int index = Random.Range(0, GameDataKit.bornPos.Length);

			gameObject.transform.position = GameDataKit.bornPos[index];

			UserdataController.SetHandbookEnabled("Knife", true);
			UserdataController.SetHandbookEnabled("Armor1", true);

			// Spies get two Handle items, which open door handles without an active handle, and
			// use up a selected Spy Card.
			if(networkCharacter.playerAttributes.team == PunTeams.Team.spy)
			{
				// spy reward
				UserdataController.AddBagItemNum("Handle", 2);

				string card_use_ret = string.Empty;
				if(networkCharacter.useSpyCard)
				{
					UserdataController.SubWarehouseItemNum("Spy Card", 1);
					card_use_ret = "Spy Card activate successfully!\n";
				}

				UIGameManager.mInstance.PopTipNode(card_use_ret + "Your role is a spy this round. Please help the cop to guard robbers!");
			}
			else
			{
				// Robbers use up no card; any card they selected is reported as failed, and both
				// are named if both were selected.
				string card_use_ret = string.Empty;
				if(networkCharacter.useSpyCard)
				{
					if(networkCharacter.useCopCard)
					{
						card_use_ret = "Cop Card and Spy Card activate failed!\n";
					}
					else
					{
						card_use_ret = "Spy Card activate failed!\n";
					}
				}
				else if(networkCharacter.useCopCard)
				{
					card_use_ret = "Cop Card activate failed!\n";
				}

				UIGameManager.mInstance.PopTipNode(card_use_ret + "Your role is a robber this round. Try to escape away from prison!");
			}
		}

		UIBagSystem.mInstance.RefreshBagAfterRoleAllocated();
		UIGameManager.mInstance.InitUIAfterAllocateRole();

		// The player list refresh is given a 2.0 second delay.
		JBLocalGlobalInfo.mInstance.UpdateNetworkPlayerList(2.0f);

	}

	/// <summary>
	/// Lowers the factor by deltaValue percent with a floor of 0.1: at 0.15, a reduction of 10
	/// would give 0.05, so it is clamped to 0.1.
	/// </summary>
	public void HungerValueReduce(int deltaValue)
	{
		hungerFactor -= deltaValue * 0.01f;
		if(hungerFactor < 0.1f)
		{
			hungerFactor = 0.1f;
		}
		AttributesAddition();
	}

	/// <summary>
	/// Recomputes hunger, damage and speed from the bases and the factor, loses half of the missing
	/// fraction, and then adds potion bonuses. For initialSpeed 80 and factor 0.5: 80 − 80 × 0.5 ×
	/// 0.5 = 60, and 90 with sprint active.
	/// </summary>
	public void AttributesAddition()
	{
		networkCharacter.playerAttributes.hunger = (byte)(int)(initialHunger * hungerFactor);
		networkCharacter.playerAttributes.damage = (byte)(int)(initialDamage - initialDamage * (1f - hungerFactor) * 0.5f);
		networkCharacter.playerAttributes.speed = (byte)(int)(initialSpeed - initialSpeed * (1f - hungerFactor) * 0.5f);
		// The floors of 4 damage and 25 speed apply before potion bonuses are added, so a buffed
		// value can be the floor plus the bonus.
		if(networkCharacter.playerAttributes.damage < 4)
		{
			networkCharacter.playerAttributes.damage = 4;
		}
		if(networkCharacter.playerAttributes.speed < 25)
		{
			networkCharacter.playerAttributes.speed = 25;
		}

		// Hunger recalculation would otherwise erase an active potion's bonus. Rage defense is not
		// rebuilt here, so it keeps its bonus.
		if(isSprintActive)
		{
			networkCharacter.playerAttributes.speed += (byte)sprintDeltaValue;
		}

		if(isRageActive)
		{
			networkCharacter.playerAttributes.damage += (byte)rageDeltaValue;
			networkCharacter.playerAttributes.speed += (byte)rageSprintDeltaValue;
		}
	}

	/// <summary>
	/// Raises the factor by deltaValue percent, capped at 1, and recomputes attributes; Bread
	/// passes 10 and Meat passes 20.
	/// </summary>
	void HungerValueAdd(int deltaValue)
	{
		hungerFactor += deltaValue * 0.01f;
		if(hungerFactor > 1f)
		{
			hungerFactor = 1f;
		}
		AttributesAddition();
	}

	/// <summary>
	/// Adds hp and caps the result at 100.
	/// </summary>
	public void HpValueRecover(int value)
	{
		networkCharacter.playerAttributes.hp += (byte)value;
		if(networkCharacter.playerAttributes.hp > 100)
		{
			networkCharacter.playerAttributes.hp = 100;
		}
	}

	/// <summary>
	/// Adds the speed bonus now; PotionTimer takes it away after 60 seconds by recomputing speed
	/// from the base.
	/// </summary>
	public void UsingSprintPotion()
	{
		isSprintActive = true;
		networkCharacter.playerAttributes.speed += (byte)sprintDeltaValue;

		if(!networkCharacter.showFxSprint)
		{
			networkCharacter.showFxSprint = true;
		}

		networkCharacter.audioManager.PlayOneShot(networkCharacter.audioManager.potion);
	}

	/// <summary>
	/// Adds all three rage bonuses at once; AttributesAddition rebuilds damage and speed but leaves
	/// defense alone, so the defense bonus stays until PotionTimer takes it off.
	/// </summary>
	public void UsingRagePotion()
	{
		isRageActive = true;
		networkCharacter.playerAttributes.damage += (byte)rageDeltaValue;
		networkCharacter.playerAttributes.speed += (byte)rageSprintDeltaValue;
		networkCharacter.playerAttributes.defense += (byte)rageDefenseDeltaValue;

		if(!networkCharacter.showFxRage)
		{
			networkCharacter.showFxRage = true;
		}

		networkCharacter.audioManager.PlayOneShot(networkCharacter.audioManager.potion);
	}

	public void UsingRecoveryPotion()
	{
		isRecoveryActive = true;

		if(!networkCharacter.showFxRecovery)
		{
			networkCharacter.showFxRecovery = true;
		}

		networkCharacter.audioManager.PlayOneShot(networkCharacter.audioManager.potion);
	}

	/// <summary>
	/// Called every frame from Update to advance each active potion, end it when its time runs out,
	/// and drive its cooldown image; the fill is time over duration, so 30 of 60 sprint seconds
	/// gives 0.5.
	/// </summary>
	void PotionTimer()
	{
		if(isSprintActive)
		{
			sprintTime += Time.deltaTime;
			if(sprintTime > sprintTimeCycle)
			{
				sprintTime = 0f;
				isSprintActive = false;

				if(networkCharacter.showFxSprint)
				{
					networkCharacter.showFxSprint = false;
				}

				// Speed is rebuilt from the base and hunger rather than by subtracting 30, then
				// rage speed is added back if rage is still running, with a floor of 25.
				networkCharacter.playerAttributes.speed = (byte)(int)(initialSpeed - initialSpeed * (1f - hungerFactor) * 0.5f);
				if(isRageActive)
				{
					networkCharacter.playerAttributes.speed += (byte)rageSprintDeltaValue;
				}
				if(networkCharacter.playerAttributes.speed < 25)
				{
					networkCharacter.playerAttributes.speed = 25;
				}
			}
			else
			{
				if(!UIGameManager.mInstance.sprintPotionCdImage.gameObject.activeSelf)
				{
					UIGameManager.mInstance.sprintPotionCdImage.gameObject.SetActive(true);
				}
				UIGameManager.mInstance.sprintPotionCdImageFg.fillAmount = sprintTime * 100f / sprintTimeCycle * 0.01f;
			}
		}
		else
		{
			if(UIGameManager.mInstance.sprintPotionCdImage.gameObject.activeSelf)
			{
				UIGameManager.mInstance.sprintPotionCdImage.gameObject.SetActive(false);
			}
		}

		if(isRageActive)
		{
			rageTime += Time.deltaTime;
			if(rageTime > rageTimeCycle)
			{
				rageTime = 0f;
				isRageActive = false;

				if(networkCharacter.showFxRage)
				{
					networkCharacter.showFxRage = false;
				}

				// Damage and speed are rebuilt the same way and a running sprint keeps its bonus;
				// defense, which is not rebuilt from a base, has the 20 taken off with a floor of
				// 10.
				networkCharacter.playerAttributes.damage = (byte)(int)(initialDamage - initialDamage * (1f - hungerFactor) * 0.5f);
				if(networkCharacter.playerAttributes.damage < 4)
				{
					networkCharacter.playerAttributes.damage = 4;
				}

				networkCharacter.playerAttributes.speed = (byte)(int)(initialSpeed - initialSpeed * (1f - hungerFactor) * 0.5f);
				if(isSprintActive)
				{
					networkCharacter.playerAttributes.speed += (byte)sprintDeltaValue;
				}
				if(networkCharacter.playerAttributes.speed < 25)
				{
					networkCharacter.playerAttributes.speed = 25;
				}

				networkCharacter.playerAttributes.defense -= (byte)rageDefenseDeltaValue;
				if(networkCharacter.playerAttributes.defense < 10)
				{
					networkCharacter.playerAttributes.defense = 10;
				}
			}
			else
			{
				if(!UIGameManager.mInstance.ragePotionCdImage.gameObject.activeSelf)
				{
					UIGameManager.mInstance.ragePotionCdImage.gameObject.SetActive(true);
				}
				UIGameManager.mInstance.ragePotionCdImageFg.fillAmount = rageTime * 100f / rageTimeCycle * 0.01f;
			}
		}
		else
		{
			if(UIGameManager.mInstance.ragePotionCdImage.gameObject.activeSelf)
			{
				UIGameManager.mInstance.ragePotionCdImage.gameObject.SetActive(false);
			}
		}

		if(isRecoveryActive)
		{
			recoveryTime += Time.deltaTime;
			if(recoveryTime > recoveryTimeCycle)
			{
				recoveryTime = 0f;
				recoveryDeltaTime = 0f;
				isRecoveryActive = false;

				if(networkCharacter.showFxRecovery)
				{
					networkCharacter.showFxRecovery = false;
				}
			}
			else
			{
				// Heals in 2-second steps, so a full 180-second run gives about 90 heals of 5 hp,
				// each capped at 100.
				recoveryDeltaTime += Time.deltaTime;
				if(recoveryDeltaTime > recoveryDeltaTimeCycle)
				{
					recoveryDeltaTime = 0f;
					networkCharacter.playerAttributes.hp += (byte)recoveryDeltaValue;
					if(networkCharacter.playerAttributes.hp > 100)
					{
						networkCharacter.playerAttributes.hp = 100;
					}
				}
			}

			if(!UIGameManager.mInstance.recoveryPotionCdImage.gameObject.activeSelf)
			{
				UIGameManager.mInstance.recoveryPotionCdImage.gameObject.SetActive(true);
			}
			UIGameManager.mInstance.recoveryPotionCdImageFg.fillAmount = recoveryTime * 100f / recoveryTimeCycle * 0.01f;
		}
		else
		{
			if(UIGameManager.mInstance.recoveryPotionCdImage.gameObject.activeSelf)
			{
				UIGameManager.mInstance.recoveryPotionCdImage.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Only spies track these zones. The restaurant, bathroom and playground run a task check on
	/// entry, and the library only sets its flag.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
		if(networkCharacter.playerAttributes.team == PunTeams.Team.spy)
		{
			switch(other.name)
			{
				case "task_library":
					isInLibrary = true;
					break;
				case "task_restaurant":
					isInRestaurant = true;
					UITaskManager.mInstance.TaskFinishCheck((int)TaskIndex.RestaurantVisite);
					break;
				case "task_bathroom":
					isInBathroom = true;
					UITaskManager.mInstance.TaskFinishCheck((int)TaskIndex.BathroomGuard);
					break;
				case "task_playground":
					UITaskManager.mInstance.TaskFinishCheck((int)TaskIndex.PlaygroundVisite);
					break;
				default:
					break;
			}
		}
	}

	void OnTriggerExit(Collider other)
	{
		if(networkCharacter.playerAttributes.team == PunTeams.Team.spy)
		{
			switch(other.name)
			{
				case "library":
					isInLibrary = false;
					break;
				case "restaurant":
					isInRestaurant = false;
					break;
				case "bathroom":
					isInBathroom = false;
					break;
				default:
					break;
			}
		}
	}
}
