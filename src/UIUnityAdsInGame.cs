/*
 * Offers an in-game rewarded-video button on a timer and hands out a random reward. Update
 * alternates two phases. While the button is hidden it waits adsIntervalTime seconds, then shows
 * the button only if HeyzapManager reports an ad ready, and otherwise fetches and waits again.
 * While the button is shown it hides it after adsIntervalTimeToDisactive seconds. Pressing the
 * button opens a tip whose button calls WatchVideo, which shows the ad or reports failure; the
 * public VideoPlaySucess grants the reward.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIUnityAdsInGame : MonoBehaviour {

    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so callers must check it for null once this object is
    /// gone.
    /// </summary>
    public static UIUnityAdsInGame mInstance;
    private float adsIntervalTime;
    private float adsActiveTime;
    private float adsDisactiveTime;
    public GameObject adsBtn;
    private bool adsBtnIsActive;
    /// <summary>
    /// Seconds the button stays visible before it is hidden and the wait restarts.
    /// </summary>
    private float adsIntervalTimeToDisactive = 60;

    // Use this for initialization
    void Awake() {
        mInstance = this;
    }

    void OnDestroy() {
        mInstance = null;
    }

    // Use this for initialization
    void Start() {
        adsBtn.SetActive(false);
        RandomAdsIntervalTime();
        //预先玩一次广告
        HeyzapManager.mInstance.FetchIncentivizedAd();
    }

    // Update is called once per frame
    void Update() {
        if (adsBtnIsActive) {   
            adsActiveTime += Time.deltaTime;
            if (adsActiveTime > adsIntervalTimeToDisactive) {
                adsBtn.SetActive(false);
                adsBtnIsActive = false;
                this.adsActiveTime = 0;
                // Both timers are zeroed on each phase change, so each phase is measured from its
                // own start; the button reappears at the earliest 180 seconds after it hides.
                RandomAdsIntervalTime();
            }
        } else {
            adsDisactiveTime += Time.deltaTime;
            if (adsDisactiveTime > adsIntervalTime) {
                if (HeyzapManager.mInstance.IsAvailableIncentivizedAd()) {
                    this.adsBtn.SetActive(true);
                    this.adsBtnIsActive = true;
                    this.adsDisactiveTime = 0;
                } else {
                    //检测是否有广告
                    HeyzapManager.mInstance.FetchIncentivizedAd();
                    // With no ad ready, the fetch is retried and a full new wait follows, rather
                    // than a check on every frame.
                    this.adsDisactiveTime = 0;
                    RandomAdsIntervalTime();
                }
            }
        }
    }

    private void RandomAdsIntervalTime() {
        adsIntervalTime = 180f;
    }

    public void AdsBtnPressed() {

        UIGameManager.mInstance.PopGeneralTipNode("Watch a video to get some reward!", "Ok");
        // PopGeneralTipNode removes the earlier listeners, so the tip button calls WatchVideo once.
        UIGameManager.mInstance.generalTipBtn.onClick.AddListener(delegate () {
            WatchVideo();
        });
        // Availability is checked at press time: with an ad ready the button hides and the cycle
        // restarts, otherwise the button stays up and another fetch starts.
        if (HeyzapManager.mInstance.IsAvailableIncentivizedAd()) {
            this.adsBtn.SetActive(false);
            this.adsBtnIsActive = false;
            this.adsActiveTime = 0;
            RandomAdsIntervalTime();
        }
        else {
            HeyzapManager.mInstance.FetchIncentivizedAd();
        }
    }

    private void WatchVideo() {

        if (HeyzapManager.mInstance.IsAvailableIncentivizedAd()) {
            HeyzapManager.mInstance.ShowIncentivizedAd();
        }
        else {
            this.VideoPlayFail();
            HeyzapManager.mInstance.FetchIncentivizedAd();
        }
        // The tip closes whether or not the ad was shown.
        UIGameManager.mInstance.CloseGeneralTipNode();
    }

    /// <summary>
    /// Range(1, 10000) gives 1..9999. Roughly 20% coins, then 20% each for recovery, sprint and
    /// rage potions, and the rest a Handle. Within coins, coinRoll over 800 gives 3 (about 20%), over 400
    /// gives 2 (about 40%), else 1.
    /// </summary>
    public void VideoPlaySucess() {
        // Each potion is used at once on JBRoomLogic's local character, so that character must
        // exist when this runs; coins and the Handle go to saved user data.
        int rewardRoll = Random.Range(1, 10000);
        if (rewardRoll > 8000) {
            int coin = 0;
            int coinRoll = Random.Range(1, 1000);
            if (coinRoll > 800) {
                coin = 3;
            } else if (coinRoll > 400) {
                coin = 2;
            } else {
                coin = 1;
            }
            UIGameManager.mInstance.PopTipNode("Congratulations on getting Coin X " + coin + ".");
            UserdataController.AddCoin(coin);
        } else if(rewardRoll > 6000) {
            UIGameManager.mInstance.PopTipNode("Congratulations on getting a Recovery Potion, and it's working.");
            JBRoomLogic.mInstance.localCharacter.playerLogic.UsingRecoveryPotion();
        } else if (rewardRoll > 4000) {
            UIGameManager.mInstance.PopTipNode("Congratulations on getting a Sprint Potion, and it's working.");
            JBRoomLogic.mInstance.localCharacter.playerLogic.UsingSprintPotion();
        } else if (rewardRoll > 2000) {
            UIGameManager.mInstance.PopTipNode("Congratulations on getting a Rage Potion, and it's working.");
            JBRoomLogic.mInstance.localCharacter.playerLogic.UsingRagePotion();
        }
        else {
            UIGameManager.mInstance.PopTipNode("Congratulations on getting Handle X 1. Check it in your bag.");
            UserdataController.AddBagItemNum("Handle", 1);
        }
    }

    private void VideoPlayFail() {
        UIGameManager.mInstance.PopTipNode("Sorry! It's failed to play a video.");
    }
}
