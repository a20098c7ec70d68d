/*
 * Spawns copies of effect prefabs at a given position and rotation and schedules each copy to be
 * destroyed after time_destroy seconds. The copy is handed back through the out parameter so
 * callers can hide or show it before then. A static instance is set in Awake and cleared in
 * OnDestroy.
 */
using UnityEngine;

public class FXManager : MonoBehaviour {
	public static FXManager mInstance;	// 静态定义

	public GameObject FX_bloodObj;		// 引用血液特效预制
	public GameObject FX_dustObj;		// 引用灰土特效预制
	public GameObject FX_potionRageObj;
	public GameObject FX_potionRecoveryObj;

	public void Awake()
	{
		mInstance = this;
	}

	public void OnDestroy()
	{
		mInstance = null;
	}

	public void FX_Blood(Vector3 position, Quaternion rotation, float time_destroy, out GameObject obj)
	{
		obj = Instantiate(FX_bloodObj, position, rotation);
		Destroy(obj, time_destroy);
	}

	/// <summary>
	/// Instantiates the dust prefab. FX_PotionSpriteStopMoving and FX_PotionSpriteKeepMoving turn
	/// that copy's active state off and on, and do nothing when passed null.
	/// </summary>
	public void FX_PotionSprite(Vector3 position, Quaternion rotation, float time_destroy, out GameObject obj)
	{
		obj = Instantiate(FX_dustObj, position, rotation);
		Destroy(obj, time_destroy);
	}

	public void FX_PotionSpriteStopMoving(GameObject dust)
	{
		if (dust != null)
		{
			dust.SetActive(false);
		}
	}

	public void FX_PotionSpriteKeepMoving(GameObject dust)
	{
		if (dust != null)
		{
			dust.SetActive(true);
		}
	}

	public void FX_PostionRage(Vector3 position, Quaternion rotation, float time_destroy,out GameObject obj)
	{
		obj = Instantiate(FX_potionRageObj, position, rotation);
		Destroy(obj,time_destroy);
	}

	public void FX_PotionRecovery(Vector3 position, Quaternion rotation, float time_destroy, out GameObject obj)
	{
		obj = Instantiate(FX_potionRecoveryObj, position, rotation);
		Destroy(obj, time_destroy);
	}
}   // FXManager 结束
