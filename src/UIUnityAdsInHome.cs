/*
 * Offers a home-screen rewarded video worth one coin, limited by a count kept in
 * UserdataController. AdsBtnPressed shows a confirm tip while the count is below 10, and
 * WatchVideo plays the ad or reports failure. VideoPlaySucess adds the coin, increments the count
 * and refreshes the red-dot logo.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIUnityAdsInHome : MonoBehaviour {

    public static UIUnityAdsInHome mInstance;
    public GameObject adsTipLogo;

    // Use this for initialization
    void Awake() {
        mInstance = this;
    }

    void OnDestroy() {
        mInstance = null;
    }

    // Use this for initialization
    void Start() {
        //预先玩一次广告
        HeyzapManager.mInstance.FetchIncentivizedAd();
        this.RefreshRewardVideoTipLogo();
    }

    // Update is called once per frame
    void Update() {

    }

    public void AdsBtnPressed() {

        if (UserdataController.GetHomeRewardVideoCount() < 10) {
            UIHomeDirector.mInstance.TipsGeneralButton("Watch a video to get a coin!", "Ok");
            // Listeners are cleared first so repeated presses do not stack WatchVideo calls;
            // WatchVideo is added before the button sound, so it runs first.
            UIHomeDirector.mInstance.tips_generalButtonBtn.onClick.RemoveAllListeners();
            UIHomeDirector.mInstance.tips_generalButtonBtn.onClick.AddListener(delegate () {
                WatchVideo();
            });
            UIHomeDirector.mInstance.tips_generalButtonBtn.onClick.AddListener(delegate () {
                UIAudios.mInstance.UIAudioButton();
            });
        }
        else {
            UIHomeDirector.mInstance.TipsGeneral("You’ve watched all the available videos today. Please come back tomorrow to get more free coins.");
        }
    }

    private void WatchVideo() {

        if (HeyzapManager.mInstance.IsAvailableIncentivizedAd()) {
            HeyzapManager.mInstance.ShowIncentivizedAd();
        } else {
            this.VideoPlayFail();
            HeyzapManager.mInstance.FetchIncentivizedAd();
        }
        // The tip node is hidden whether or not the ad was shown.
        UIHomeDirector.mInstance.tips_generalButtonTipNodeObj.SetActive(false);
    }

    public void VideoPlaySucess() {
        UIHomeDirector.mInstance.TipsGeneral("Congratulations on getting 1 coin.");
        UserdataController.AddCoin(1);
        // The count rises only on success, so failed plays do not use up the limit.
        UserdataController.AddHomeRewardVideoCount();
        this.RefreshRewardVideoTipLogo();
    }

    public void VideoPlayFail() {
        UIHomeDirector.mInstance.TipsGeneral("Sorry! It's failed to play a video.");
    }
    /// <summary>
    /// 刷新看视频获得奖励的红点logo
    /// </summary>
    private void RefreshRewardVideoTipLogo() {
        // More than 9 is the same limit of 10 that AdsBtnPressed checks, so the logo hides exactly
        // when the button stops offering videos.
        if(UserdataController.GetHomeRewardVideoCount() > 9) {
            this.adsTipLogo.SetActive(false);
        } else {
            this.adsTipLogo.SetActive(true);
        }  
    }
}
