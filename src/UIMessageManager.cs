/*
 * Keeps two on-screen message feeds, system and chat, each built from a ready queue, a visible
 * list and a parallel list of per-message ages in seconds. Update adds the frame time to every age
 * and, every 0.4 seconds, runs both refresh methods. Each refresh drops expired lines, moves at
 * most one queued message into view, trims the feed to its size cap and rewrites the Text. The
 * OnAdd and AddOneLocal methods queue a message and refresh at once, while the AddOne methods pass
 * the text to JBRPC.mInstance instead. TeamChat rewrites an incoming "from^message^to" line for
 * the local player before queuing it, and PopOneMessage spawns a separate popup object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class UIMessageManager : MonoBehaviour {
     
    /// <summary>
    /// Singleton reference, set only by the first instance to wake, through which other classes
    /// reach the feeds.
    /// </summary>
    public static UIMessageManager mInstance;
    public Text systemMsgText; 
    public Text chatMsgText;

    /// <summary>
    /// Visible lines, oldest first; each index matches the same index in the live-time list, so
    /// every add and remove touches both lists together.
    /// </summary>
    private List<string> systemMsgList = new List<string>();
    private List<string> chatMsgList = new List<string>();

    /// <summary>
    /// Messages waiting to be shown; a refresh takes at most one from the front per call.
    /// </summary>
    private List<string> systemMsgReadyList = new List<string>();
    private List<string> chatMsgReadyList = new List<string>();

    /// <summary>
    /// Seconds each visible message has been on screen, advanced every frame.
    /// </summary>
    private List<float> systemMsgLiveTimeList = new List<float>();
    private List<float> chatMsgLiveTimeList = new List<float>();

    /// <summary>
    /// Seconds since the last batch refresh; reset to zero once it passes allMsgUIRefreshCycle.
    /// </summary>
    private float deltaTime = 0.0f;
    private const float allMsgUIRefreshCycle = 0.4f;

    /// <summary>
    /// Caps on visible lines; chat lines expire after 5 seconds and system lines after 7.
    /// </summary>
    private const int systemMsgMaxNum = 4;
    private const int chatMsgMaxNum = 6;
    private const float chatMsgLiveTimeCycle = 5.0f;
    private const float sysMsgLiveTimeCycle = 7.0f;

    public GameObject popMsgPrefab;
    public GameObject popParentPlay;
    public GameObject popParentChest;
    public GameObject popParentUseCardNode;
    public GameObject popParentBag;


    //初始化函数 
    void Awake() {
        if(mInstance == null) {
            mInstance = this;
        }
    }
    //注销函数
    void OnDestroy() {
        if(mInstance != null) {
            mInstance = null;
        }
    }
    //初始化函数
    void Start () {
        //初始化消息
        systemMsgText.text = string.Empty;
        chatMsgText.text = string.Empty;
	}

    //刷新
    void Update() {
        RefreshAllMessage();
    }

    //刷新系统和聊天信息的显示
    void RefreshAllMessage() {
        // Ages advance every frame, but expiry and dequeue run only in the batch, so a line can
        // stay up to about 0.4 seconds past its lifetime; at 60 fps the batch runs roughly every
        // 25 frames.
        deltaTime += Time.deltaTime;
        for(int i = 0; i < systemMsgLiveTimeList.Count; i++) {
            systemMsgLiveTimeList[i] = systemMsgLiveTimeList[i] + Time.deltaTime;
        }

        for(int i = 0; i < chatMsgLiveTimeList.Count; i++) {
            chatMsgLiveTimeList[i] = chatMsgLiveTimeList[i] + Time.deltaTime;
        }

        if(deltaTime > allMsgUIRefreshCycle) {
            deltaTime = 0.0f;
            RefreshSystemMessage();
            RefreshChatMessage();
        }
    }

    //刷新系统信息，根据List已经ready得List合并信息
    void RefreshSystemMessage() {
        // Drops messages older than the lifetime; the counter is reset after a removal because
        // RemoveAt shifts later entries down.
        for(int i = 0; i < systemMsgList.Count; i++) {
            if(systemMsgLiveTimeList[i] > sysMsgLiveTimeCycle) {
                systemMsgList.RemoveAt(i);
                systemMsgLiveTimeList.RemoveAt(i);
                i = 0;//handle multi removeAt
            }
        }

        string dequeueReadyMsg = string.Empty;

        //read
        if(systemMsgReadyList.Count > 0) {
            dequeueReadyMsg = systemMsgReadyList[0];
            systemMsgReadyList.RemoveAt(0);
        }

        //store 
        if(dequeueReadyMsg != string.Empty) {
            systemMsgList.Add(dequeueReadyMsg);
            systemMsgLiveTimeList.Add(0.0f);

            // A fifth visible message pushes out index 0 together with its age.
            if(systemMsgList.Count > systemMsgMaxNum) {
                systemMsgList.RemoveAt(0);
                systemMsgLiveTimeList.RemoveAt(0);
            }
        }

        //merge and display
        string displayString = string.Empty;
        // Joins lines with newlines, newest at the bottom; an empty list clears the Text.
        if(systemMsgList.Count > 0) {
            for(int i = 0; i < systemMsgList.Count; ++i) {
                if(displayString != string.Empty) {
                    displayString += "\n";
                }
                displayString += systemMsgList[i];
            }
            systemMsgText.text = displayString;
        } else {
            systemMsgText.text = string.Empty;
        }
    }

    //刷新聊天信息
    void RefreshChatMessage() {
        for(int i = 0; i < chatMsgList.Count; i++) {
            if(chatMsgLiveTimeList[i] > chatMsgLiveTimeCycle) {
                chatMsgList.RemoveAt(i);
                chatMsgLiveTimeList.RemoveAt(i);
                i = 0;//handle multi removeAt
            }
        }

        string dequeueReadyMsg = string.Empty;
        //read
        if(chatMsgReadyList.Count > 0) {
            dequeueReadyMsg = chatMsgReadyList[0];
            chatMsgReadyList.RemoveAt(0);
        }

        //store 
        if(dequeueReadyMsg != string.Empty) {
            //"from^message^to"对显示的信息进行拆分
            if(dequeueReadyMsg.Split('^').Length == 3) {
                string From = dequeueReadyMsg.Split('^')[0];
                string Message = dequeueReadyMsg.Split('^')[1];
                string Targets = dequeueReadyMsg.Split('^')[2];
                if(From == "You") {
                    if(Targets == "All") {
                        dequeueReadyMsg = "You :" + Message;
                    } else {
                        dequeueReadyMsg = From + " to " + Targets + " :" + Message;
                        dequeueReadyMsg = ToolClass.ColorString(dequeueReadyMsg, "#EE00EE");
                    }
                } else {
                    if(Targets == "All") {
                        dequeueReadyMsg = From + " :" + Message;
                    } else {
                        dequeueReadyMsg = From + " to " + Targets + " :" + Message;
                        dequeueReadyMsg = ToolClass.ColorString(dequeueReadyMsg, "#EE00EE");
                    }
                }
            } else if(dequeueReadyMsg.Split('^').Length == 2) {
                string From = dequeueReadyMsg.Split('^')[0];
                string Message = dequeueReadyMsg.Split('^')[1];
                // Two parts: "Bob^hi" becomes "Bob:hi".
                dequeueReadyMsg = dequeueReadyMsg.Replace("^", ":");
            }
            chatMsgList.Add(dequeueReadyMsg);
            chatMsgLiveTimeList.Add(0.0f);

            // Chat keeps at most six lines, removing the oldest with its age.
            if(chatMsgList.Count > chatMsgMaxNum) {
                chatMsgList.RemoveAt(0);
                chatMsgLiveTimeList.RemoveAt(0);
            }
        }

        //merge and display
        string displayString = string.Empty;
        if(chatMsgList.Count > 0) {
            for(int i = 0; i < chatMsgList.Count; ++i) {
                if(displayString != string.Empty) {
                    displayString += "\n";
                }
                displayString += chatMsgList[i];
            }
            chatMsgText.text = displayString;
        } else {
            chatMsgText.text = string.Empty;
        }
    }

    //结算界面 advertisement
    public void AddOneSystemMessage(string message) {
        // Non-empty text goes to JBRPC.mInstance rather than into the local queue; queuing here is
        // done by OnAddOneSystemMessage.
        if(message != string.Empty) {
            JBRPC.mInstance.AddOneSystemMessage(message);
        }
    }  

    //聊天框信息
    public void AddOneChatMessage(string message) {
        if(message != string.Empty) {
            JBRPC.mInstance.AddOneChatMessage(message);
        }
    }

    /// <summary>
    /// Queues and refreshes at once, so nothing waits for the 0.4 second cycle; the call also runs
    /// expiry and dequeues only the front of the queue, which may be an older message.
    /// </summary>
    public void OnAddOneSystemMessage(string message) {
        if(message != string.Empty) {
            systemMsgReadyList.Add(message);
            RefreshSystemMessage();
        }
    }

    public void OnAddOneChatMessage(string message) {
        if(message != string.Empty) {
            chatMsgReadyList.Add(message);
            RefreshChatMessage();
        }
    }

    /// <summary>
    /// Expects at least three '^'-separated parts, since index 2 is read. A sender matching the
    /// local player's name is relabelled "You". "All" passes unchanged. "Cop" reaches only cop-team
    /// players as "Spy^msg^You", and "Spy" only spy-team players as "Cop^msg^You". Any other case
    /// is dropped. Example: "Ann^go^Cop" on a cop client is shown as "Spy to You :go" in colour.
    /// </summary>
    public void TeamChat(string msg) {
        string From = msg.Split('^')[0];
        string Message = msg.Split('^')[1];
        string Targets = msg.Split('^')[2];
        string message = msg;

        if(From == JBRoomLogic.mInstance.localCharacter.playerAttributes.name) {
            message = "You^" + Message + "^" + Targets;
            OnAddOneChatMessage(message);
        } else if(Targets == "All") {
            OnAddOneChatMessage(message);
        } else {
            if(Targets == "Cop") {
                if(JBRoomLogic.mInstance.localCharacter.playerAttributes.team == PunTeams.Team.cop) {
                    message = "Spy^" + Message + "^You";
                    OnAddOneChatMessage(message);
                }
            } else if(Targets == "Spy") {
                if(JBRoomLogic.mInstance.localCharacter.playerAttributes.team == PunTeams.Team.spy) {
                    message = "Cop^" + Message + "^You";
                    OnAddOneChatMessage(message);
                }
            }
        }
    }

    /// <summary>
    /// Same queue-and-refresh path as OnAddOneSystemMessage, for text produced on this client.
    /// </summary>
    public void AddOneLocalSystemMessage(string message) {
        if(message != string.Empty) {
            systemMsgReadyList.Add(message);
            RefreshSystemMessage();
        }
    }
    
    public void AddOneLocalChatMessage(string message) {
        if(message != string.Empty) {
            chatMsgReadyList.Add(message);
            RefreshChatMessage();
        }
    }

    /// <summary>
    /// Each call creates a new popMsgPrefab copy under popParent, 50 units above its local origin
    /// at unit scale, and hands the content to its UIPopMsgPrefab.
    /// </summary>
    public void PopOneMessage(string content, GameObject popParent) {
        GameObject go = GameObject.Instantiate(popMsgPrefab, Vector3.zero, Quaternion.identity);
        go.transform.SetParent(popParent.transform);
        go.transform.localPosition = new Vector3(0f, 50f, 0f);
        go.transform.localScale = Vector3.one;
        go.GetComponent<UIPopMsgPrefab>().PopMsg(content);
    }
}
