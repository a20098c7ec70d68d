using UnityEngine;

/// <summary>
/// Opens the engine maker's data privacy page, where a player can see or remove the data it gathers.
/// </summary>
public class DataPrivacyUnityDirector
{
	private static DataPrivacyUnityDirector instance;

	public static DataPrivacyUnityDirector Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new DataPrivacyUnityDirector();
			}
			return instance;
		}
	}

	public void OpenDataPrivacyUrl()
	{
		Application.OpenURL("https://unity3d.com/legal/privacy-policy");
	}
}
