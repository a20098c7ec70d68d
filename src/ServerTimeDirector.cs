using System;
using UnityEngine;

/// <summary>
/// The daily reset: the time left until it, and the day's counters that start over at it (the home
/// video count and the mystery refresh price).
/// </summary>
public class ServerTimeDirector : MonoBehaviour
{
	public static ServerTimeDirector mInstance;

	void Awake()
	{
		mInstance = this;
		CheckDailyReset();
	}

	void OnDestroy()
	{
		mInstance = null;
	}

	void Update()
	{
		CheckDailyReset();
	}

	private void CheckDailyReset()
	{
		string today = DateTime.Today.ToString("yyyyMMdd");
		if (PlayerPrefs.GetString("ServerTimeLastDay", string.Empty) != today)
		{
			PlayerPrefs.SetString("ServerTimeLastDay", today);
			UserdataController.SetHomeRewardVideoCount(0);
			UserdataController.SetMysteryRefreshIndex(0);
		}
	}

	public string GetRemainTime()
	{
		return (DateTime.Today.AddDays(1) - DateTime.Now).ToString(@"hh\:mm\:ss");
	}
}
