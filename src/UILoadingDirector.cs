/*
 * Shows a random tip and one of four random background images on the loading screen, hides the
 * banner ad, and after just over two seconds loads whichever scene UserdataController says to go
 * to next.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class UILoadingDirector : MonoBehaviour {
	public Image bgImage;
	public Text tipText;
	
	private float loadTime = 0.0f;
	
	private List<string> tipList = new List<string>();
	
	private bool isUpdate = true;
	void Awake()
	{
		// Filled in Awake so Start can pick from it; Random.Range(0, Count) on ints returns an
		// index from 0 to Count - 1.
		this.tipList = GameDataKit.GetTipList();
	}
	void Start () {
		this.tipText.text = this.tipList[Random.Range(0,this.tipList.Count)];
		// Integer Random.Range(1, 5) gives 1 to 4, selecting one of LoadingSceneBg_1 through
		// LoadingSceneBg_4.
		this.bgImage.sprite = Resources.Load("Images/BackgroundImages/LoadingSceneBg_" + Random.Range(1,5).ToString(), typeof(Sprite)) as Sprite;
		HeyzapManager.mInstance.HideBannerAd();
	}
	
	// Update is called once per frame
	void Update () {
		if(isUpdate) {
			loadTime += Time.deltaTime;
			if(loadTime > 2.0f)
			{
				// Cleared before the load so later frames cannot request the scene again.
				isUpdate = false;
				Application.LoadLevel(UserdataController.GetSceneNameToGo());
			}
		}
	}
}
