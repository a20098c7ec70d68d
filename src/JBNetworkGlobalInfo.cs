/*
 * Room-wide game state shared through Photon. The master client advances the countdown, the
 * day/night cycle, spy task rounds and vote arbitration during play, and OnPhotonSerializeView
 * copies the fields to the other clients in a fixed order. Door handle state is not part of that
 * stream; it is sent to each newly connected player by RPC instead. Its public methods start play,
 * open and count votes, and unlock the next task round, and other code reaches it through the
 * static mInstance.
 */
using System.Linq;
using UnityEngine;

public class JBNetworkGlobalInfo : Photon.MonoBehaviour
{
    public static JBNetworkGlobalInfo mInstance;

    // public field
    public int remainTime = 0;
    public int pastTime = 0;

    public int dayOrNightPastTime = 0;

    public bool isNight = false;

    /// <summary>
    /// Day ends once dayOrNightPastTime passes 840. The counter keeps running through the night
    /// until it passes 1200, so a night lasts about 360 seconds before the counter resets to 0.
    /// </summary>
    private const int nightCycle = 1200;
    private const int dayCycle = 840;

    private float vTime = 0;

    public bool isPlaying = false;

    //--------------------------------------------------

    public ChestData chestData = new ChestData();

    /// <summary>
    /// Sent as single bytes, so they must stay within 0 to 255. The same limit holds for taskIndex,
    /// mSecretPassageComeBackRoomPositionIndex and mNetworkAINum.
    /// </summary>
    public int npcStatus = 0;
    public int npcStatus2 = 0;

    public bool sewerOpen = false;
    public bool wireBroken = false;

    public bool planeDoorOpen = false;
    public bool copOfficeDoorOpen = false;

    public bool ladderisSetup = false;
    public bool ladderisSetup2 = false;
    public bool sailisSetup = false;
    public bool rudderisSetup = false;

    //---------------------------------------------------

    public string handleStausStr = "00000000000000000000000000000^00000000000000000000000000000";

    //---------------------------------------
    public bool spyHasExposed = false;//spy player exposed his idendify, false is hide

    public int mSecretPassageComeBackRoomPositionIndex = 0;

    public int mNetworkAINum = 0;

    //task
    public int taskIndex = 0; // the index of task each round, it is changed when each new round was started.

    /// <summary>
    /// Seconds counted toward the next task; it advances only while no task is open.
    /// </summary>
    private int taskRoundTime = 0;

    private const int taskPublishTimeCycle = 300;

    private bool spyTaskBeingPerform = false; //this is for lock. Once spy player perform this time's task, the new task can be publish.

    //vote

    public bool canVote = false;
    private int voteTimes = 0;
    private float arbitrateVoteDelataTime = 0;

    private bool canArbitrateVoteCountdown = false;

    /// <summary>
    /// Vote counts keyed by candidate name for the current vote, cleared after each arbitration.
    /// </summary>
    private System.Collections.Generic.Dictionary<string, int> statVotesDic = new System.Collections.Generic.Dictionary<string, int>();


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

    void Start()
    {
        // Only the master sets the countdown; other clients receive it through serialization.
        if (PhotonNetwork.isMasterClient)
        {
            // get default room time
            remainTime = UserdataController.GetDefaultRoomTime();
        }
    }

    #region phonyton callback

    // The doors' handles are not in the serialized state, so the master sends them to a late joiner.
    void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
    {
        if (PhotonNetwork.isMasterClient)
        {
            JBRPC.mInstance.SyncHandleStatus(handleStausStr, newPlayer);
        }
    }

    void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
    {
    }

    #endregion

    void Update()
    {
        if (PhotonNetwork.isMasterClient)
        {
            if (isPlaying)
            {
                vTime += Time.deltaTime;
                // Once more than a second has built up, each counter steps by one and vTime
                // restarts at zero.
                if (vTime > 1.0f)
                {
                    vTime = 0f;

                    // update time 
                    remainTime--;
                    pastTime++;

                    dayOrNightPastTime++;

                    if (isNight)
                    {
                        if (dayOrNightPastTime > nightCycle)
                        {
                            dayOrNightPastTime = 0;
                            isNight = false;
                        }
                    }
                    else
                    {
                        if (dayOrNightPastTime > dayCycle)
                        {
                            isNight = true;
                        }
                    }

                    // game is over 
                    if (remainTime <= 0)
                    {
                        // Clearing isPlaying stops the countdown and task publishing from the next
                        // frame on.
                        isPlaying = false;
                        pastTime = 0;

                        //masterClient's method for all clients.
                        JBRPC.mInstance.BroadcastGameOver("false^Time out, and Game over!");
                    }


                    // publish task if spy doesnot expoed his identity

                    if (!spyHasExposed)
                    {
                        // Task rounds advance once per second and stop for good once the spy is
                        // exposed.
                        UpdateTaskPublish();
                    }
                }

                // The vote countdown is checked every frame of play, not only once per second.
                UpdateForArbitrateVoteResult();
            }
        }
    }

    #region callback  for space


    // task 
    public void StartToPlay()
    {
        if (PhotonNetwork.isMasterClient)
        {
            isPlaying = true;
            // About half of games start at night, with the counter placed at the start of night so
            // the first night has its full length.
            if (Random.Range(1, 1000) > 500)
            {
                isNight = true;
                dayOrNightPastTime = dayCycle;
            }
            else
            {
                isNight = false;
                dayOrNightPastTime = 0;
            }
        }
    }

    // task 
    private void UpdateTaskPublish()
    {
        // After 300 unlocked seconds, a random task index from 0 to taskTotalNum minus one is
        // broadcast. The lock then holds until ResetForNewTaskRound.
        if (!spyTaskBeingPerform)
        {
            taskRoundTime++;
            if (taskRoundTime >= taskPublishTimeCycle)
            {
                spyTaskBeingPerform = true; //lock
                taskRoundTime = 0; //reset

                // publish a task everyround
                taskIndex = Random.Range(0, GameDataKit.taskTotalNum);
                JBRPC.mInstance.BroadcastTask(taskIndex); //masterClient's method for all clients.
            }
        }
    }

    // task 
    public void ResetForNewTaskRound()
    {
        spyTaskBeingPerform = false;
    }

    public void ProcessVoteRequest(string name)
    {
        // A request is accepted only while canVote is set. It closes voting to further requests
        // and starts the 30-second countdown checked in UpdateForArbitrateVoteResult.
        if (canVote)
        {
            JBRPC.mInstance.StartVoteToAll(name);

            canVote = false;
            canArbitrateVoteCountdown = true;
        }
    }

    public void IncreaseVotesForPlayer(string name)
    {
        // Every current candidate is seeded with zero before counting, so a name outside
        // robberNamelist gets no vote.
        foreach (string s in JBLocalGlobalInfo.mInstance.robberNamelist)
        {
            if (!statVotesDic.ContainsKey(s))
            {
                statVotesDic.Add(s, 0);
            }
        }

        if (statVotesDic.ContainsKey(name))
        {
            statVotesDic[name] = statVotesDic[name] + 1;
        }
    }

    public void ArbitrateVoteResult()
    {
        int maxValue = 0;
        string maxKey = string.Empty;

        // A result needs votes cast from at least half as many players as there are candidates.
        if (statVotesDic.Values.Sum() * 2 >= JBLocalGlobalInfo.mInstance.robberNamelist.Count)
        {

            // Counts are compared with a strict greater-than, so among tied leaders whichever the
            // dictionary yields first wins. For example, with 4 candidates at least 2 votes are
            // needed in total, since 2 times 2 is 4.
            foreach (var kv in statVotesDic)
            {
                if (kv.Value > maxValue)
                {
                    maxValue = kv.Value;
                    maxKey = kv.Key;
                }
            }
        }

        //If nobody cries, there's no need to cry.
        if (maxKey != string.Empty)
        {
            voteTimes++;
        }

        // The result sent is the chosen name, empty if none, followed by '^0' for the first
        // decided vote and '^1' from the second on. For example, a first result for a player named
        // A is "A^0".
        if (voteTimes > 1)
        {
            maxKey = maxKey + "^1";
        }
        else
        {
            maxKey = maxKey + "^0";
        }

        JBRPC.mInstance.NotificationVoteResultToAll(maxKey);

        // Clearing the tallies lets the next vote start from zero.
        statVotesDic.Clear();
        canVote = false;//forbid arbitrate again.
    }

    private void UpdateForArbitrateVoteResult()
    {
        if (canArbitrateVoteCountdown)
        {
            arbitrateVoteDelataTime += Time.deltaTime;
            // Thirty seconds after a vote opens, the master arbitrates once and stops the
            // countdown.
            if (arbitrateVoteDelataTime > 30.0f)
            {
                arbitrateVoteDelataTime = 0;
                canArbitrateVoteCountdown = false;
                ArbitrateVoteResult();
            }
        }
    }

    #endregion

    #region OnPhotonSerializeView implement


    /// <summary>
    /// The write and read order must match field by field. Values sent as bytes must be unboxed as
    /// byte on receipt before widening to int, because unboxing to any other type throws.
    /// </summary>
    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.isWriting)
        {
            stream.SendNext(remainTime);
            stream.SendNext(pastTime);
            stream.SendNext(dayOrNightPastTime);

            stream.SendNext(isNight);

            stream.SendNext(isPlaying);

            stream.SendNext((byte)taskIndex);

            stream.SendNext(canVote);

            stream.SendNext((byte)npcStatus);
            stream.SendNext((byte)npcStatus2);
            stream.SendNext(sewerOpen);
            stream.SendNext(wireBroken);
            stream.SendNext(planeDoorOpen);
            stream.SendNext(copOfficeDoorOpen);
            stream.SendNext(ladderisSetup);
            stream.SendNext(ladderisSetup2);
            stream.SendNext(sailisSetup);
            stream.SendNext(rudderisSetup);


            stream.SendNext(spyHasExposed);

            stream.SendNext((byte)mSecretPassageComeBackRoomPositionIndex);

            stream.SendNext((byte)mNetworkAINum);
        }
        else
        {
            remainTime = (int)stream.ReceiveNext();
            pastTime = (int)stream.ReceiveNext();
            dayOrNightPastTime = (int)stream.ReceiveNext();

            isNight = (bool)stream.ReceiveNext();

            isPlaying = (bool)stream.ReceiveNext();

            taskIndex = (byte)stream.ReceiveNext();

            canVote = (bool)stream.ReceiveNext();

            npcStatus = (byte)stream.ReceiveNext();
            npcStatus2 = (byte)stream.ReceiveNext();
            sewerOpen = (bool)stream.ReceiveNext();
            wireBroken = (bool)stream.ReceiveNext();
            planeDoorOpen = (bool)stream.ReceiveNext();
            copOfficeDoorOpen = (bool)stream.ReceiveNext();

            ladderisSetup = (bool)stream.ReceiveNext();
            ladderisSetup2 = (bool)stream.ReceiveNext();
            sailisSetup = (bool)stream.ReceiveNext();
            rudderisSetup = (bool)stream.ReceiveNext();

            spyHasExposed = (bool)stream.ReceiveNext();

            mSecretPassageComeBackRoomPositionIndex = (byte)stream.ReceiveNext();

            mNetworkAINum = (byte)stream.ReceiveNext();
        }
    }


    #endregion


}
