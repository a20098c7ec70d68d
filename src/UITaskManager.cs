using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the spy task the master announces ("BroadcastTask") with its remaining time. The spy
/// finishes it by doing what it says; when the time runs out the master fails it and the spy is
/// exposed.
/// </summary>
public class UITaskManager : MonoBehaviour
{
    public static UITaskManager mInstance;

    public GameObject taskNode;
    public Text taskText;
    public Text taskTimeText;

    private int curTaskIndex = -1;
    private float taskRemainTime = 0f;
    private bool isTaskRunning = false;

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
        NotificationObserver.mInstance.AddEventHandler("BroadcastTask", OnBroadcastTask);
    }

    void Update()
    {
        if (!isTaskRunning)
        {
            return;
        }

        taskRemainTime -= Time.deltaTime;
        if (taskRemainTime > 0f)
        {
            taskTimeText.text = ToolClass.ParseTimeSeconds(Mathf.CeilToInt(taskRemainTime));

            // The library and the restaurant guard have no trigger call of their own; the spy's
            // place flags finish them.
            JBPlayerLogic playerLogic = JBRoomLogic.mInstance.localCharacter.playerLogic;
            if (playerLogic.isInLibrary)
            {
                TaskFinishCheck((int)TaskIndex.LibraryVisite);
                TaskFinishCheck((int)TaskIndex.LibraryGuard);
            }
            if (playerLogic.isInRestaurant)
            {
                TaskFinishCheck((int)TaskIndex.RestaurantGuard);
            }
        }
        else
        {
            isTaskRunning = false;
            taskTimeText.text = ToolClass.ParseTimeSeconds(0);
            // The master alone sends the failure, so it is sent once even if the spy has left.
            if (PhotonNetwork.isMasterClient)
            {
                JBRPC.mInstance.SpyTaskFail();
            }
        }
    }

    public void OnBroadcastTask(object sender, System.EventArgs e)
    {
        curTaskIndex = JBNetworkGlobalInfo.mInstance.taskIndex;
        taskRemainTime = GameDataKit.GetTaskTimeList()[curTaskIndex];
        isTaskRunning = true;

        taskNode.SetActive(true);
        taskText.text = "Spy Task: " + GameDataKit.GetSpyTaskList()[curTaskIndex];
        taskTimeText.text = ToolClass.ParseTimeSeconds((int)taskRemainTime);
    }

    /// <summary>
    /// Only the spy finishes a task, and only the one that is running now. A finished task opens one
    /// vote for the others.
    /// </summary>
    public void TaskFinishCheck(int index)
    {
        if (isTaskRunning && index == curTaskIndex && JBRoomLogic.mInstance.localCharacter.playerAttributes.team == PunTeams.Team.spy)
        {
            isTaskRunning = false;
            JBRPC.mInstance.SpyTaskFinish();
            JBRPC.mInstance.SendCanVoteToMaster(true);
        }
    }

    public void TaskSuccess()
    {
        isTaskRunning = false;
        taskNode.SetActive(false);
        UIMessageManager.mInstance.AddOneLocalSystemMessage("The spy finished his task! Find him out with a vote.");
    }

    public void TaskFailed()
    {
        isTaskRunning = false;
        taskNode.SetActive(false);
        UIAudioManager.mInstance.PlayOneShot(UIAudioManager.mInstance.spyWillExposed);
        UIMessageManager.mInstance.AddOneLocalSystemMessage("The spy failed his task and is exposed: " + JBLocalGlobalInfo.mInstance.spyName + "!");
    }
}
