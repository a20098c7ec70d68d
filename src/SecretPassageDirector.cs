using UnityEngine;

/// <summary>
/// The way out of the prison. Players' hits send the passage states to the master
/// (JBNetworkGlobalInfo keeps and syncs them); every client shows them on the objects here. A robber
/// who reaches the boat once its sails and rudder are set up escapes, and the robbers win.
/// </summary>
public class SecretPassageDirector : MonoBehaviour
{
    public static SecretPassageDirector mInstance;

    // hidden once open or broken
    public GameObject sewerObstacleObj;
    public GameObject wireMessObj;
    public GameObject planeDoorObj;
    public GameObject copOfficeDoorObj;

    // shown once set up
    public GameObject ladderObj;
    public GameObject ladder2Obj;
    public GameObject sailsObj;
    public GameObject rudderObj;

    // where a robber boards the boat
    public Transform boatBoardPoint;
    public float boatBoardDistance = 3f;

    private bool hasLeftByBoat = false;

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

    void Update()
    {
        JBNetworkGlobalInfo info = JBNetworkGlobalInfo.mInstance;
        if (info == null)
        {
            return;
        }

        ShowObj(sewerObstacleObj, !info.sewerOpen);
        ShowObj(wireMessObj, !info.wireBroken);
        ShowObj(planeDoorObj, !info.planeDoorOpen);
        ShowObj(copOfficeDoorObj, !info.copOfficeDoorOpen);
        ShowObj(ladderObj, info.ladderisSetup);
        ShowObj(ladder2Obj, info.ladderisSetup2);
        ShowObj(sailsObj, info.sailisSetup);
        ShowObj(rudderObj, info.rudderisSetup);

        UpdateLeaveByBoat(info);
    }

    private void UpdateLeaveByBoat(JBNetworkGlobalInfo info)
    {
        if (hasLeftByBoat || !info.isPlaying || !info.sailisSetup || !info.rudderisSetup)
        {
            return;
        }

        RENetworkCharacter localCharacter = JBRoomLogic.mInstance.localCharacter;
        if (localCharacter != null && localCharacter.playerAttributes.team == PunTeams.Team.robber)
        {
            if (Vector3.Distance(localCharacter.transform.position, boatBoardPoint.position) < boatBoardDistance)
            {
                hasLeftByBoat = true;
                JBRPC.mInstance.SetPlayerLeaveByBoat(true);
            }
        }
    }

    // Dug with a spade at night (JBPlayerLogic checks both).
    public void AttackSubwayEntranceObtacleInPlayGround()
    {
        if (!JBNetworkGlobalInfo.mInstance.sewerOpen)
        {
            JBRPC.mInstance.SetSewerStatus(true);
        }
    }

    // Cut with pliers and gloves on (JBPlayerLogic checks both).
    public void AttackWireMess()
    {
        if (!JBNetworkGlobalInfo.mInstance.wireBroken)
        {
            JBRPC.mInstance.SetWireStatus(true);
        }
    }

    // Opened with the helicopter key, which JBPlayerLogic takes.
    public void AttackPlaneDoor()
    {
        JBRPC.mInstance.SetPlaneDoorStatus(true);
    }

    private void ShowObj(GameObject obj, bool isShow)
    {
        if (obj.activeSelf != isShow)
        {
            obj.SetActive(isShow);
        }
    }
}
