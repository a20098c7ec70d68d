using UnityEngine;

/// <summary>
/// The kept ad manager: interstitials by chance, the banner, and the rewarded video whose success
/// reaches the home's or the match's reward.
/// </summary>
public class HeyzapManager : MonoBehaviour
{
	public static HeyzapManager mInstance;

	void Awake()
	{
		if (mInstance == null)
		{
			mInstance = this;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// Shows an interstitial, when one is ready, with the given chance in percent.
	/// </summary>
	public void ShowInterstitialAd(int chance)
	{
		if (AdNetwork.IsInterstitialAvailable() && Random.Range(0, 100) < chance)
		{
			AdNetwork.ShowInterstitial();
		}
	}

	public void ShowBannerAd()
	{
		AdNetwork.ShowBanner();
	}

	public void HideBannerAd()
	{
		AdNetwork.HideBanner();
	}

	public void FetchIncentivizedAd()
	{
		AdNetwork.FetchRewardedVideo();
	}

	public bool IsAvailableIncentivizedAd()
	{
		return AdNetwork.IsRewardedVideoAvailable();
	}

	public void ShowIncentivizedAd()
	{
		AdNetwork.ShowRewardedVideo(OnIncentivizedAdFinished);
	}

	private void OnIncentivizedAdFinished(bool completed)
	{
		if (UIUnityAdsInGame.mInstance != null)
		{
			if (completed)
			{
				UIUnityAdsInGame.mInstance.VideoPlaySucess();
			}
		}
		else if (UIUnityAdsInHome.mInstance != null)
		{
			if (completed)
			{
				UIUnityAdsInHome.mInstance.VideoPlaySucess();
			}
			else
			{
				UIUnityAdsInHome.mInstance.VideoPlayFail();
			}
		}
	}
}
