using UnityEngine;
using ObveVo;

/// <summary>
/// The character shown in the shop; it wears the skin being looked at.
/// </summary>
public class UIShopCharacter : MonoBehaviour
{
	public static UIShopCharacter mInstance;

	public REPlayerRenderer pRenderer;

	void Awake()
	{
		mInstance = this;
	}

	void OnDestroy()
	{
		mInstance = null;
	}

	/// <summary>
	/// An empty name puts the equipped skin back on.
	/// </summary>
	public void ReflashCharacterSkin(string skinName)
	{
		if (skinName == string.Empty)
		{
			skinName = UserdataController.GetCurSkinName();
		}
		pRenderer.InitStorePlayer(skinName, GameDataKit.GetCurArmorName());
	}
}
