/*
 * Carries game events between clients as Photon RPCs, all sent through one static scene
 * PhotonView. In most pairs, a public sender packs its arguments (often into a protobuf byte array
 * through ProtoSerialize) and calls RPC with the handler's name as a string. The matching [PunRPC]
 * handler then unpacks them on the target clients and hands them to singletons such as
 * JBRoomLogic, JBNetworkGlobalInfo, the UI managers or NotificationCenter. Targets are all
 * clients, the master client, or the owner of a given view. Mirror skin data that arrives before
 * its player object exists is queued, and Update retries it about once a second.
 */
using UnityEngine;
using System.Collections.Generic;

public class JBRPC : MonoBehaviour {
    /// <summary>
    /// Only the first instance to run Awake is stored; later instances leave it unchanged.
    /// </summary>
    public static JBRPC mInstance;
    /// <summary>
    /// Static and set in Start. Every sender calls RPC on it, so a sender called before any Start
    /// has run throws NullReferenceException.
    /// </summary>
    private static PhotonView mScenePhotonView; 

    //refresh skin params
    float delataTime = 0;
    /// <summary>
    /// Seconds between retries of the skin queue. delataTime counts up only while the queue is
    /// non-empty.
    /// </summary>
    float timeInterval = 1f;
    /// <summary>
    /// Skin data received for players whose objects are not yet in networkPlayerList.
    /// RefreshMirrorSkin fills it, and UpdateRefreshMirrorSkin drains it.
    /// </summary>
    List<PlayerSkinInfo> playerNeedToRefreshSkinList = new List<PlayerSkinInfo>();

	// Use this for initialization
	void Awake () {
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

	// Use this for initialization
	void Start () {
        // If this object has no PhotonView, GetComponent returns null and every later sender
        // fails.
        mScenePhotonView = GetComponent<PhotonView>();
	}
	
	// Update is called once per frame
	void Update () { 
        UpdateRefreshMirrorSkin();
	}

    /// <summary>
    /// Retries the queue at most once per interval. For example, at about 60 frames per second the
    /// timer passes 1 after about 61 frames. It then restarts from 0, and any time beyond the
    /// interval is dropped.
    /// </summary>
    void UpdateRefreshMirrorSkin() { 
        if(playerNeedToRefreshSkinList.Count > 0)
        {
            delataTime += Time.deltaTime;
            if (delataTime > timeInterval)
            {
                delataTime = 0;

                // With no network players yet, nothing is removed, so the whole queue waits
                // another interval.
                if (JBLocalGlobalInfo.mInstance.networkPlayerList.Count > 0)
                {
                    // An entry whose player is still missing goes back to the end, for the next time.
                    for (int n = playerNeedToRefreshSkinList.Count; n > 0; n--)
                    {
                        // n is fixed at the starting count, so entries re-queued during this pass
                        // are not retried until the next tick. For example, with 3 entries where
                        // one player is still missing, 1 entry is left afterwards.
                        RefreshMirrorSkinForUpdate(playerNeedToRefreshSkinList[0]);
                        // Removal comes after the call because that call may append a re-queued
                        // entry to the end. Index 0 is still the entry just handled.
                        playerNeedToRefreshSkinList.Remove(playerNeedToRefreshSkinList[0]);
                    }
                }  
            }
        }
    }

    // 游戏全局RPC 开始//////////////////////////////

    public void BroadcastGameOver(string result)
    {
        // PhotonTargets.All includes the sender, so its own handler runs too.
        mScenePhotonView.RPC("OnBroadcastGameOver", PhotonTargets.All, result);
    }

    [PunRPC]
    public void OnBroadcastGameOver(string result)
    {
        JBRoomLogic.mInstance.GameOver(result);
    }

    public void DamageToPlayer(JBDamageEventArgs damageEventArgs, PhotonView photonview)
    {
        // The argument object is turned into bytes so it can pass as a plain byte[] RPC parameter.
        byte[] bytes = ProtoSerialize.Serialize<JBDamageEventArgs>(damageEventArgs);

        // Only the client that owns the damaged player's view runs the handler.
        mScenePhotonView.RPC("OnDamageToPlayer", photonview.owner, bytes);
    }

    [PunRPC]
    public void OnDamageToPlayer(byte[] byteDamageEventArgs)
    {
        JBDamageEventArgs damageEventArgs = ProtoSerialize.Deserialize<JBDamageEventArgs>(byteDamageEventArgs);

        // The damage is applied locally through the "BeDamaged" notification. Nothing here changes
        // health directly.
        NotificationCenter.GetInstance().PostNotification("BeDamaged", this, damageEventArgs);
    }

    public void DamageToBoss(BossDamageArgs damageEventArgs)
    {
        byte[] bytes = ProtoSerialize.Serialize<BossDamageArgs>(damageEventArgs);

        // Only the master client resolves boss damage.
        mScenePhotonView.RPC("OnDamageToBoss", PhotonTargets.MasterClient, bytes);
    }

    [PunRPC]
    public void OnDamageToBoss(byte[] byteDamageEventArgs)
    {
        BossDamageArgs damageEventArgs = ProtoSerialize.Deserialize<BossDamageArgs>(byteDamageEventArgs);
        // The view may already be gone, for example after the boss is destroyed. In that case the
        // message is dropped.
        if (PhotonView.Find(damageEventArgs.viewID) != null)
        {
            GameObject TobossDamaged = PhotonView.Find(damageEventArgs.viewID).gameObject;
            if (TobossDamaged != null)
            {
                // DontRequireReceiver means no error is raised if nothing on the object handles
                // OnBossBeDamaged.
                TobossDamaged.SendMessage("OnBossBeDamaged", damageEventArgs, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    public void HadKillARobber(PhotonView photonview)
    {
        // A parameterless RPC to the killer's owner, who credits the kill to its own local
        // character.
        mScenePhotonView.RPC("OnHadKillARobber", photonview.owner);
    }

    [PunRPC]
    public void OnHadKillARobber()
    {
        JBRoomLogic.mInstance.localCharacter.playerLogic.OnHadKillARobber();
    }

    public void AllocatePlayerRole(NetworkPlayerAttributes cAttributesArgs, PhotonView photonview)
    {
        byte[] bytes = ProtoSerialize.Serialize<NetworkPlayerAttributes>(cAttributesArgs);
        mScenePhotonView.RPC("OnAllocatePlayerRole", photonview.owner, bytes);
    }

    [PunRPC]
    public void OnAllocatePlayerRole(byte[] byteAttributesArgs)
    {
        NetworkPlayerAttributes cAttributesArgs = ProtoSerialize.Deserialize<NetworkPlayerAttributes>(byteAttributesArgs);
        NotificationCenter.GetInstance().PostNotification("AllocatePlayerRole", this, cAttributesArgs);
    }

    // 全局任务系统相关网络通讯 ////////////////////////////////////////////////////////////

    public void BroadcastTask(int index)
    {
        // Every client, the sender included, stores the new task index and posts "BroadcastTask".
        mScenePhotonView.RPC("OnBroadcastTask", PhotonTargets.All, index);
    }

    [PunRPC]
    public void OnBroadcastTask(int index)
    {
        if (JBNetworkGlobalInfo.mInstance == null)
        {
            return;  
        }
        JBNetworkGlobalInfo.mInstance.taskIndex = index;
        NotificationCenter.GetInstance().PostNotification("BroadcastTask", this, System.EventArgs.Empty);
    }

    public void SpyTaskFinish()
    {
        mScenePhotonView.RPC("OnSpyTaskFinish", PhotonTargets.All);
    }

    [PunRPC]
    public void OnSpyTaskFinish()
    {
        // Only the master resets the task round. Every client still shows the success UI.
        if (PhotonNetwork.isMasterClient)
        { 
            if (JBNetworkGlobalInfo.mInstance == null)
            {
                return;
            }
            JBNetworkGlobalInfo.mInstance.ResetForNewTaskRound();
        }

        UITaskManager.mInstance.TaskSuccess();
    }

    public void SpyTaskFail()
    {
        mScenePhotonView.RPC("OnSpyTaskFail", PhotonTargets.All);
    }

    [PunRPC]
    public void OnSpyTaskFail()
    {
        if (JBNetworkGlobalInfo.mInstance == null)
        {
            return;
        }
        // Every client marks the spy as exposed and disables voting before showing the failure UI.
        JBNetworkGlobalInfo.mInstance.spyHasExposed = true;
        JBNetworkGlobalInfo.mInstance.canVote = false;

        UITaskManager.mInstance.TaskFailed();
    }

    // 全局投票系统相关网络通讯 ///////////////////////////////////////////////////////

    public void SendCanVoteToMaster(bool canVote)
    {
        // The vote permission is stored only on the master's JBNetworkGlobalInfo.
        mScenePhotonView.RPC("OnSendCanVoteToMaster", PhotonTargets.MasterClient, canVote);
    }

    [PunRPC]
    public void OnSendCanVoteToMaster(bool canVote)
    {
        if (JBNetworkGlobalInfo.mInstance == null)
        {
            return;
        }
        JBNetworkGlobalInfo.mInstance.canVote = canVote;
    }

    public void RequestSeekVoteToMaster(string name)
    {
        mScenePhotonView.RPC("OnRequestSeekVote", PhotonTargets.MasterClient, name);
    }

    [PunRPC]
    public void OnRequestSeekVote(string name)
    {
        // Unlike the other handlers here, this one does not check for a null JBNetworkGlobalInfo.
        JBNetworkGlobalInfo.mInstance.ProcessVoteRequest(name);
    }

    public void StartVoteToAll(string name)
    {
        // Every client shows the vote prompt for the named player.
        mScenePhotonView.RPC("OnStartVote", PhotonTargets.All, name);
    }

    [PunRPC]
    public void OnStartVote(string name)
    {
        UIVoteManager.mInstance.ShowSeekVoteNode(name);
    }

    public void SubmitPlayerNameForVote(string name)
    {
        // The master tallies votes by player name.
        mScenePhotonView.RPC("OnSubmitVoteIndex", PhotonTargets.MasterClient, name);
    }

    [PunRPC]
    public void OnSubmitVoteIndex(string name)
    {
        if (JBNetworkGlobalInfo.mInstance == null)
        {
            return;
        }
        JBNetworkGlobalInfo.mInstance.IncreaseVotesForPlayer(name);
    }

    public void NotificationVoteResultToAll(string name)
    {
        mScenePhotonView.RPC("OnNotificationVoteResultToAll", PhotonTargets.All, name);
    }

    [PunRPC]
    public void OnNotificationVoteResultToAll(string result)
    {
        UIVoteManager.mInstance.ShowVoteResult(result);
    }

    // 全局结束////////////////////////////// 

    // 游戏场景RPC 开始/////////////////////////// 
    public void CreatDropProp(DropPropItemInfo info)
    {
        // A null info sends nothing.
        if (info != null)
        {
            byte[] bytes = ProtoSerialize.Serialize<DropPropItemInfo>(info);
            mScenePhotonView.RPC("OnCreatDropProp", PhotonTargets.MasterClient, bytes);
        }
    }

    [PunRPC]
    public void OnCreatDropProp(byte[] infoByte)
    {
        DropPropItemInfo info = ProtoSerialize.Deserialize<DropPropItemInfo>(infoByte);

        // Only the master creates the dropped item's network object.
        JBNetworkKit.mInstance.CreateNetworkDroppedItem(info);
    }

    //丢弃物品的网络同步函数 begin
    public void DestroyDropProRPC(GameObject TodestoryGameobject)
    {
        DropPropItemInfo eventArgs = new DropPropItemInfo();
        // The object must carry a PhotonView; otherwise GetPhotonView gives null and this line
        // throws.
        eventArgs.propsViewID = TodestoryGameobject.GetPhotonView().viewID;
        byte[] bytes = ProtoSerialize.Serialize<DropPropItemInfo>(eventArgs);
        // The handler is private, but PUN still finds it by its name string, so renaming it breaks
        // this call.
        mScenePhotonView.RPC("DestroyedDropProRPC", PhotonTargets.MasterClient, bytes);
    }


    [PunRPC]
    void DestroyedDropProRPC(byte[] byteArrayPropsEventArgs)
    {
        DropPropItemInfo propsEventArgs = ProtoSerialize.Deserialize<DropPropItemInfo>(byteArrayPropsEventArgs);
        if (PhotonView.Find(propsEventArgs.propsViewID) != null)
        {
            GameObject TodestroyedGameobject = PhotonView.Find(propsEventArgs.propsViewID).gameObject;
            if(TodestroyedGameobject!= null)
            {
                // The master runs PhotonNetwork.Destroy, which removes the object for the other
                // clients as well.
                PhotonNetwork.Destroy(TodestroyedGameobject);
            }
        }
    }
    //丢弃物品的网络同步函数 end

    //网络AI销毁的网络同步函数 begin
    public void DestroyNetworkAIRPC(GameObject TodestoryGameobject)
    {
        NetworkAIItemInfo eventArgs = new NetworkAIItemInfo();
        // Same flow as the drop-prop destroy, for network AI objects.
        eventArgs.NetworkAIViewID = TodestoryGameobject.GetPhotonView().viewID;
        byte[] bytes = ProtoSerialize.Serialize<NetworkAIItemInfo>(eventArgs);
        mScenePhotonView.RPC("DestroyedNetworkAIRPC", PhotonTargets.MasterClient, bytes);
    }


    [PunRPC]
    void DestroyedNetworkAIRPC(byte[] byteArrayAIEventArgs)
    {
        NetworkAIItemInfo aiEventArgs = ProtoSerialize.Deserialize<NetworkAIItemInfo>(byteArrayAIEventArgs);
        if (PhotonView.Find(aiEventArgs.NetworkAIViewID) != null)
        {
            GameObject TodestroyedGameobject = PhotonView.Find(aiEventArgs.NetworkAIViewID).gameObject;
            if (TodestroyedGameobject != null)
            {
                PhotonNetwork.Destroy(TodestroyedGameobject);
            }
        }
    }
    //网络AI销毁的网络同步函数 end

    // 宝箱系统相关网络通讯 /////////////////////////////////////////////////////

    public void OpenChest(int index)
    {
        // The index is serialized with ProtoSerialize before it is sent.
        byte[] bytes = ProtoSerialize.Serialize<int>(index);
        mScenePhotonView.RPC("OnOpenChest", PhotonTargets.All, bytes);
    }

    [PunRPC]
    public void OnOpenChest(byte[] indexByte)
    {
        int index = ProtoSerialize.Deserialize<int>(indexByte);

        // The index selects the chest's view id. An index beyond chestViewIdList throws
        // ArgumentOutOfRangeException, and a missing view or ChestPrefab throws
        // NullReferenceException.
        PhotonView.Find(JBNetworkGlobalInfo.mInstance.chestData.chestViewIdList[index]).gameObject.GetComponent<ChestPrefab>().OpenChest(index);

        if (PhotonNetwork.isMasterClient)
        {
            // Only the master records the open flag. Other clients' flags change only through
            // OnSyncChestData.
            JBNetworkGlobalInfo.mInstance.chestData.chestStatusList[index] = true;
        }        
    }

    public void CloseChest(ChestInfo chestInfo)
    {
        byte[] bytes = ProtoSerialize.Serialize<ChestInfo>(chestInfo);
        mScenePhotonView.RPC("OnCloseChest", PhotonTargets.All, bytes);
    }

    [PunRPC]
    public void OnCloseChest(byte[] infoByte)
    {
        ChestInfo info = ProtoSerialize.Deserialize<ChestInfo>(infoByte);

        PhotonView.Find(JBNetworkGlobalInfo.mInstance.chestData.chestViewIdList[info.index]).gameObject.GetComponent<ChestPrefab>().CloseChest();
        // Unlike opening, closing clears the flag on every client.
        JBNetworkGlobalInfo.mInstance.chestData.chestStatusList[info.index] = false;

        // This runs on every client with the item list sent by the closer.
        GameDataKit.SetChestItemInfoListByIndex(JBNetworkGlobalInfo.mInstance.chestData, info.index, info.infoList);
    }
     
    public void SyncChestData(ChestData data)
    {
        byte[] bytes = ProtoSerialize.Serialize<ChestData>(data);

        // Sends the whole chest state to everyone, the sender included.
        mScenePhotonView.RPC("OnSyncChestData", PhotonTargets.All, bytes);
    }

    [PunRPC]
    public void OnSyncChestData(byte[] infoByte)
    {
        ChestData data = ProtoSerialize.Deserialize<ChestData>(infoByte);
        // The received object replaces the old one as a whole. Lists taken from the previous
        // chestData are no longer the live ones.
        JBNetworkGlobalInfo.mInstance.chestData = data;
    }

    //通知玩家的门是否是打开的
    public void SetDoorStatus(DoorItemInfo doorItemInfo)
    {
        byte[] bytes = ProtoSerialize.Serialize<DoorItemInfo>(doorItemInfo);

        mScenePhotonView.RPC("OnSetDoorStatus", PhotonTargets.All, bytes);
    }

    [PunRPC]
    public void OnSetDoorStatus(byte[] doorItemInfo)
    {
        DoorItemInfo info = ProtoSerialize.Deserialize<DoorItemInfo>(doorItemInfo);
        JBLocalGlobalInfo.mInstance.UpdateDoorItem(info);
    }

    //通知玩家按钮是否是按下状态
    public void SyncHandleStatus(string status, PhotonPlayer player)
    {
        // Goes to a single player only, not to the whole room.
        mScenePhotonView.RPC("OnSyncHandleStatus", player, status);
    }

    [PunRPC]
    public void OnSyncHandleStatus(string status)
    {
        JBNetworkGlobalInfo.mInstance.handleStausStr = status;
        // The status string is stored before every door is refreshed, so the refresh sees the new
        // value.
        JBLocalGlobalInfo.mInstance.UpdateAllDoorItem();
    }

    //网络消息发送
    public void AddOneSystemMessage(string msg)
    {
        byte[] bytes = ProtoSerialize.Serialize<string>(msg);
         
        // Every client, the sender included, appends the system message.
        mScenePhotonView.RPC("OnAddOneSystemMessage", PhotonTargets.All, bytes);
    }

    [PunRPC]
    public void OnAddOneSystemMessage(byte[] msgArg)
    { 
        string msg = ProtoSerialize.Deserialize<string>(msgArg);
        UIMessageManager.mInstance.OnAddOneSystemMessage(msg);
    }

    public void AddOneChatMessage(string msg)
    {
        byte[] bytes = ProtoSerialize.Serialize<string>(msg);

        // Every client appends the team chat message.
        mScenePhotonView.RPC("OnAddOneChatMessage", PhotonTargets.All, bytes);
    }

    [PunRPC]
    public void OnAddOneChatMessage(byte[] msgArg)
    {
        string msg = ProtoSerialize.Deserialize<string>(msgArg);
        UIMessageManager.mInstance.TeamChat(msg);
    }

    //Npc 状态
    public void SetNpcStatus(int arg)
    {
        byte[] bytes = ProtoSerialize.Serialize<int>(arg);

        // These NPC states live only on the master.
        mScenePhotonView.RPC("OnSetNpcStatus", PhotonTargets.MasterClient, bytes);
    }

    [PunRPC]
    public void OnSetNpcStatus(byte[] arg)
    {
        int status = ProtoSerialize.Deserialize<int>(arg);
        JBNetworkGlobalInfo.mInstance.npcStatus = status;
    }

    public void SetNpcStatus2(int arg)
    {
        byte[] bytes = ProtoSerialize.Serialize<int>(arg);

        mScenePhotonView.RPC("OnSetNpcStatus2", PhotonTargets.MasterClient, bytes);
    }

    [PunRPC]
    public void OnSetNpcStatus2(byte[] arg)
    {
        int status = ProtoSerialize.Deserialize<int>(arg);
        JBNetworkGlobalInfo.mInstance.npcStatus2 = status;
    }

    //玩家从船逃跑用网络通讯
    public void SetPlayerLeaveByBoat(bool bLeave)
    {
        byte[] bytes = ProtoSerialize.Serialize<bool>(bLeave);
        // Every client, the sender included, ends the game with the robbers winning.
        mScenePhotonView.RPC("OnSetPlayerLeaveByBoat", PhotonTargets.All, bytes);
    }

    [PunRPC]
    public void OnSetPlayerLeaveByBoat(byte[] arg)
    {
        bool bLeave = ProtoSerialize.Deserialize<bool>(arg);
        JBRoomLogic.mInstance.GameOver("true^Someone Escape Success By Boat! Robbers win.");
    }

    //操作下水管道的门
    public void SetSewerStatus(bool isOpen)
    {
        byte[] bytes = ProtoSerialize.Serialize<bool>(isOpen);

        // From here on, each scene-object state is sent only to the master and stored in its
        // JBNetworkGlobalInfo.
        mScenePhotonView.RPC("OnSetSewerStatus", PhotonTargets.MasterClient, bytes);
    }

    [PunRPC]
    public void OnSetSewerStatus(byte[] arg)
    {
        bool isOpen = ProtoSerialize.Deserialize<bool>(arg);
        JBNetworkGlobalInfo.mInstance.sewerOpen = isOpen;
    }

    //操作电线
    public void SetWireStatus(bool isBroken)
    {
        byte[] bytes = ProtoSerialize.Serialize<bool>(isBroken);

        mScenePhotonView.RPC("OnSetWireStatus", PhotonTargets.MasterClient, bytes);
    }

    [PunRPC]
    public void OnSetWireStatus(byte[] arg)
    {
        bool isBroken = ProtoSerialize.Deserialize<bool>(arg);
        JBNetworkGlobalInfo.mInstance.wireBroken = isBroken;
    }

    //操作飞机门
    public void SetPlaneDoorStatus(bool isOpen)
    {
        byte[] bytes = ProtoSerialize.Serialize<bool>(isOpen);

        mScenePhotonView.RPC("OnSetPlaneDoorStatus", PhotonTargets.MasterClient, bytes);
    }

    [PunRPC]
    public void OnSetPlaneDoorStatus(byte[] arg)
    {
        bool isOpen = ProtoSerialize.Deserialize<bool>(arg);
        JBNetworkGlobalInfo.mInstance.planeDoorOpen = isOpen;
    }
     
    //操作警局门
    public void SetCopOfficeDoorStatus(bool isOpen)
    {
        byte[] bytes = ProtoSerialize.Serialize<bool>(isOpen);

        mScenePhotonView.RPC("OnSetCopOfficeDoorStatus", PhotonTargets.MasterClient, bytes);
    }

    [PunRPC]
    public void OnSetCopOfficeDoorStatus(byte[] arg)
    {
        bool isOpen = ProtoSerialize.Deserialize<bool>(arg);
        JBNetworkGlobalInfo.mInstance.copOfficeDoorOpen = isOpen;
    }

    //操作架具
    public void SetLadderStatus(bool isSetup)
    {
        byte[] bytes = ProtoSerialize.Serialize<bool>(isSetup);

        mScenePhotonView.RPC("OnSetLadderStatus", PhotonTargets.MasterClient, bytes);
    }

    [PunRPC]
    public void OnSetLadderStatus(byte[] arg)
    {
        bool isSetup = ProtoSerialize.Deserialize<bool>(arg);
        JBNetworkGlobalInfo.mInstance.ladderisSetup = isSetup;
    }

    //操作架具
    public void SetLadderStatus2(bool isSetup)
    {
        byte[] bytes = ProtoSerialize.Serialize<bool>(isSetup);

        mScenePhotonView.RPC("OnSetLadderStatus2", PhotonTargets.MasterClient, bytes);
    }

    [PunRPC]
    public void OnSetLadderStatus2(byte[] arg)
    {
        bool isSetup = ProtoSerialize.Deserialize<bool>(arg);
        JBNetworkGlobalInfo.mInstance.ladderisSetup2 = isSetup;
    }

    //操作风帆
    public void SetSailsStatus(bool isSetup)
    {
        byte[] bytes = ProtoSerialize.Serialize<bool>(isSetup);

        mScenePhotonView.RPC("OnSetSailsStatus", PhotonTargets.MasterClient, bytes);
    }

    [PunRPC]
    public void OnSetSailsStatus(byte[] arg)
    {
        bool isSetup = ProtoSerialize.Deserialize<bool>(arg);
        JBNetworkGlobalInfo.mInstance.sailisSetup = isSetup;
    }

    //操作舵
    public void SetRudderStatus(bool isSetup)
    {
        byte[] bytes = ProtoSerialize.Serialize<bool>(isSetup);

        mScenePhotonView.RPC("OnSetRudderStatus", PhotonTargets.MasterClient, bytes);
    }

    [PunRPC]
    public void OnSetRudderStatus(byte[] arg)
    {
        bool isSetup = ProtoSerialize.Deserialize<bool>(arg);
        JBNetworkGlobalInfo.mInstance.rudderisSetup = isSetup;
    }

    //归还密道位置
    public void SetSecretPassageComeBackPositionIndex(int arg)
    {
        byte[] bytes = ProtoSerialize.Serialize<int>(arg);

        // The room position index is stored on the master only.
        mScenePhotonView.RPC("OnSetSecretPassageComeBackPositionIndex", PhotonTargets.MasterClient, bytes);
    }

    [PunRPC]
    public void OnSetSecretPassageComeBackPositionIndex(byte[] arg)
    {
        int index = ProtoSerialize.Deserialize<int>(arg);
        JBNetworkGlobalInfo.mInstance.mSecretPassageComeBackRoomPositionIndex = index;
    }

    //同步随身换装的镜子贴图
    public void SendSkinRequest(int fromPhotonPlayerOwerId, PhotonView toPhotonview)
    {
        byte[] bytes = ProtoSerialize.Serialize<int>(fromPhotonPlayerOwerId);

        // Asks the owner of toPhotonview to send back its skin, passing the requester's player id.
        mScenePhotonView.RPC("ReceiveSkinRequest", toPhotonview.owner, bytes);
    }

    [PunRPC]
    public void ReceiveSkinRequest(byte[] arg)
    {
        int photonOwner = ProtoSerialize.Deserialize<int>(arg);
        // Find returns null if the requester has left, and then no reply is sent.
        PhotonPlayer photonP = PhotonPlayer.Find(photonOwner);
        if (photonP != null)
        {
            PlayerSkinInfo psi = new PlayerSkinInfo();
            // The reply carries the local character's view id. The requester matches this id
            // against its networkPlayerList.
            psi.id = JBRoomLogic.mInstance.localCharacter.photonView.viewID;
            psi.skinData = SkinManager.mInstance.SerializeSkinData(SkinManager.mInstance.myCharacterSkinEntity.tex);

            SendSkinInfo(psi, photonP);
        }
    }

    public void SendSkinInfo(PlayerSkinInfo skinInfo, PhotonPlayer photonPlayer)
    {
        byte[] bytes = ProtoSerialize.Serialize<PlayerSkinInfo>(skinInfo);
        // The reply goes only to the requesting player.
        mScenePhotonView.RPC("ReceiveSkinInfo", photonPlayer, bytes);
    }

    [PunRPC]
    public void ReceiveSkinInfo(byte[] arg)
    {
        PlayerSkinInfo info = ProtoSerialize.Deserialize<PlayerSkinInfo>(arg);
        if (info != null)
        {
            RefreshMirrorSkin(info);
        }
    }

    /// <summary>
    /// Applies the skin at once if a player with the same viewID is in networkPlayerList. Otherwise
    /// it queues the data for UpdateRefreshMirrorSkin.
    /// </summary>
    void RefreshMirrorSkin(PlayerSkinInfo skinInfo)
    {
        if (JBLocalGlobalInfo.mInstance.networkPlayerList.Count > 0)
        {
            for (int i = 0; i < JBLocalGlobalInfo.mInstance.networkPlayerList.Count; i++)
            {
                if (skinInfo.id == JBLocalGlobalInfo.mInstance.networkPlayerList[i].GetComponent<PhotonView>().viewID)
                {
                    Material mat = SkinManager.DeserializeSkinDataToMat(skinInfo.skinData);
                    JBLocalGlobalInfo.mInstance.networkPlayerList[i].GetComponent<RENetworkCharacter>().ChangedMirrorSkinMat(mat);  
                    return; 
                }
            }
            playerNeedToRefreshSkinList.Add(skinInfo);
        }
        else
        {
            // An empty player list also queues the data.
            playerNeedToRefreshSkinList.Add(skinInfo);
        }
    }

    /// <summary>
    /// Used only from the retry loop, which runs only when networkPlayerList is non-empty. A player
    /// that is still missing is re-queued at the end.
    /// </summary>
    void RefreshMirrorSkinForUpdate(PlayerSkinInfo skinInfo)
    {
        if (JBLocalGlobalInfo.mInstance.networkPlayerList.Count > 0)
        {
            for (int i = 0; i < JBLocalGlobalInfo.mInstance.networkPlayerList.Count; i++)
            {
                if (skinInfo.id == JBLocalGlobalInfo.mInstance.networkPlayerList[i].GetComponent<PhotonView>().viewID)
                {
                    Material mat = SkinManager.DeserializeSkinDataToMat(skinInfo.skinData);
                    JBLocalGlobalInfo.mInstance.networkPlayerList[i].GetComponent<RENetworkCharacter>().ChangedMirrorSkinMat(mat);
                    return;
                }
            }
            playerNeedToRefreshSkinList.Add(skinInfo);
        }
    }

    public void IAPCompensate(string tag_Num)
    {
        // Every client, the sender included, applies the compensation to its own user data.
        mScenePhotonView.RPC("OnIAPCompensate", PhotonTargets.All, tag_Num);
    }

    [PunRPC]
    public void OnIAPCompensate(string tag_Num)
    {
        // Null or empty input grants nothing.
        if (tag_Num == string.Empty || tag_Num == null)
        {
            return;
        }

        // The expected form is "Tag_Count". For example, "Coin_100" gives the tag "Coin" and the
        // count 100, so AddCoin(100) runs; any other tag goes to the warehouse. Input without an
        // underscore throws IndexOutOfRangeException, and a non-integer count throws
        // FormatException.
        string tag = tag_Num.Split('_')[0];
        int count = int.Parse(tag_Num.Split('_')[1]);
        // Zero or negative counts grant nothing.
        if (count > 0)
        {
            if (tag == "Coin")
            {
                UserdataController.AddCoin(count);
            }
            else
            {
                UserdataController.AddWarehouseItemNum(tag, count); 
            }
        }
    }
}
