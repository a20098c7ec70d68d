/*
 * Runs one client's game flow inside a Photon room. It spawns the local player, assigns cop, spy
 * and robber roles, fills and places loot chests, applies stat changes from equipment, ends the
 * match and turns animal kills into dropped props. Awake creates or finds the shared
 * JBNetworkGlobalInfo and snapshots the handbook tags enabled before play. Start then spawns the
 * player. On the master client only, Start also builds chest contents, syncs them through JBRPC
 * and spawns the chest objects. Stats flow from GameDataKit into localCharacter.playerAttributes
 * and on to its playerLogic. When the match ends or this object is destroyed, handbook entries
 * unlocked during play are disabled again by comparing against the Awake snapshot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using ProtoBuf;

using Hashtable = ExitGames.Client.Photon.Hashtable;

public class JBRoomLogic : MonoBehaviour
{
    /// <summary>
    /// Static handle set by the first instance to wake and cleared in OnDestroy; other scripts
    /// reach this component through it.
    /// </summary>
    public static JBRoomLogic mInstance;

    public GameObject globalInfoPreab;

    /// <summary>
    /// Shared room state. On the master it is the scene object created in Awake; elsewhere it is
    /// JBNetworkGlobalInfo.mInstance, which Update keeps polling for while this field is null.
    /// </summary>
    public JBNetworkGlobalInfo networkGlobalInfo;

    public GameObject chestPrefab1;
    public GameObject chestPrefab2;

    //prefab for the local Player we create
    public GameObject localPlayer;
    /// <summary>
    /// RENetworkCharacter on localPlayer. Most methods here read or replace its playerAttributes
    /// and expect it to be set, which happens in InstantiateOnePlayer only while connected.
    /// </summary>
    public RENetworkCharacter localCharacter;

    private int copNum = 0;
    private int robberNum = 0;
    private int spyNum = 0;

    /// <summary>
    /// Handbook tags that were enabled when Awake ran. ClearAllUserData leaves these alone, so only
    /// entries unlocked during the match are switched off.
    /// </summary>
    public List<string> defaultEnabledHandbookTagList = new List<string>();

    void Awake()
    {
        if (mInstance == null)
        {
            mInstance = this;
        }

        // The master creates the global info as a scene object, so it belongs to the room rather
        // than to one player. Other clients take the singleton that arrives through the network,
        // which may still be null at this point.
        if (PhotonNetwork.isMasterClient)
        {
            GameObject globalInfoInstance = PhotonNetwork.InstantiateSceneObject("JBNetworkGlobalInfo", Vector3.zero, Quaternion.identity, 0, null);
            networkGlobalInfo = globalInfoInstance.GetComponent<JBNetworkGlobalInfo>();
        }
        else
        {
            networkGlobalInfo = JBNetworkGlobalInfo.mInstance;
        }

        // The snapshot is taken before Start, so the Knife and Armor1 entries that
        // AllocateLocalPlayerRole enables for late joiners are not counted as defaults.
        GetDefaultDataAsCopy();
    }

    void OnDestroy()
    {
        // Runs before mInstance is cleared, so handbook entries unlocked in this match are reset
        // even when the scene is left without a game over.
        ClearAllUserData();

        if (mInstance != null)
        {
            mInstance = null;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        InstantiateOnePlayer();

        // Only the master fills and spawns chests; on other clients this call does nothing.
        InitChestInGameScene();
    }

    // Update is called once per frame
    void Update()
    {
        // Covers clients whose global info had not arrived during Awake. The singleton is picked
        // up once it exists, and role allocation is retried each frame until then, because
        // AllocateLocalPlayerRole does nothing while JBNetworkGlobalInfo.mInstance is null.
        if (networkGlobalInfo == null)
        {
            if (JBNetworkGlobalInfo.mInstance != null)
            {
                networkGlobalInfo = JBNetworkGlobalInfo.mInstance;
            }

            AllocateLocalPlayerRole();
        }

        if (localCharacter != null)
        {
            // While the team is none, AllocateLocalPlayerRole runs every frame. Before the match
            // it reapplies the none-team preset; once isPlaying is true it turns the player into a
            // robber.
            if (localCharacter.playerAttributes.team == PunTeams.Team.none)
            {
                AllocateLocalPlayerRole();
            }
        }
    }

    /// <summary>
    /// Clears stored user data through GameDataKit, then walks every handbook tag and disables role
    /// items that were not enabled in the Awake snapshot: Bow, Sword and Armor1 for a cop, and
    /// Knife for every other team. For example, a robber who unlocked Knife mid-match has it
    /// disabled, while a cop's Knife is left untouched. It reads localCharacter, so the local
    /// player must have been spawned.
    /// </summary>
    private void ClearAllUserData()
    {
        GameDataKit.ClearAllUserData();

        Dictionary<string, string> userCurHandbookDict = GameDataKit.GetAllHandbookTagNameDictionary();

        foreach (KeyValuePair<string, string> entry in userCurHandbookDict)
        {
            if (localCharacter.playerAttributes.team == PunTeams.Team.cop)
            {
                if (!defaultEnabledHandbookTagList.Contains(entry.Key))
                {
                    if (entry.Key == "Bow" || entry.Key == "Sword" || entry.Key == "Armor1")
                    {
                        UserdataController.SetHandbookEnabled(entry.Key, false);
                    }
                }
            }
            else
            {
                if (entry.Key == "Knife")
                {
                    if (!defaultEnabledHandbookTagList.Contains(entry.Key))
                    {
                        UserdataController.SetHandbookEnabled(entry.Key, false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Spawns the local networked player at a random start-room position and applies its first role
    /// and stats. When not connected to Photon the whole method is skipped, leaving localPlayer and
    /// localCharacter null.
    /// </summary>
    private void InstantiateOnePlayer()
    {
        if (PhotonNetwork.connected)
        {
            // The int overload of Random.Range excludes its upper bound, so every index of
            // bornPosStartRoom can be drawn and none falls outside it.
            int randomIndex = UnityEngine.Random.Range(0, GameDataKit.bornPosStartRoom.Length);

            //Create the prefab for us
            localPlayer = PhotonNetwork.Instantiate("NetworkPlayer(Clone)", GameDataKit.bornPosStartRoom[randomIndex], Quaternion.identity, 0);
            localPlayer.tag = "NetworkPlayer";

            localCharacter = localPlayer.GetComponent<RENetworkCharacter>();

            // The role is applied before the weapon update, so the null-weapon recalculation
            // starts from the team's preset attributes.
            AllocateLocalPlayerRole();

            // A null item stands for no weapon; this call seeds playerLogic's initial stats from
            // the fresh attributes.
            mInstance.UpdatePlayerAttributesAfterWeaponChanged(null);

            UIPauseDirector.mInstance.InitSettingNode();
        }
    }

    /// <summary>
    /// Sets the local role for the current room state. While a match is running, the player joins
    /// as a robber at a random in-game spawn, with Knife and Armor1 unlocked and the cop/spy card
    /// tip hidden; otherwise the none-team preset is applied. Nothing happens until
    /// JBNetworkGlobalInfo.mInstance exists, and the mid-match branch moves localPlayer, so that
    /// object must already exist.
    /// </summary>
    private void AllocateLocalPlayerRole()
    {
        if (JBNetworkGlobalInfo.mInstance != null)
        {
            PunTeams.Team characterTeam = PunTeams.Team.none;
            if (JBNetworkGlobalInfo.mInstance.isPlaying)
            {
                characterTeam = PunTeams.Team.robber;

                int bornPosIndex = UnityEngine.Random.Range(0, GameDataKit.bornPos.Length);
                localPlayer.transform.position = GameDataKit.bornPos[bornPosIndex];

                UserdataController.SetHandbookEnabled("Knife", true);
                UserdataController.SetHandbookEnabled("Armor1", true);

                UIGameManager.mInstance.copSpyCardTipButtonNode.SetActive(false);
            }

            // The attributes object is replaced outright by GameDataKit's preset for the chosen
            // team.
            if (localCharacter != null)
            {
                localCharacter.playerAttributes = GameDataKit.GetPlayerAttributes(characterTeam);
            }
        }
    }

    /// <summary>
    /// Picks one cop and one spy, makes everyone else a robber among networkPlayerList, and sends
    /// each player's attributes through JBRPC. Players with useCopCard or useSpyCard are preferred
    /// for those roles, and the spy index always differs from the cop's. Example: four players, 1
    /// and 3 hold cop cards and 3 a spy card. If 3 is drawn as cop, it leaves the spy list, which
    /// becomes empty, so the spy is redrawn from 0..3 until it is not 3. The redraw loops end only
    /// once a second index exists, so at least two players are needed.
    /// </summary>
    public void AllocateAllPlayerRole()
    {
        int playerCount = JBLocalGlobalInfo.mInstance.networkPlayerList.Count;
        //randomly select a player as cop
        int copPlayerIndex = 0;
        //randomly select a player as spy
        int spyPlayerIndex = 0;

        List<int> copCardPlayerIndexList = new List<int>();
        List<int> spyCardPlayerIndexList = new List<int>();
        for (int i = 0; i < playerCount; i++)
        {
            if (JBLocalGlobalInfo.mInstance.networkPlayerList[i].GetComponent<RENetworkCharacter>().useCopCard)
            {
                copCardPlayerIndexList.Add(i);
            }
            if (JBLocalGlobalInfo.mInstance.networkPlayerList[i].GetComponent<RENetworkCharacter>().useSpyCard)
            {
                spyCardPlayerIndexList.Add(i);
            }
        }

        if (copCardPlayerIndexList.Count > 0)
        {
            // With card holders the cop is drawn uniformly among them; otherwise it is drawn from
            // all players.
            copPlayerIndex = copCardPlayerIndexList[UnityEngine.Random.Range(0, copCardPlayerIndexList.Count)];
        }
        else
        {
            copPlayerIndex = UnityEngine.Random.Range(0, playerCount);
        }

        
        if (spyCardPlayerIndexList.Count > 0)
        {
            // A player holding both cards can only be the cop, so removing the cop index keeps the
            // two roles on different players.
            if (spyCardPlayerIndexList.Contains(copPlayerIndex)) spyCardPlayerIndexList.Remove(copPlayerIndex);

            if (spyCardPlayerIndexList.Count > 0)
            {
                spyPlayerIndex = spyCardPlayerIndexList[UnityEngine.Random.Range(0, spyCardPlayerIndexList.Count)];
            }
            else
            {
                // Rejection sampling: draws again until the index differs from the cop's.
                do
                {
                    spyPlayerIndex = UnityEngine.Random.Range(0, playerCount);
                }
                while (spyPlayerIndex == copPlayerIndex);
            }
        }
        else
        {
            do
            {
                spyPlayerIndex = UnityEngine.Random.Range(0, playerCount);
            }
            while (spyPlayerIndex == copPlayerIndex);
        }

        // Every player receives exactly one attribute set, sent to the PhotonView at the same
        // index.
        for (int tempIndex = 0; tempIndex < playerCount; tempIndex++)
        {
            if (tempIndex == copPlayerIndex)
            {
                NetworkPlayerAttributes newPlayerAttributes = GameDataKit.GetPlayerAttributes(PunTeams.Team.cop);
                newPlayerAttributes.name = JBLocalGlobalInfo.mInstance.networkPlayerList[spyPlayerIndex]
                    .GetComponent<RENetworkCharacter>().playerAttributes.name;
                JBRPC.mInstance.AllocatePlayerRole(newPlayerAttributes,
                    JBLocalGlobalInfo.mInstance.networkPlayerList[tempIndex].GetComponent<PhotonView>());
            }
            else if (tempIndex == spyPlayerIndex)
            {
                JBRPC.mInstance.AllocatePlayerRole(GameDataKit.GetPlayerAttributes(PunTeams.Team.spy),
                    JBLocalGlobalInfo.mInstance.networkPlayerList[tempIndex].GetComponent<PhotonView>());
            }
            else
            {
                JBRPC.mInstance.AllocatePlayerRole(GameDataKit.GetPlayerAttributes(PunTeams.Team.robber),
                    JBLocalGlobalInfo.mInstance.networkPlayerList[tempIndex].GetComponent<PhotonView>());
            }
        }
    }

    /// <summary>
    /// Recomputes the local attributes for the newly equipped weapon, where a null item means no
    /// weapon. It then copies damage, speed, hunger and defense into playerLogic's initial values,
    /// so that AttributesAddition starts from the updated base. It needs localCharacter, so it
    /// works only after InstantiateOnePlayer succeeded.
    /// </summary>
    public void UpdatePlayerAttributesAfterWeaponChanged(ItemData data)
    {
        string weaponTag = data == null ? string.Empty : data.tag;
        localCharacter.playerAttributes = GameDataKit.UpdatePlayerAttributesAfterWeaponChanged(localCharacter.playerAttributes, weaponTag);

        localCharacter.playerLogic.initialDamage = localCharacter.playerAttributes.damage;
        localCharacter.playerLogic.initialSpeed = localCharacter.playerAttributes.speed;
        localCharacter.playerLogic.initialHunger = localCharacter.playerAttributes.hunger;
        localCharacter.playerLogic.initialDefense = localCharacter.playerAttributes.defense;

        localCharacter.playerLogic.AttributesAddition();
    }

    /// <summary>
    /// Same sequence as the weapon version but with GameDataKit's armor update. Both methods must
    /// keep their four initial* assignments in step with the attribute fields they mirror.
    /// </summary>
    public void UpdatePlayerAttributesAfterArmorChanged(ItemData data)
    {
        string armorTag = data == null ? string.Empty : data.tag;
        localCharacter.playerAttributes = GameDataKit.UpdatePlayerAttributesAfterArmorChanged(localCharacter.playerAttributes, armorTag);

        localCharacter.playerLogic.initialDamage = localCharacter.playerAttributes.damage;
        localCharacter.playerLogic.initialSpeed = localCharacter.playerAttributes.speed;
        localCharacter.playerLogic.initialHunger = localCharacter.playerAttributes.hunger;
        localCharacter.playerLogic.initialDefense = localCharacter.playerAttributes.defense;

        localCharacter.playerLogic.AttributesAddition();
    }

    /// <summary>
    /// Keeps GameDataKit's list of enabled handbook tags as the defaults that ClearAllUserData
    /// compares against.
    /// </summary>
    private void GetDefaultDataAsCopy()
    {
        defaultEnabledHandbookTagList = GameDataKit.GetAllEnabledHandbookTagList();
    }

    /// <summary>
    /// Passes the local player's owner id together with the target PhotonView to JBRPC's skin
    /// request.
    /// </summary>
    public void SendSkinRequest(PhotonView toPhotonview)
    {
        JBRPC.mInstance.SendSkinRequest(localCharacter.photonView.ownerId, toPhotonview);
    }

    /// <summary>
    /// Master-only chest setup. It fills twenty item lists from AllocateChestItem and syncs them,
    /// then spawns chest scene objects and appends a false status and the view ID for each one in
    /// chest order. Index i of chestStatusList and chestViewIdList therefore pairs with
    /// chestItemInfoList(i+1). Indices 18 and 19 use fixed positions and hold the gloves and
    /// helicopter key added in AllocateChestItem.
    /// </summary>
    private void InitChestInGameScene()
    {
        if (PhotonNetwork.isMasterClient)
        {
            List<ChestItemInfo>[] tempChestItemInfoList = AllocateChestItem();

            // The twenty fields take array entries 0 through 19, so AllocateChestItem must return
            // at least twenty lists, meaning GameDataKit.chestNum of 20 or more.
            JBNetworkGlobalInfo.mInstance.chestData.chestItemInfoList1 = tempChestItemInfoList[0];
            JBNetworkGlobalInfo.mInstance.chestData.chestItemInfoList2 = tempChestItemInfoList[1];
            JBNetworkGlobalInfo.mInstance.chestData.chestItemInfoList3 = tempChestItemInfoList[2];
            JBNetworkGlobalInfo.mInstance.chestData.chestItemInfoList4 = tempChestItemInfoList[3];
            JBNetworkGlobalInfo.mInstance.chestData.chestItemInfoList5 = tempChestItemInfoList[4];
            JBNetworkGlobalInfo.mInstance.chestData.chestItemInfoList6 = tempChestItemInfoList[5];
            JBNetworkGlobalInfo.mInstance.chestData.chestItemInfoList7 = tempChestItemInfoList[6];
            JBNetworkGlobalInfo.mInstance.chestData.chestItemInfoList8 = tempChestItemInfoList[7];
            JBNetworkGlobalInfo.mInstance.chestData.chestItemInfoList9 = tempChestItemInfoList[8];
            JBNetworkGlobalInfo.mInstance.chestData.chestItemInfoList10 = tempChestItemInfoList[9];
            JBNetworkGlobalInfo.mInstance.chestData.chestItemInfoList11 = tempChestItemInfoList[10];
            JBNetworkGlobalInfo.mInstance.chestData.chestItemInfoList12 = tempChestItemInfoList[11];
            JBNetworkGlobalInfo.mInstance.chestData.chestItemInfoList13 = tempChestItemInfoList[12];
            JBNetworkGlobalInfo.mInstance.chestData.chestItemInfoList14 = tempChestItemInfoList[13];
            JBNetworkGlobalInfo.mInstance.chestData.chestItemInfoList15 = tempChestItemInfoList[14];
            JBNetworkGlobalInfo.mInstance.chestData.chestItemInfoList16 = tempChestItemInfoList[15];
            JBNetworkGlobalInfo.mInstance.chestData.chestItemInfoList17 = tempChestItemInfoList[16];
            JBNetworkGlobalInfo.mInstance.chestData.chestItemInfoList18 = tempChestItemInfoList[17];
            JBNetworkGlobalInfo.mInstance.chestData.chestItemInfoList19 = tempChestItemInfoList[18];
            JBNetworkGlobalInfo.mInstance.chestData.chestItemInfoList20 = tempChestItemInfoList[19];

            // Chest contents go out through JBRPC before the chest objects are spawned below.
            JBRPC.mInstance.SyncChestData(JBNetworkGlobalInfo.mInstance.chestData);

            // Allocate chest pos and rotation
            
            List<Vector3> tempChestPrisonPos = new List<Vector3>();
            List<Vector3> tempChestPrisonRot = new List<Vector3>();
            List<Vector3> tempChestOtherPos = new List<Vector3>();
            List<Vector3> tempChestOtherRot = new List<Vector3>();
            List<Vector3> tempChestAllPos = new List<Vector3>();
            List<Vector3> tempChestAllRot = new List<Vector3>();

            // These are working copies, so drawing positions without replacement leaves
            // GameDataKit's arrays unchanged.
            tempChestPrisonPos.AddRange(GameDataKit.chestPrisonPos);
            tempChestPrisonRot.AddRange(GameDataKit.chestPrisonRotation);
            tempChestOtherPos.AddRange(GameDataKit.chestOtherPos);
            tempChestOtherRot.AddRange(GameDataKit.chestOtherRotation);

            // The first chestPrisonNum spots come from prison positions and the rest, up to 18,
            // from other positions. Each drawn entry is removed from both parallel lists, which
            // keeps position and rotation paired and prevents reuse. With chestPrisonNum of 5,
            // five distinct prison spots and thirteen other spots are taken, so those lists need
            // at least 5 and 13 entries.
            while (tempChestAllPos.Count < GameDataKit.chestPrisonNum)
            {
                int tempIndex = UnityEngine.Random.Range(0, tempChestPrisonPos.Count);
                tempChestAllPos.Add(tempChestPrisonPos[tempIndex]);
                tempChestAllRot.Add(tempChestPrisonRot[tempIndex]);
                
                tempChestPrisonPos.RemoveAt(tempIndex);
                tempChestPrisonRot.RemoveAt(tempIndex);
            }
            while (tempChestAllPos.Count < 18)
            {
                int tempIndex = UnityEngine.Random.Range(0, tempChestOtherPos.Count);
                tempChestAllPos.Add(tempChestOtherPos[tempIndex]);
                tempChestAllRot.Add(tempChestOtherRot[tempIndex]);

                tempChestOtherPos.RemoveAt(tempIndex);
                tempChestOtherRot.RemoveAt(tempIndex);
            }
            
            for (int i = 0; i < GameDataKit.chestNum; i++)
            {
                string resourcesPath = string.Empty;
                GameObject tempChestPhotonObj = null;
                if (i < 18)
                {
                    // Range(1, 100) yields 1..99, so ChestPrefab1 is chosen for 51..99 (49 of 99
                    // draws) and ChestPrefab2 otherwise.
                    resourcesPath = UnityEngine.Random.Range(1, 100) > 50 ? "ChestPrefab1" : "ChestPrefab2";
                    tempChestPhotonObj = PhotonNetwork.InstantiateSceneObject(resourcesPath, tempChestAllPos[i], Quaternion.Euler(tempChestAllRot[i]), 0, null);
                }
                else if (i == 18)
                {
                    resourcesPath = UnityEngine.Random.Range(1, 100) > 50 ? "ChestPrefab1" : "ChestPrefab2";
                    tempChestPhotonObj = PhotonNetwork.InstantiateSceneObject(resourcesPath, GameDataKit.chestGlovesPos, Quaternion.Euler(GameDataKit.chestGlovesRotation), 0, null);
                }
                else if (i == 19)
                {
                    resourcesPath = UnityEngine.Random.Range(1, 100) > 50 ? "ChestPrefab1" : "ChestPrefab2";
                    tempChestPhotonObj = PhotonNetwork.InstantiateSceneObject(resourcesPath, GameDataKit.chestHelicopterKeyPos, Quaternion.Euler(GameDataKit.chestHelicopterKeyRotation), 0, null);
                }

                // Appended once per chest in spawn order, so each list index equals the chest
                // index.
                JBNetworkGlobalInfo.mInstance.chestData.chestStatusList.Add(false);
                JBNetworkGlobalInfo.mInstance.chestData.chestViewIdList.Add(tempChestPhotonObj.GetPhotonView().viewID);
            }
            
        }
    }

    /// <summary>
    /// Builds every chest's contents. For each item in GameDataKit's chest item list, a count is
    /// drawn per chest, the item's total is pushed into its [min, max] range, and nonzero counts
    /// become ChestItemInfo entries. Result index i is chest i. Indices 18 and 19 also get one
    /// Insulating Gloves and one Helicopter Key, so chestNum must be at least 20.
    /// </summary>
    public List<ChestItemInfo>[] AllocateChestItem()
    {
        List<ChestItemInfo>[] returnValue = new List<ChestItemInfo>[GameDataKit.chestNum];
        for (int i = 0; i < GameDataKit.chestNum; i++)
        {
            returnValue[i] = new List<ChestItemInfo>();
        }

        List<ChestItemData> tempChestItemList = GameDataKit.GetAllChestItemList();
        int itemCount = tempChestItemList.Count;

        List<int[]> chestItemNumEveryList = new List<int[]>();
        int[,] chestItemNumEvery = new int[GameDataKit.chestNum, itemCount];
        int[] chestItemNumSum = new int[itemCount];

        //Initialize chest item num
        for (int i = 0; i < GameDataKit.chestNum; i++)
        {
            for (int j = 0; j < itemCount; j++)
            {
                // The int Range excludes its maximum, hence the +1, so counts cover perMin..perMax
                // inclusive.
                chestItemNumEvery[i, j] = UnityEngine.Random.Range(tempChestItemList[j].perMin, tempChestItemList[j].perMax + 1);
                chestItemNumSum[j] += chestItemNumEvery[i, j];
            }
        }

        //Adjust chest item num and insure individually max
        for (int j = 0; j < itemCount; j++)
        {
            //Add item when item sum < min
            while (chestItemNumSum[j] < tempChestItemList[j].min)
            {
                //add 1 to each chest in turn
                for (int k = 0; k < GameDataKit.chestNum; k++)
                {
                    // Round-robin from chest 0 adds one to each chest still under perMax until the
                    // total reaches min. Example: three chests [0, 2, 1], perMax 2, min 5. Chest 0
                    // becomes 1 (sum 4), chest 1 is full, chest 2 becomes 2 (sum 5), and the loop
                    // stops at [1, 2, 2].
                    if (chestItemNumEvery[k, j] < tempChestItemList[j].perMax)
                    {
                        chestItemNumEvery[k, j]++;
                        chestItemNumSum[j]++;
                        if (chestItemNumSum[j] >= tempChestItemList[j].min)
                        {
                            break;
                        }
                    }
                }
            }

            //Delete item when item sum > max
            while (chestItemNumSum[j] > tempChestItemList[j].max)
            {
                //Reduce 1 from each chest in turn
                for (int k = 0; k < GameDataKit.chestNum; k++)
                {
                    // Mirror of the raise step: removes one from each chest above perMin, in index
                    // order, until the total is at most max, so per-chest bounds hold while the
                    // total is clamped.
                    if (chestItemNumEvery[k, j] > tempChestItemList[j].perMin)
                    {
                        chestItemNumEvery[k, j]--;
                        chestItemNumSum[j]--;
                        if (chestItemNumSum[j] <= tempChestItemList[j].max)
                        {
                            break;
                        }
                    }
                }
            }
        }

        // Translate chest item num info to chest item info
        for (int x = 0; x < GameDataKit.chestNum; x++)
        {
            for (int y = 0; y < itemCount; y++)
            {
                // A chest with a zero count for an item gets no entry for that item.
                if (chestItemNumEvery[x, y] > 0)
                {
                    ChestItemInfo tempItemInfo = new ChestItemInfo();
                    tempItemInfo.tag = tempChestItemList[y].tag;
                    tempItemInfo.name = tempChestItemList[y].name;
                    tempItemInfo.num = chestItemNumEvery[x, y];

                    returnValue[x].Add(tempItemInfo);
                }
            }
        }

        // Add insulating gloves in chest
        ChestItemInfo tempInsulatingGlovesInfo = new ChestItemInfo();
        tempInsulatingGlovesInfo.tag = "Insulating Gloves";
        tempInsulatingGlovesInfo.name = "Insulating Gloves";
        tempInsulatingGlovesInfo.num = 1;
        // Index 18 matches the chest spawned at chestGlovesPos in InitChestInGameScene, and index
        // 19 below matches the one at chestHelicopterKeyPos.
        returnValue[18].Add(tempInsulatingGlovesInfo);

        //Add key in chest
        ChestItemInfo tempHelicopterKeyInfo = new ChestItemInfo();
        tempHelicopterKeyInfo.tag = "Helicopter Key";
        tempHelicopterKeyInfo.name = "Helicopter Key";
        tempHelicopterKeyInfo.num = 1;
        returnValue[19].Add(tempHelicopterKeyInfo);

        return returnValue;
    }

    /// <summary>
    /// Ends the match on this client. The result must look like "&lt;flag&gt;^&lt;reason&gt;": a
    /// first part of exactly "true" means the robbers win and anything else means the cops win, and
    /// the second part is shown as the reason. The string needs at least one '^', or reading
    /// element 1 throws. The master also clears isPlaying and closes the room so no one can join
    /// the finished game.
    /// </summary>
    public void GameOver(string result)
    {
        if (PhotonNetwork.isMasterClient)
        {
            JBNetworkGlobalInfo.mInstance.isPlaying = false;
            PhotonNetwork.room.open = false;
        }
        // Clear all user data
        ClearAllUserData();

        bool isRobberWin = result.Split('^')[0] == "true";
        string descriptionText  = result.Split('^')[1];

        PopGameOverNode(isRobberWin);
        UIGameManager.mInstance.gameOverNode.SetActive(true);
        UIGameManager.mInstance.gameoverReasonText.text = descriptionText;
        UIAudioManager.mInstance.PlayOneShot(UIAudioManager.mInstance.gameOver);

        // At match end the ad manager shows an interstitial and hides the banner.
        HeyzapManager.mInstance.ShowInterstitialAd(100);
        HeyzapManager.mInstance.HideBannerAd();
    }

    /// <summary>
    /// Closes any open tip, then shows a win or loss panel for the local team. A spy wins with the
    /// cops and loses with the robbers, and a player still on team none gets no panel.
    /// </summary>
    private void PopGameOverNode(bool isRobberWin)
    {
        UIGameManager.mInstance.CloseGeneralOKSelfDefineTipNode();

        if (isRobberWin)
        {
            GameOverRobberWin();
        }
        else
        {
            GameOverCopWin();
        }
    }

    private void GameOverCopWin()
    {
        if (localCharacter.playerAttributes.team == PunTeams.Team.cop)
        {
            UIGameManager.mInstance.PopGameOverNode(true);
        }
        else if (localCharacter.playerAttributes.team == PunTeams.Team.robber)
        {
            UIGameManager.mInstance.PopGameOverNode(false);
        }
        else if (localCharacter.playerAttributes.team == PunTeams.Team.spy)
        {
            UIGameManager.mInstance.PopGameOverNode(true);
        }
    }
    private void GameOverRobberWin()
    {
        if (localCharacter.playerAttributes.team == PunTeams.Team.cop)
        {
            UIGameManager.mInstance.PopGameOverNode(false);
        }
        else if (localCharacter.playerAttributes.team == PunTeams.Team.robber)
        {
            UIGameManager.mInstance.PopGameOverNode(true);
        }
        else if (localCharacter.playerAttributes.team == PunTeams.Team.spy)
        {
            UIGameManager.mInstance.PopGameOverNode(false);
        }
    }

    /// <summary>
    /// Ends the match when everyone else has left. It does the same master-side close and data
    /// reset as GameOver, but shows a fixed reason and no team-based win panel.
    /// </summary>
    public void GameOverOnlyOnePlayerWin()
    {
        if (PhotonNetwork.isMasterClient)
        {
            JBNetworkGlobalInfo.mInstance.isPlaying = false;
            PhotonNetwork.room.open = false;
        }

        ClearAllUserData();

        UIGameManager.mInstance.gameOverNode.SetActive(true);
        UIGameManager.mInstance.gameoverReasonText.text = "All the other players left the room. Game over!";
        UIAudioManager.mInstance.PlayOneShot(UIAudioManager.mInstance.gameOver);

        HeyzapManager.mInstance.ShowInterstitialAd(100);
        HeyzapManager.mInstance.HideBannerAd();
    }

    /// <summary>
    /// Sends a drop through JBRPC one unit in front of a killed animal, using the animal's local
    /// rotation. Types 0 and 1 drop one Meat, type 2 drops one gem of a random tier, and any other
    /// type drops nothing. Position and rotation travel as "x_y_z" strings built from the float
    /// components.
    /// </summary>
    public void AnimalFallProp(int animalType, Transform animalTransform)
    {
        switch (animalType)
        {
            // Deer
            case 0:
                DropPropItemInfo tempDropPropItem = new DropPropItemInfo();
                tempDropPropItem.tag = "Meat";
                tempDropPropItem.name = "Meat";
                tempDropPropItem.num = 1;
                tempDropPropItem.isAi = true;

                // TransformDirection(forward) is the animal's facing in world space; normalizing
                // it and scaling by 1 places the drop one world unit ahead.
                Vector3 tempDeerPos = animalTransform.position + animalTransform.TransformDirection(Vector3.forward).normalized * 1;
                Vector3 tempDeerRot = animalTransform.localEulerAngles;
                tempDropPropItem.pos = tempDeerPos.x + "_" + tempDeerPos.y + "_" + tempDeerPos.z;
                tempDropPropItem.rotation = tempDeerRot.x + "_" + tempDeerRot.y + "_" + tempDeerRot.z;

                JBRPC.mInstance.CreatDropProp(tempDropPropItem);
                break;
            // Boar
            case 1:
                DropPropItemInfo tempDropPropItem1 = new DropPropItemInfo();
                tempDropPropItem1.tag = "Meat";
                tempDropPropItem1.name = "Meat";
                tempDropPropItem1.num = 1;
                tempDropPropItem1.isAi = true;

                Vector3 tempBoarPos = animalTransform.position + animalTransform.TransformDirection(Vector3.forward).normalized * 1;
                Vector3 tempBoarRot = animalTransform.localEulerAngles;
                tempDropPropItem1.pos = tempBoarPos.x + "_" + tempBoarPos.y + "_" + tempBoarPos.z;
                tempDropPropItem1.rotation = tempBoarRot.x + "_" + tempBoarRot.y + "_" + tempBoarRot.z;

                JBRPC.mInstance.CreatDropProp(tempDropPropItem1);
                break;
            // Bird
            case 2:
                DropPropItemInfo tempDropPropItem2 = new DropPropItemInfo();

                // Range(1, 1000) gives 1..999. Values 1..199 (199 values, about 20%) give tier 3,
                // 200..549 (350, 35%) give tier 2, and 550..999 (450, 45%) give tier 1. A draw of
                // 300 therefore yields the tag Gem-Lv2.
                int tempRandomTier = UnityEngine.Random.Range(1, 1000);
                int tempTier = 0;
                if (tempRandomTier < 200)
                {
                    // Tier 3
                    tempTier = 3;
                }
                else if(tempRandomTier < 550)
                {
                    // Tier 2
                    tempTier = 2;
                }
                else
                {
                    // Tier 1
                    tempTier = 1;
                }
                    
                tempDropPropItem2.tag = "Gem-Lv" + tempTier.ToString();
                tempDropPropItem2.name = "Gem-Lv" + tempTier.ToString();
                tempDropPropItem2.num = 1;
                tempDropPropItem2.isAi = true;

                Vector3 tempBirdPos = animalTransform.position + animalTransform.TransformDirection(Vector3.forward).normalized * 1;
                Vector3 tempBirdRot = animalTransform.localEulerAngles;
                tempDropPropItem2.pos = tempBirdPos.x + "_" + tempBirdPos.y + "_" + tempBirdPos.z;
                tempDropPropItem2.rotation = tempBirdRot.x + "_" + tempBirdRot.y + "_" + tempBirdRot.z;

                JBRPC.mInstance.CreatDropProp(tempDropPropItem2);
                break;
        }
    }
}
