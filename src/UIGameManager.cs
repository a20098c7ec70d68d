using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The match HUD: tips, the general tip with its self-defined button, the death countdown, the
/// game-over screen, the potion cooldown images, and the master's start of the match.
/// </summary>
public class UIGameManager : MonoBehaviour
{
    public static UIGameManager mInstance;

    // plain tip
    public GameObject tipNode;
    public Text tipText;

    // general tip, its one button is defined by whoever pops it
    public GameObject generalTipNode;
    public Text generalTipText;
    public Button generalTipBtn;
    public Text generalTipBtnText;

    // game over
    public GameObject gameOverNode;
    public Text gameoverReasonText;
    public GameObject gameOverWinObj;
    public GameObject gameOverLoseObj;

    // death countdown
    public GameObject dieNode;
    public Text dieCountdownText;

    // role
    public Text roleText;
    public GameObject copSpyCardTipButtonNode;

    public GameObject damageScreenLogo;
    public GameObject everyplayToggleObj;

    // potion cooldown
    public Image sprintPotionCdImage;
    public Image sprintPotionCdImageFg;
    public Image ragePotionCdImage;
    public Image ragePotionCdImageFg;
    public Image recoveryPotionCdImage;
    public Image recoveryPotionCdImageFg;

    private const int dieCountdownTime = 10;

    // The master starts the match only once per room.
    private bool mMatchStarted = false;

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
        UpdateStartMatch();
    }

    /// <summary>
    /// Once two players are in the room and both player objects are listed, the master allocates
    /// the roles and starts the clock. A match already playing (a new master after the old one left)
    /// is not started again.
    /// </summary>
    private void UpdateStartMatch()
    {
        if (mMatchStarted || !PhotonNetwork.isMasterClient || PhotonNetwork.room == null)
        {
            return;
        }
        if (JBNetworkGlobalInfo.mInstance == null || JBLocalGlobalInfo.mInstance == null)
        {
            return;
        }

        if (JBNetworkGlobalInfo.mInstance.isPlaying)
        {
            mMatchStarted = true;
            return;
        }

        // AllocateAllPlayerRole draws the spy until it differs from the cop, so it needs two
        // listed players.
        if (PhotonNetwork.room.playerCount >= 2 && JBLocalGlobalInfo.mInstance.networkPlayerList.Count >= 2)
        {
            mMatchStarted = true;
            JBRoomLogic.mInstance.AllocateAllPlayerRole();
            JBNetworkGlobalInfo.mInstance.StartToPlay();
        }
    }

    #region tip

    public void PopTipNode(string content)
    {
        tipNode.SetActive(true);
        tipText.text = content;
    }

    public void CloseTipNode()
    {
        UIAudioManager.mInstance.PlayOneShot(UIAudioManager.mInstance.baseBtn);
        tipNode.SetActive(false);
    }

    /// <summary>
    /// The caller adds its own listener to generalTipBtn right after this call. Earlier listeners are
    /// removed first, since some callers hide the node without CloseGeneralTipNode.
    /// </summary>
    public void PopGeneralTipNode(string content, string btnLabel)
    {
        generalTipBtn.onClick.RemoveAllListeners();
        generalTipNode.SetActive(true);
        generalTipText.text = content;
        generalTipBtnText.text = btnLabel;
    }

    public void CloseGeneralTipNode()
    {
        generalTipBtn.onClick.RemoveAllListeners();
        generalTipNode.SetActive(false);
    }

    /// <summary>
    /// Closes whatever tip is open, so the result screen is not covered.
    /// </summary>
    public void CloseGeneralOKSelfDefineTipNode()
    {
        CloseGeneralTipNode();
        tipNode.SetActive(false);
    }

    #endregion

    #region game over

    public void PopGameOverNode(bool isWin)
    {
        gameOverNode.SetActive(true);
        gameOverWinObj.SetActive(isWin);
        gameOverLoseObj.SetActive(!isWin);
        UIAudioManager.mInstance.PlayOneShot(isWin ? UIAudioManager.mInstance.gameWin : UIAudioManager.mInstance.gameLose);
    }

    /// <summary>
    /// Leaves the room and goes back to the lobby through the loading scene; the lobby connects
    /// again when it starts.
    /// </summary>
    public void QuitBtnPressed()
    {
        UIAudioManager.mInstance.PlayOneShot(UIAudioManager.mInstance.baseBtn);
        CloseGeneralTipNode();
        JBNetworkKit.mInstance.DisconnectPhotonNetwork();
        ToolClass.LoadLevel("UINewLobby");
    }

    #endregion

    #region death

    public void DieToStartCountdown()
    {
        StartCoroutine(EnumDieCountdown());
    }

    private IEnumerator EnumDieCountdown()
    {
        dieNode.SetActive(true);
        for (int i = dieCountdownTime; i > 0; i--)
        {
            dieCountdownText.text = i.ToString();
            yield return new WaitForSeconds(1.0f);
        }
        dieNode.SetActive(false);

        NotificationCenter.GetInstance().PostNotification("Respawn", this);
    }

    #endregion

    #region role

    /// <summary>
    /// Cards can no longer be used once the roles are out. The role is shown in its team colour.
    /// </summary>
    public void InitUIAfterAllocateRole()
    {
        copSpyCardTipButtonNode.SetActive(false);

        switch (JBRoomLogic.mInstance.localCharacter.playerAttributes.team)
        {
            case PunTeams.Team.cop:
                roleText.text = ToolClass.ColorString("Cop", GameDataKit.copColor);
                break;
            case PunTeams.Team.spy:
                roleText.text = ToolClass.ColorString("Spy", GameDataKit.spyColor);
                break;
            default:
                roleText.text = ToolClass.ColorString("Robber", GameDataKit.robberColor);
                break;
        }
    }

    #endregion

    #region bag

    // The banner is kept off while the bag covers the screen.
    public void OpenBagAdMobMove()
    {
        HeyzapManager.mInstance.HideBannerAd();
    }

    public void CloseBagAdMobMove()
    {
        HeyzapManager.mInstance.ShowBannerAd();
    }

    #endregion
}
