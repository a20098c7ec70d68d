/*
 * Per-client singleton that keeps a local picture of the room and runs the local player's survival
 * timers. Each frame it compares the room's player count with its cached list of objects tagged
 * NetworkPlayer and rescans after a delay when they differ. After that it rebuilds role counts and
 * names from each player's attributes every two seconds, which can end the game through
 * JBRoomLogic or JBRPC. While JBNetworkGlobalInfo reports a running game, it also drives hunger,
 * health recovery and the low-health heartbeat for JBRoomLogic's local character. Door handle
 * state lives in JBNetworkGlobalInfo.handleStausStr; this class edits that string and forwards
 * changes to the matching handle objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ObveVo;

public class JBLocalGlobalInfo : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake; other components reach this object through it.
    /// </summary>
    public static JBLocalGlobalInfo mInstance;

    private JBNetworkGlobalInfo networkGlobalInfo;

    // network

    public List<GameObject> networkPlayerList = new List<GameObject>();

    public GameObject copPlayer;

    public GameObject spyPlayer;

    /// <summary>
    /// Holds the robbers and the spy, so it can be longer than robberNum.
    /// </summary>
    public List<GameObject> robberPlayerlist = new List<GameObject>();

    public string spyName = string.Empty;
    public string spyNameForVote = string.Empty;

    public string copName = string.Empty;

    /// <summary>
    /// Names that can be voted on: robbers, players with an unrecognized team and, until exposed,
    /// the spy.
    /// </summary>
    public List<string> robberNamelist = new List<string>();

    //for arrows use

    public int copNum = 0;
    public int robberNum = 0;
    public int spyNum = 0;

    /// <summary>
    /// Handle objects indexed like the characters of the inside part (handleInItemList) and the
    /// outside part (handleOutItemList) of handleStausStr.
    /// </summary>
    public List<GameObject> handleInItemList = new List<GameObject>();
    public List<GameObject> handleOutItemList = new List<GameObject>();


    public GroundType groundType = GroundType.Default;

    private float playerAttributesRefreshTime = 0.0f;

    private const float hungerFallCycle = 60f;
    /// <summary>
    /// Switched every frame between hungerFallCycle and breatheCycle by HungerTimer.
    /// </summary>
    private float hungerFallCheckCycle = 60f;

    private int hungerDelta = 10;

    private const float breatheCycle = 8f;

    private float hungerFallTime = 0f;

    private float heartbeatCheckCycle = 6f;
    private float heartbeatTimer = 0f;

    /// <summary>
    /// Non-cop defaults. InitRoleHpRecoverCycle replaces them for the cop.
    /// </summary>
    private float hpRecoverCycle = 5f;
    private int hpDelta = 5;

    private float hpRecoverCycleCop = 1f;
    private int hpDeltaCop = 5;

    private float hpRecoverTime = 0f;

    /// <summary>
    /// False while a rescan of the player list is pending, so the role refresh does not read a list
    /// that is being replaced.
    /// </summary>
    private bool mUpdateAttributes = false;

    /// <summary>
    /// Cleared when any player's team is not cop, robber or spy. The end-of-game checks are skipped
    /// for that refresh.
    /// </summary>
    private bool IsAsignRoleSuceess = true;

    void Awake()
    {
        if (mInstance == null)
        {
            mInstance = this;
        }
    }

    void OnDestroy()
    {
        if (mInstance != null)
        {
            mInstance = null;
        }
    }

    // 
    void Start()
    {
        // Retried in Update for as long as it is still null.
        networkGlobalInfo = JBNetworkGlobalInfo.mInstance;
    }


    void Update()
    {
        //network
        if (PhotonNetwork.room != null)
        {
            // A mismatch means players joined or left. Each frame in which the counts differ
            // starts another delayed rescan, so several may be pending at once. The role refresh
            // stays paused until one of them finishes.
            if (PhotonNetwork.room.playerCount != networkPlayerList.Count)
            {
                mUpdateAttributes = false;
                UpdateNetworkPlayerList(1.5f);
            }

            if (mUpdateAttributes)
            {
                UpdateNetworkPlayerAttributesTimer();
            }
        }

        // local

        if (networkGlobalInfo == null)
        {
            networkGlobalInfo = JBNetworkGlobalInfo.mInstance;
        }
        else if (networkGlobalInfo.isPlaying)
        {
            // The local timers run only during play and read JBRoomLogic's local character
            // directly.
            HungerTimer();

            HpRecoverTimer();

            HeartBeatTimer();
        }
    }

    public void UpdateNetworkPlayerList(float time)
    {
        StartCoroutine(EnumUpdateNetworkPlayerList(time));
    }


    private IEnumerator EnumUpdateNetworkPlayerList(float time)
    {
        // The tag search runs only after the delay; until it completes, mUpdateAttributes stays
        // false.
        yield return new WaitForSeconds(time);

        GameObject[] playerArray = GameObject.FindGameObjectsWithTag("NetworkPlayer");
        networkPlayerList.Clear();
        if (playerArray.Length > 0)
        {
            networkPlayerList.AddRange(playerArray);
        }

        mUpdateAttributes = true;
    }

    private void UpdateNetworkPlayerAttributesTimer()
    {
        playerAttributesRefreshTime += Time.deltaTime;
        // Runs once more than 2 seconds have built up. Every counter, name and robber list is
        // reset first, so each pass rebuilds them from scratch.
        if (playerAttributesRefreshTime > 2.0f)
        {
            playerAttributesRefreshTime = 0;

            copNum = 0;
            robberNum = 0;
            spyNum = 0;

            copName = string.Empty;
            spyName = string.Empty;
            spyNameForVote = string.Empty;

            robberPlayerlist.Clear();

            robberNamelist.Clear();
            IsAsignRoleSuceess = true;

            if (networkPlayerList.Count > 0 && networkGlobalInfo != null)
            {
                // During play, a lone remaining player wins at once. The return leaves the counts
                // at zero from the reset above.
                if (networkPlayerList.Count == 1 && networkGlobalInfo.isPlaying)
                {
                    JBRoomLogic.mInstance.GameOverOnlyOnePlayerWin();
                    return;
                }
                for (int i = 0; i < networkPlayerList.Count; i++)
                {
                    // Every tagged object must carry a RENetworkCharacter; its team decides which
                    // lists the object joins.
                    NetworkPlayerAttributes info = networkPlayerList[i].GetComponent<RENetworkCharacter>().playerAttributes;
                    switch (info.team)
                    {
                        case PunTeams.Team.cop:
                            copNum++;
                            // With more than one cop, the last one in the list is the one kept.
                            copPlayer = networkPlayerList[i];
                            copName = info.name;
                            break;

                        case PunTeams.Team.robber:
                            robberNum++;
                            robberPlayerlist.Add(networkPlayerList[i]);
                            robberNamelist.Add(info.name);
                            break;

                        // The spy joins robberPlayerlist but is not counted in robberNum. It stays
                        // a vote candidate only until spyHasExposed is set.
                        case PunTeams.Team.spy:
                            spyNum++;
                            spyPlayer = networkPlayerList[i];
                            {
                                robberPlayerlist.Add(networkPlayerList[i]);
                                spyNameForVote = info.name;
                                spyName = info.name;

                                if (!networkGlobalInfo.spyHasExposed)
                                {
                                    robberNamelist.Add(info.name);
                                }
                            }
                            break;
                        // Players with any other team are counted as robbers.
                        default:
                            IsAsignRoleSuceess = false;
                            robberNum++;
                            robberPlayerlist.Add(networkPlayerList[i]);
                            robberNamelist.Add(info.name);
                            break;
                    }
                }

                // Skipped for a pass in which a player had no recognized team. For example, if
                // every robber has left and only the cop remains, robberNum is 0 and the first
                // broadcast fires.
                if (networkGlobalInfo.isPlaying && IsAsignRoleSuceess)
                {
                    if (robberNum == 0)
                    {
                        JBRPC.mInstance.BroadcastGameOver("false^All the robbers left the room. Game over!");
                    }
                    if (copNum == 0 && spyNum == 0)
                    {
                        JBRPC.mInstance.BroadcastGameOver("true^Both the cop and the spy left the room. Game over!");
                    }
                }
            }



        }
    }

    /// <summary>
    /// A handle-in use always marks the inside handle as installed ('1') and may also rewrite the
    /// outside state; a handle-out use only rewrites the outside state. Each character holds one
    /// door, selected by info.index. For example, with "00000^00000", a handle-in use at index 2
    /// while the inside character is '0' gives "00000^00100" and leaves the outside part alone.
    /// </summary>
    public void UpdateDoorItem(DoorItemInfo info)
    {
        if (info != null)
        {
            if (info.isHandleIn)
            {
                // outside first		
                string outsideDoorStatus = JBNetworkGlobalInfo.mInstance.handleStausStr.Split('^')[0];
                string insidedDoorStatus = JBNetworkGlobalInfo.mInstance.handleStausStr.Split('^')[1];
                // The outside state is overwritten only if the inside handle is already installed.
                // isOpen is the door before this use, which turns it, so '1' marks a door now open.
                if (insidedDoorStatus[info.index] == '1')
                {
                    outsideDoorStatus = outsideDoorStatus.Remove(info.index, 1);
                    outsideDoorStatus = outsideDoorStatus.Insert(info.index, ((info.isOpen) ? "0" : "1"));
                }

                insidedDoorStatus = insidedDoorStatus.Remove(info.index, 1);
                insidedDoorStatus = insidedDoorStatus.Insert(info.index, "1");

                JBNetworkGlobalInfo.mInstance.handleStausStr = outsideDoorStatus + "^" + insidedDoorStatus;

                // The handle object at the same index receives the new state, so the list and the
                // string must share the same indexing.
                handleInItemList[info.index].GetComponent<HandleItemManager>().UpdateDoorItem(info.handleActive, info.isOpen, info.isDown, info.index);
            }
            else
            {
                string outsideDoorStatus = JBNetworkGlobalInfo.mInstance.handleStausStr.Split('^')[0];
                string insidedDoorStatus = JBNetworkGlobalInfo.mInstance.handleStausStr.Split('^')[1];
                outsideDoorStatus = outsideDoorStatus.Remove(info.index, 1);
                outsideDoorStatus = outsideDoorStatus.Insert(info.index, ((info.isOpen) ? "0" : "1"));
                JBNetworkGlobalInfo.mInstance.handleStausStr = outsideDoorStatus + "^" + insidedDoorStatus;

                handleOutItemList[info.index].GetComponent<HandleItemManager>().UpdateDoorItem(info.handleActive, info.isOpen, info.isDown, info.index);
            }
        }
    }

    /// <summary>
    /// Replays the stored state onto every inside handle, passing both the inside and the outside
    /// flag for each index. Both parts of the string must be at least as long as handleInItemList.
    /// </summary>
    public void UpdateAllDoorItem()
    {
        char[] outsideDoorStatus = JBNetworkGlobalInfo.mInstance.handleStausStr.Split('^')[0].ToCharArray();
        char[] insidedDoorStatus = JBNetworkGlobalInfo.mInstance.handleStausStr.Split('^')[1].ToCharArray();
        for (int i = 0; i < handleInItemList.Count; i++)
        {
            handleInItemList[i].GetComponent<HandleItemManager>().UpdateDoorItemForNewPlayer(insidedDoorStatus[i] == '1', outsideDoorStatus[i] == '1', i);
        }
    }

    private void HungerTimer()
    {
        hungerFallTime += Time.deltaTime;

        // Above a hunger factor of 0.1, hunger drops by hungerDelta every 60 seconds; at or below
        // it, the hunger sound plays every 8 seconds instead. The accumulated time is not reset
        // when the cycle switches, so if the factor falls after 20 seconds have built up, the
        // 8-second check fires on the next frame.
        if (JBRoomLogic.mInstance.localCharacter.playerLogic.hungerFactor > 0.1f)
        {
            hungerFallCheckCycle = hungerFallCycle;
        }
        else
        {
            hungerFallCheckCycle = breatheCycle;
        }

        if (hungerFallTime > hungerFallCheckCycle)
        {
            hungerFallTime = 0.0f;
            if (JBRoomLogic.mInstance.localCharacter.playerLogic.hungerFactor > 0.1f)
            {
                JBRoomLogic.mInstance.localCharacter.playerLogic.HungerValueReduce(hungerDelta);
            }
            else
            {
                //play breath audio
                JBRoomLogic.mInstance.localCharacter.audioManager.PlayOneShot(JBRoomLogic.mInstance.localCharacter.audioManager.hunger);
            }
        }

    }

    /// <summary>
    /// Only the cop is changed, to a 1-second cycle. Nothing resets these values, and calling this
    /// before the local team is set leaves the non-cop values in place.
    /// </summary>
    public void InitRoleHpRecoverCycle()
    {
        if (JBRoomLogic.mInstance.localCharacter.playerAttributes.team == PunTeams.Team.cop)
        {
            hpRecoverCycle = hpRecoverCycleCop;
            //change the value of hp delta.
            hpDelta = hpDeltaCop;
        }
    }

    private void HpRecoverTimer()
    {
        hpRecoverTime += Time.deltaTime;
        if (hpRecoverTime > hpRecoverCycle)
        {
            hpRecoverTime = 0.0f;

            // The cop heals on every cycle; other players heal only when hunger is exactly 100.
            if (JBRoomLogic.mInstance.localCharacter.playerAttributes.team == PunTeams.Team.cop)
            {
                JBRoomLogic.mInstance.localCharacter.playerLogic.HpValueRecover(hpDelta);
            }
            else
            {
                if (JBRoomLogic.mInstance.localCharacter.playerAttributes.hunger == 100)
                {
                    JBRoomLogic.mInstance.localCharacter.playerLogic.HpValueRecover(hpDelta);
                }
            }
        }
    }

    private void HeartBeatTimer()
    {
        // The timer advances only while the player is alive with 20 hp or less, and it keeps its
        // value otherwise. A beat can therefore come soon after hp drops again.
        if (JBRoomLogic.mInstance.localCharacter.m_PlayerState != REPlayerState.Dead && JBRoomLogic.mInstance.localCharacter.playerAttributes.hp <= 20)
        {
            heartbeatTimer += Time.deltaTime;
            if (heartbeatTimer > heartbeatCheckCycle)
            {
                heartbeatTimer = 0.0f;

                JBRoomLogic.mInstance.localCharacter.audioManager.PlayOneShot(JBRoomLogic.mInstance.localCharacter.audioManager.heartbeat);
            }
        }
    }

}
