/*
 * Loading screen setup: shows one random tip from GameDataKit and one of the backgrounds
 * LoadingSceneBg_1 to _4, since integer Random.Range excludes its upper bound.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UINewLobbyLoadingDirector : MonoBehaviour
{
	public Image bgImage;

	public Text tipText;

	private float loadTime = 0.0f;

	private List<string> tipList = new List<string>();

	private bool isUpdate = true;

	private void Awake()
	{
		tipList = GameDataKit.GetTipList();
	}

	void Start()
	{
		tipText.text = tipList[Random.Range(0, tipList.Count)];
		bgImage.sprite = Resources.Load("Images/BackgroundImages/LoadingSceneBg_" + (Random.Range(1, 5)).ToString(), typeof(Sprite)) as Sprite;
	}

	void Update()
	{
	}
}
