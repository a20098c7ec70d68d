using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Voting to seek the spy. While the master allows a vote anyone may ask for one; everyone then
/// picks a suspect, and the master announces who got the most votes.
/// </summary>
public class UIVoteManager : MonoBehaviour
{
    public static UIVoteManager mInstance;

    // asks the master for a vote, shown while a vote is allowed
    public GameObject seekVoteBtnObj;

    public GameObject voteNode;
    public Text voteTitleText;
    public GameObject voteGrid;
    // a Button with a Text child, one per suspect
    public GameObject votePlayerItemPrefab;

    private List<GameObject> votePlayerItemObjList = new List<GameObject>();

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
        bool canVote = JBNetworkGlobalInfo.mInstance != null && JBNetworkGlobalInfo.mInstance.canVote && !voteNode.activeSelf;
        if (seekVoteBtnObj.activeSelf != canVote)
        {
            seekVoteBtnObj.SetActive(canVote);
        }
    }

    public void SeekVoteBtnPressed()
    {
        UIAudioManager.mInstance.PlayOneShot(UIAudioManager.mInstance.baseBtn);
        seekVoteBtnObj.SetActive(false);
        JBRPC.mInstance.RequestSeekVoteToMaster(JBRoomLogic.mInstance.localCharacter.playerAttributes.name);
    }

    /// <summary>
    /// name is the player who asked for the vote. The suspects are the robbers' names, the hidden spy
    /// among them.
    /// </summary>
    public void ShowSeekVoteNode(string name)
    {
        voteNode.SetActive(true);
        voteTitleText.text = name + " asks to seek the spy. Who is the spy?";

        foreach (GameObject item in votePlayerItemObjList)
        {
            Destroy(item);
        }
        votePlayerItemObjList.Clear();

        List<string> suspectList = new List<string>(JBLocalGlobalInfo.mInstance.robberNamelist);
        foreach (string suspect in suspectList)
        {
            GameObject tmpObj = Instantiate(votePlayerItemPrefab);
            tmpObj.transform.SetParent(voteGrid.transform);
            tmpObj.transform.localScale = Vector3.one;
            tmpObj.GetComponentInChildren<Text>().text = suspect;
            tmpObj.GetComponent<Button>().onClick.AddListener(() => VoteForPlayer(suspect));
            votePlayerItemObjList.Add(tmpObj);
        }
    }

    // One vote each: the node closes once a suspect is chosen.
    public void VoteForPlayer(string name)
    {
        UIAudioManager.mInstance.PlayOneShot(UIAudioManager.mInstance.baseBtn);
        voteNode.SetActive(false);
        JBRPC.mInstance.SubmitPlayerNameForVote(name);
    }

    public void CloseVoteNodeBtnPressed()
    {
        UIAudioManager.mInstance.PlayOneShot(UIAudioManager.mInstance.baseBtn);
        voteNode.SetActive(false);
    }

    /// <summary>
    /// result is "name^n" from the master; an empty name means nobody got a vote.
    /// </summary>
    public void ShowVoteResult(string result)
    {
        voteNode.SetActive(false);

        string name = result.Split('^')[0];
        string resultText = string.Empty;
        if (name == string.Empty)
        {
            resultText = "Nobody was voted out.";
        }
        else if (name == JBLocalGlobalInfo.mInstance.spyNameForVote)
        {
            resultText = name + " was voted out, and " + name + " is the spy!";
        }
        else
        {
            resultText = name + " was voted out, but " + name + " is not the spy.";
        }
        UIGameManager.mInstance.PopTipNode(resultText);
    }
}
