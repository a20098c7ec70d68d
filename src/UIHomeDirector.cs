/*
 * Drives the home scene's menus. It swaps which sub-canvas is active, shows the tip popups, and
 * runs the first-play naming, nickname-change and starter-pack flows through UserdataController.
 * Start fetches a remote privacy version and then either opens the GDPR canvas or calls
 * StartToHandle, which sets up the first view or the skin view. A 10-second Invoke also calls
 * StartToHandle, and the isInit flag keeps it from running twice. Popup buttons have their
 * listeners cleared and rebound each time a popup opens, and other scripts reach this object
 * through the static mInstance set in Awake.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;

public class UIHomeDirector : MonoBehaviour
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so it is null before this object wakes and after it
	/// is destroyed.
	/// </summary>
	public static UIHomeDirector mInstance;
	/// <summary>
	/// Sub-canvases that ToSubCanvas matches by GameObject name against the
	/// UIHomeTags.SubCanvasTags strings; null entries are skipped.
	/// </summary>
	public GameObject[] allCanvas;
    public GameObject tips_generalTipNodeObj;
    public GameObject tips_generalButtonTipNodeObj;
    public GameObject tips_purchaseTipNodeObj;
    public GameObject tips_loadingObj;
    public GameObject tips_generalInputFieldObj;
    public GameObject tips_newPlayerPackObj;
    public GameObject RestoreObj;
    public Text tips_generalIntroT;
    public Text tips_generalButtonIntroT;
    public GameObject moregame_grid;
    public Text tips_purchaseIIntroT;
    public Text tips_generalInputfieldIntroT;
    public Text tips_generalButtonT;
    public Text tips_purchasePriceT;
    public Text tips_purchaseNameT;
    public Image tips_purchaseLogoImg;
    public Button tips_generalButtonBtn;
    public Button tips_purchaseBtn;
    public Button tips_generalInputFieldBtn;
    public Button tips_newPlayerPackBtn;
    public InputField Tips_generalIF;
    public Text Tips_generalInputFieldErrorT;
    public Text firstCanvasErrorT;
    public InputField firstnameIF;
    public Text nickNameT;
    public Button kamcordShowBtn;
    public Image videoTipsImg;
    public GameObject everyplayControllerPrefab;
    private string curCanvas;
    private int curCoins;
    /// <summary>
    /// Shared message buffer that the tip flows overwrite before showing each popup.
    /// </summary>
    private string s;
    public GameObject myKamcordPrefab;
    public GameObject tips_generalButtonTipCloseBtnObj;
    public GameObject skinManagerPrefab;
    public GameObject faceCameraSettingObj;
    public Toggle faceCameraToggle;
    private bool first_waring;
    public Toggle gdprOKToggle;
    public Button gdrpOKBtn;
    private bool isGDRPToggleOn;
    /// <summary>
    /// Decided inside the privacy-version callback; true means the GDPR canvas is shown before
    /// StartToHandle runs.
    /// </summary>
    private bool needPopGDPRCanvas;
    /// <summary>
    /// Holds a newly fetched privacy version until CloseGDPRCanvas stores it, so the version is
    /// saved only after the user closes the canvas.
    /// </summary>
    private string gdprVersion = string.Empty;
    public GameObject processPrivacyDataNode;
    public GameObject processGameDataNode;
    private bool isPopRateTip;
    public GameObject recommendAppTipNode;
    /// <summary>
    /// Guard for StartToHandle: while true, calls to it return at once. Opening the GDPR canvas
    /// sets it to block the timed fallback, and CloseGDPRCanvas clears it so the real run can
    /// proceed.
    /// </summary>
    private bool isInit;

	#region home

	public void SendMail ()
	{
		string mail = "mailto:gamesupport@studio.example" + "?subject=" + "FromCNRJailbreak2Android" + "&body=";
		Application.OpenURL (mail);
	}
	public void ToFirstView ()
	{
		ToSubCanvas (UIHomeTags.SubCanvasTags.firstCanvas);
	}
	public void ToMainMenuView ()
	{
		ToSubCanvas (UIHomeTags.SubCanvasTags.mainMenuCanvas);
	}
	public void ToShopView ()
	{
		ToSubCanvas (UIHomeTags.SubCanvasTags.shopCanvas);
	}
	public void ToMysteryView ()
	{
		ToSubCanvas (UIHomeTags.SubCanvasTags.mysteryCanvas);
	}
	public void ToWareHouseView ()
	{
		ToSubCanvas (UIHomeTags.SubCanvasTags.wareHouseCanvas);
	}
	public void ToSettingView ()
	{
		ToSubCanvas (UIHomeTags.SubCanvasTags.settingCanvas);
	}
	public void ToEulaView ()
	{
        gdprOKToggle.isOn = true;
		ToSubCanvas (UIHomeTags.SubCanvasTags.gdprCanvas);
	}
	public void ToMoreGameView ()
	{
		ToSubCanvas (UIHomeTags.SubCanvasTags.moreGameCanvas);
	}
    public void ToGDPRView()
    {
        ToSubCanvas(UIHomeTags.SubCanvasTags.gdprCanvas);
    }

	/// <summary>
	/// Turns every canvas off except the home background, then turns on the canvas whose name
	/// equals the given tag. Only the last step is conditional on the tag, so an unknown tag leaves
	/// just the background showing.
	/// </summary>
	private void ToSubCanvas (string to)
	{
		foreach (GameObject go in allCanvas) {
			if (go != null)
				go.SetActive (false);
			if (go != null && go.name == UIHomeTags.SubCanvasTags.homeBGCanvas)
				go.SetActive (true);
		}
		foreach (GameObject go in allCanvas) {
			if (go != null && go.name == to)
				go.SetActive (true);
		}
		// Recorded before the per-canvas extras so it reflects the target even when a case returns
		// nothing special.
		curCanvas = to;
		switch (to) {
		case UIHomeTags.SubCanvasTags.shopCanvas:
			// The shop canvas is shown without the home background, so the background enabled
			// above is switched off again here.
			foreach (GameObject go in allCanvas) {
				if (go != null && go.name == UIHomeTags.SubCanvasTags.homeBGCanvas)
					go.SetActive (false);
			}
			UIShopDirector.mInstance.RefreshShopBagItemObjectList ();
			break;
		case UIHomeTags.SubCanvasTags.mysteryCanvas:
			break;
		case UIHomeTags.SubCanvasTags.mainMenuCanvas:
			if (UserdataController.GetFirstPlay ()) {
				tips_newPlayerPackObj.SetActive (true);
				// Listeners are cleared first because this runs every time the main menu opens;
				// without it each visit would add another grant of the starter pack.
				tips_newPlayerPackBtn.onClick.RemoveAllListeners ();
				tips_newPlayerPackBtn.onClick.AddListener (() => {
					UIAudios.mInstance.UIAudioButton ();
					OnTipsNewPlayerPackBtnClicked ();
				});
			}
			break;
		default:
			break;
		}
    }
    public void OpenPrivacyPolicy()
    {
        Application.OpenURL("http://www.studio.example/en/privacy/index.html");
    }
    public void OpenUserAgreement()
    {
        Application.OpenURL("http://www.studio.example/en/terms/termsofuse-cnrjb2.html");
    }
    public void OnGDRPToggleValueChanged(Toggle toggle)
    {
        // Persists the choice and gates the OK button on it; Awake starts the button
        // non-interactable so it stays locked until the toggle is turned on.
        UserdataController.SetGDPRToggleStatus(toggle.isOn);
        gdrpOKBtn.interactable = toggle.isOn;
    }
    public void CloseGDPRCanvas()
    {
        // Clearing the guard set when the GDPR canvas opened lets the StartToHandle call below
        // actually run.
        isInit = false;

        if (!string.IsNullOrEmpty(gdprVersion))
        {
            UserdataController.SetGDPRVersion(gdprVersion);
        }
        StartToHandle();
    }

    void GetGamePrivacyVersion(Action<string> callback)
    {
        StartCoroutine(InternalGetGamePrivacyVersion(callback));
    }

    IEnumerator InternalGetGamePrivacyVersion(Action<string> callback)
    {
        WWW www = new WWW("http://www.studio.example/config/games_privacy_version.txt");
        yield return www;
        // Any download error or empty body ends in callback(null), which NeedPopGDPRCanvas treats
        // as no need to show the GDPR canvas.
        if (string.IsNullOrEmpty(www.error)
            && !string.IsNullOrEmpty(www.text))
        {
            try
            {
                // The body is expected to be a flat JSON object of string values; a parse failure
                // falls into the catch and also reports null.
                var dict = JsonMapper.ToObject<Dictionary<string, string>>(www.text);
                string str = null;
                // If the "JB2" key is missing, str stays null and the callback receives null.
                dict.TryGetValue("JB2", out str);
                if (callback != null)
                    callback.Invoke(str);
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                if (callback != null)
                    callback.Invoke(null);
            }
        }
        else
        {
            Debug.LogError(www.error);
            if (callback != null)
                callback.Invoke(null);
        }
    }

    void NeedPopGDPRCanvas()
    {
        GetGamePrivacyVersion(delegate(string version)
        {
            // Decision table: no version means no popup; a version equal to the stored one shows
            // the popup only if the saved toggle is off; a different version is remembered and
            // always shows the popup.
            if (string.IsNullOrEmpty(version))
            {
                needPopGDPRCanvas = false;
            }
            else
            {
                Debug.Log(version + "       " + UserdataController.GetGDPRVersion());
                if (version == UserdataController.GetGDPRVersion())
                {
                    if (UserdataController.GetGDPRToggleStatus())
                    {
                        needPopGDPRCanvas = false;
                    }
                    else
                    {
                        needPopGDPRCanvas = true;
                    }
                }
                else
                {
                    gdprVersion = version;
                    needPopGDPRCanvas = true;
                }
            }

            if (needPopGDPRCanvas)
            {
                // Setting the guard here makes the 10-second timed StartToHandle return early
                // while the GDPR canvas is open.
                isInit = true;
                ToGDPRView();
            }
            else
            {
                StartToHandle();
            }
        });

    }
	#endregion
    #region firstView
    public void OnFirstCreateBtbPressed()
	{
		// The stored name is only a starting value; it is replaced by the field text or the method
		// returns on an empty field.
		string name = UserdataController.GetUsername ();
        firstCanvasErrorT.gameObject.SetActive(false);

		if (firstnameIF.text != string.Empty) {
			name = firstnameIF.text;
			first_waring = false;
		}else{
			first_waring = true;
			firstCanvasErrorT.gameObject.SetActive(true);
		}

		if(first_waring) {
			return;
		}

		UserdataController.SetUsername (name);
		// Runs after the username is saved, so the first-play data is set up with the chosen name.
		GameVersionController.InitFirstPlayUserData ();
		nickNameT.text = UserdataController.GetUsername ();
		ToMainMenuView ();
	}

	public void OnFirstInputFieldValueChanged()
	{	
		// The filtered text is written back into the field, so the field always shows the cleaned
		// string; the error label is shown for illegal characters or an empty result.
		firstnameIF.text = ToolClass.FilterString (firstnameIF.text);

		first_waring = !ToolClass.CheckIllegalCharacter (firstnameIF.text);
		if (firstnameIF.text == string.Empty) {
			first_waring = true;
		}

		if (first_waring) {
			firstCanvasErrorT.gameObject.SetActive (true);
		} else {
			firstCanvasErrorT.gameObject.SetActive (false);			
		}
	}
	#endregion
	#region mainMenuView
	public void OnMultiPlayerBtnPressed()
	{
        // Looked up by scene name and removed immediately, before the lobby scene load starts.
        GameObject skinManagerObj = GameObject.Find("SkinManager");
        if (skinManagerObj != null)
        {
            DestroyImmediate(skinManagerObj);
        }
        
		ToolClass.LoadLevel ("UINewLobby");
	}

	public void OpenURLTiwtter()
	{
		Application.OpenURL ("https://twitter.com/examplestudio");
	}

	public void OpenURLFacebook()
	{
		Application.OpenURL ("https://www.facebook.com/examplestudioofficial/");
	}
    #endregion
    #region settingView	
    public void OnProcessPrivacyDataBtnPressed()
    {
        processPrivacyDataNode.SetActive(true);
    }
    public void OnProcessGameDataBtnPressed()
    {
        processGameDataNode.SetActive(true);
    }
    public void OnCloseProcessPrivacyDataBtnPressed()
    {
        processPrivacyDataNode.SetActive(false);
    }
    public void OnCloseProcessGameDataBtnPressed()
    {
        processGameDataNode.SetActive(false);
    }
    public void OnProcessUnityDataBtnPressed()
    {
        DataPrivacyUnityDirector.Instance.OpenDataPrivacyUrl();
    }
    public void OnProcessAdsDataBtnPressed()
    {
        Debug.Log("OnProcessAdsDataBtnPressed");
    }
    public void OnDeleteGameDataBtnPressed()
    {
        // Wipes every saved preference, then reloads the home scene so this director initializes
        // again from the cleared data.
        PlayerPrefs.DeleteAll();
        ToolClass.LoadLevel("UIHome");
    }
    public void OnSetttingBGMToggleValueChanged(Toggle toggle)
    {
        // Volume is binary: 1 when on, 0 when off, and the choice is saved for later sessions.
        if (toggle.isOn)
        {
            UIAudios.mInstance.audioSource_bgm.volume = 1.0f; 
        }
        if (!toggle.isOn)
        {
            UIAudios.mInstance.audioSource_bgm.volume = 0f;
        }
        UserdataController.SetMusic(toggle.isOn);
    }
    public void OnSetttingUIToggleValueChanged(Toggle toggle)
    {
        if (toggle.isOn)
        {
            UIAudios.mInstance.audioSource_UI.volume = 1.0f;
        }
        if (!toggle.isOn)
        {
            UIAudios.mInstance.audioSource_UI.volume = 0f;
        }
        UserdataController.SetSoundFx(toggle.isOn);
    }
    public void OnSetttingFirstViewToggleValueChanged(Toggle toggle)
    {
        UserdataController.SetFirstView(toggle.isOn);
    }
    public void OnSetttingFaceCamToggleValueChanged(Toggle toggle)
    {
        UserdataController.SetFaceCamera(toggle.isOn);
    }
    #endregion
    public void OnMoreGameGame0GetBtnPressed()
    {
    }
    public void OnMoreGameGame1GetBtnPressed()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.minestrikenew");
    }
    public void OnMoreGameGame2GetBtnPressed()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.survivalgamesnew");
    }
    public void OnMoreGameGame3GetBtnPressed()
    {
        Application.OpenURL("");
    }
    public void OnMoreGameGame4GetBtnPressed()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.gog");
    }
    public void OnMoreGameGame5GetBtnPressed()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.copsnrobbersJB");
    }
    /// <summary>
    /// Hides every tip panel, including loading and the starter pack; TipsExit and the nickname
    /// flows use it to reset before showing the next popup.
    /// </summary>
    public void InitTips()
    {
        tips_generalTipNodeObj.SetActive(false);
        tips_generalButtonTipNodeObj.SetActive(false);
        tips_generalInputFieldObj.SetActive(false);
        tips_purchaseTipNodeObj.SetActive(false);
        tips_loadingObj.SetActive(false);
        tips_newPlayerPackObj.SetActive(false);
    }
    /// <summary>
    /// The general, button and purchase panels are mutually exclusive; each Tips method turns on
    /// its own panel and hides the other two, leaving the input-field and loading panels untouched.
    /// </summary>
    public void TipsGeneral(string s)
    {
        tips_generalTipNodeObj.SetActive (true);
        tips_generalButtonTipNodeObj.SetActive(false);
        tips_purchaseTipNodeObj.SetActive(false);   

        tips_generalIntroT.text = s;
    }

    public void TipsGeneralButton(string s,string name_button)
    {
        tips_generalTipNodeObj.SetActive (false);
        tips_generalButtonTipNodeObj.SetActive(true);
        tips_purchaseTipNodeObj.SetActive(false); 

        tips_generalButtonIntroT.text = s;
        tips_generalButtonT.text = name_button;
    }

    public void TipsPurchase(string s,ShopGearData data)
    {
        tips_generalTipNodeObj.SetActive (false);
        tips_generalButtonTipNodeObj.SetActive(false);
        tips_purchaseTipNodeObj.SetActive(true); 

        tips_purchaseIIntroT.text = s;
        tips_purchaseNameT.text = data.name;
        tips_purchasePriceT.text = data.cost;
        string tipStr = "Images/ShopGear/" + data.name;
        // Resources.Load returns null when no sprite exists at Images/ShopGear/<name>, which
        // leaves the logo without a sprite.
        tips_purchaseLogoImg.sprite = Resources.Load(tipStr, typeof(Sprite)) as Sprite;    
    }

    public void TipsExit()
    {
        InitTips();
    }

    public void TipsShowLoading()
    {
        tips_loadingObj.SetActive (true);
        // A timeout that hides the loading panel after 60 seconds even if TipsNoShowLoading is
        // never called; each call starts its own timer.
        StartCoroutine(TiploadingUnknowError());
    }

    IEnumerator TiploadingUnknowError()
    {
        yield return new WaitForSeconds(60.0f);
        TipsNoShowLoading();
    }

    public void TipsNoShowLoading()
    {
        tips_loadingObj.SetActive (false);
    }

    public void TipsGeneralInputField(string s)
    {
        tips_generalInputFieldObj.SetActive (true);
        tips_generalInputfieldIntroT.text = s;

        Tips_generalIF.text = string.Empty;
        Tips_generalInputFieldErrorT.gameObject.SetActive(false);
    }
	public void OnHomeNickNameBtnClick()
	{
		s = "consume one name modify card to change your nickname?";
		TipsGeneralButton (s, "use card");
		// The card count decides what the button does: with at least one card it opens the rename
		// input, otherwise it opens the purchase prompt.
		int nameCardNum = UserdataController.GetWarehouseItemNum ("Name Modify Card");
        if (nameCardNum > 0)
        {
            tips_generalButtonBtn.onClick.RemoveAllListeners();
            tips_generalButtonBtn.onClick.AddListener(() =>
            {
                TipsNickNamePage();
            });
            tips_generalButtonBtn.onClick.AddListener(() =>
            {
                UIAudios.mInstance.UIAudioButton();
            });
        }
		else
		{
			tips_generalButtonBtn.onClick.RemoveAllListeners ();
			tips_generalButtonBtn.onClick.AddListener (() => {
				TipsNickNamePurchasePage();
			});
			tips_generalButtonBtn.onClick.AddListener(() => {
				UIAudios.mInstance.UIAudioButton();
			});
		}
	}
	private void TipsNickNamePurchasePage()
	{
		s= "you currently dont have name modify card ,make a quick purchase now?";
		ShopGearData data = new ShopGearData();
		List<ShopGearData> shopGearList = GameDataKit.GetShopGearList();
		// Takes the first shop item tagged as the name card; if none matches, data stays a fresh
		// ShopGearData.
		foreach (ShopGearData item in shopGearList)
		{
			if(item.warehouseTag == "Name Modify Card")
			{
				data = item;
				break;
			}
		}
		TipsPurchase (s, data);
		tips_purchaseBtn.onClick.RemoveAllListeners ();
		tips_purchaseBtn.onClick.AddListener (() => {
			TipsNickNamePurchase(data);
			UIAudios.mInstance.UIAudioButton();
		});
	}
	private void TipsNickNamePurchase(ShopGearData data)
	{
		UIHomeDirector.mInstance.InitTips ();
		UIShopDirector.mInstance.OtherPurChase (data);
	}

	private void TipsNickNamePage()
	{
		s= "enter your new nickname";
		UIHomeDirector.mInstance.InitTips ();
		UIHomeDirector.mInstance.TipsGeneralInputField (s);

		tips_generalInputFieldBtn.onClick.RemoveAllListeners ();
		tips_generalInputFieldBtn.onClick.AddListener (() => {
			// Reads the field at click time rather than when the listener is bound, so the latest
			// typed text is used.
			OnTipsNickNameChangeBtnClicked(Tips_generalIF.text);
		});
		tips_generalInputFieldBtn.onClick.AddListener(() => {
			UIAudios.mInstance.UIAudioButton();
		});
	}
	private void OnTipsNickNameChangeBtnClicked(string newName)
    {
        if (Tips_generalIF.text == string.Empty)
        {
            Tips_generalInputFieldErrorT.gameObject.SetActive(true);
            return;
        }
        string currentName = UserdataController.GetUsername();
        // Re-entering the current name returns before anything is consumed, and the input panel
        // stays open.
        if(currentName == newName)
        {
            return;
        }
        tips_generalInputFieldObj.SetActive(false);
		int nameCardNum = UserdataController.GetWarehouseItemNum ("Name Modify Card");
		// Read-then-write decrement: with 3 cards the stored count becomes 2.
		UserdataController.SetWarehouseItemNum ("Name Modify Card", nameCardNum - 1);
		UserdataController.SetUsername (newName);
		s = "nickname changed successfully! one name modify card has been consumed!";
        TipsGeneral(s);
        nickNameT.text = UserdataController.GetUsername();
    }

    public void OnTipsInputFieldIFVauleChanged()
    {
        string processedName = ToolClass.FilterString(Tips_generalIF.text);
        Tips_generalIF.text = processedName;

        // Shows the error for illegal characters or empty text; valid text hides it and enables
        // the confirm button.
        if (!ToolClass.CheckIllegalCharacter(processedName) || processedName == string.Empty)
        {
            Tips_generalInputFieldErrorT.gameObject.SetActive(true);
        }
        else
        {
            Tips_generalInputFieldErrorT.gameObject.SetActive(false);
            tips_generalInputFieldBtn.enabled = true;
        }
    }

    private void OnTipsNewPlayerPackBtnClicked()
    {
        // Each starter item is added on top of any existing count, and clearing the first-play
        // flag afterwards stops ToSubCanvas from offering the pack again.
        UserdataController.AddWarehouseItemNum("Cop Card", 1);
        UserdataController.AddWarehouseItemNum("Spy Card", 1);
        UserdataController.AddWarehouseItemNum("Sprint Potion", 1);
        UserdataController.AddWarehouseItemNum("Rage Potion", 1);
        UserdataController.AddWarehouseItemNum("Recovery Potion", 1);
        UserdataController.AddWarehouseItemNum("Gem-Lv1", 2);
        UserdataController.AddWarehouseItemNum("Gem-Lv2", 2);
        UserdataController.SetFirstPlay(false);
        tips_newPlayerPackObj.SetActive(false);
    }

    void Awake()
    {
        mInstance = this;
        firstCanvasErrorT.gameObject.SetActive(false);
        // Counts home-scene entries for the current version; RateAppTip reads this counter right
        // after it is incremented.
        UserdataController.SetEnterHomeTimesCurVersion(UserdataController.GetEnterHomeTimesCurVersion()+1);
        if (UserdataController.GetFirstPlay())
        {
            UserdataController.SetFirstUseVersion();
        }
        // When no first-use version is recorded, a saved AdMob flag is switched off.
        if (UserdataController.GetFirstUseVersion() == string.Empty && UserdataController.GetAdMob())
        {
            UserdataController.SetAdMob(false);
        }

        // Starts locked so the GDPR OK button needs the toggle to be turned on first.
        gdrpOKBtn.interactable = false;
        faceCameraToggle.isOn = UserdataController.GetFaceCamera();
        RateAppTip();    
    }

    void RateAppTip()
    {
        // Fires on the 4th, 9th, 14th and later entries (count % 5 == 4). Random.Range(1, 1000) on
        // ints yields 1 to 999, so values above 600 give 399 of 999, about 40 percent.
        if (UserdataController.GetNeedRateCurVersionTip()
            && UserdataController.GetEnterHomeTimesCurVersion() % 5 == 4)
        {
            if (UnityEngine.Random.Range(1, 1000) > 600)
            {
                isPopRateTip = true;
            }
        }

    }

    void RecommendAppTip()
    {
    }
    public void OpenRecommendApp()
    {
        // Records that the recommendation was acted on before the store page opens.
        UserdataController.SetRecommendAppTag();
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.gog");
    }
    public void CloseRecommendAppTipNode()
    {
        recommendAppTipNode.SetActive(false);
    }

	void OnDestroy()
	{
		mInstance = null;
    }

    // Use this for initialization
    void Start ()
	{
        if (UserdataController.IsShowApp())
        {
            UserdataController.SetIsCloseApp();
        }
        else
        {
            if (UnityEngine.Random.Range(1, 10) < 5)
            {
            }
        }
        // Starts the asynchronous privacy check; StartToHandle normally runs from its callback or
        // from CloseGDPRCanvas.
        NeedPopGDPRCanvas();

        // Fallback if the privacy check has not led anywhere within 10 seconds; the isInit guard
        // makes it a no-op once StartToHandle has run or while the GDPR canvas is open.
        Invoke("StartToHandle", 10);
    }

    private void StartToHandle()
    {
        if (isInit)
            return;
        isInit = true;
        if (UserdataController.GetFirstPlay())
        {
            ToFirstView();
            // The key includes the game version, so the unzip runs once per version on a
            // first-play device and is then marked done.
            if (PlayerPrefs.GetInt("FLAF_V_" + GameVersionController.gameVersion, 0) == 0)
            {
                AndroidFileTransfer.UnZipFileOnAndroid();
                PlayerPrefs.SetInt("FLAF_V_" + GameVersionController.gameVersion, 1);
            }
        }
        else
        {
            UISkinManagerInStore.mInstance.ShowSkinView();
        }
        InitTips();
        nickNameT.text = UserdataController.GetUsername();

        // Hides children 0 and 3 of the more-games grid, so the grid must have at least four
        // children.
        moregame_grid.transform.GetChild(0).gameObject.SetActive(false);
        moregame_grid.transform.GetChild(3).gameObject.SetActive(false);
        RestoreObj.SetActive(false);
        // Clears the first-play flag for the current version once home setup has completed.
        if (UserdataController.GetFirstPlayCurVersion())
        {
            UserdataController.SetFirstPlayCurVersion(false);
        }
    }
	// Update is called once per frame
	void Update ()
	{
	}


    public void EveryplayBtnPressed()
    {
        
    }
}
