/*
 * Runs the store's skin tab as a scene singleton. It merges the built-in shop skins and the
 * player's custom skins into one indexed list, browses it with wrap-around arrows and shows buy,
 * equip or edit controls for the selected entry. Indices below the built-in count address shop
 * skins by name, and higher indices address custom skins, which are previewed from their texture.
 * Buying spends coins or routes coin purchases through UIShopDirector, and equipping saves the
 * skin name and tells SkinManager. Creating custom skins, and some equips, depend on the
 * skin-master status, with a quick-purchase panel shown otherwise.
 */
using System.Collections.Generic;
using UnityEngine;
using B83.MeshBakerDemos;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class UISkinManagerInStore : MonoBehaviour
{
    public static UISkinManagerInStore mInstance;
    public GameObject customSkinEditNode;
    public Text skinNameText;
    public Text shopSkinPriceText;
    public GameObject buyNode;
    public GameObject equipBtn;
    public Image equipStatusImg;
    public GameObject lockLogoObj;

    public Toggle skinToggle;

    private List<ShopSkinData> systemSkinDataList = new List<ShopSkinData>();
    private List<ShopSkinData> allSkinDataList = new List<ShopSkinData>();
    /// <summary>
    /// The same list SkinManager holds, so custom skin i sits at combined index built-in count + i.
    /// </summary>
    private List<SkinEntity> customSkinEntityList;
    /// <summary>
    /// The skin on screen; it differs from curSettedSkinIndex (the equipped one) while browsing,
    /// and EquipSkin makes the two equal again.
    /// </summary>
    private int curSelectedSkinIndex;
    private int curSettedSkinIndex;
    private ShopSkinData curSkinData;
    /// <summary>
    /// Records whether the quick-purchase panel was opened by the new-skin button (true) or the
    /// equip button (false), so BuyLaterBtnPressed knows whether to open the editor.
    /// </summary>
    private bool isNewSkinBtnPressed = true;


    public GameObject skinMasterQuickPurchaseNode;



    private void Awake()
    {
        mInstance = this;
    }

    void OnDestroy()
    {
        mInstance = null;
    }

    // Use this for initialization
    void Start()
    {
        InitShopSkin();
    }

    private void Update()
    {
    }

    /// <summary>
    /// Coming back from the skin editor scene, it opens the shop and selects the skin tab; the tab
    /// handler is called directly because setting isOn raises no event when the toggle is already
    /// on. Otherwise it goes to the main menu, and the flag is cleared in both cases.
    /// </summary>
    public void ShowSkinView()
    {
        if(UserdataController.GetFromSkinEditorSceneToHome())
        {
            //store
            UIHomeDirector.mInstance.ToShopView();
            //toggle on
            skinToggle.isOn = true;
            UIShopDirector.mInstance.OnShopTabToggleVualeChange(skinToggle);
        }
        else
        {
            //Main menu
            UIHomeDirector.mInstance.ToMainMenuView();
        }
        UserdataController.SetFromSkinEditorSceneToHome(false);
    }

    /// <summary>
    /// Rebuilds the combined list: built-in skins first, then one entry per custom skin, with ids
    /// continuing the count, price "0" and its name as both name and intro. Example: 5 built-in and
    /// 2 custom skins give ids 0–6, with the custom skins at 5 and 6.
    /// </summary>
    private void GetShopSkinData()
    {
        allSkinDataList.Clear();
        systemSkinDataList = GameDataKit.GetShopSkinList();
        customSkinEntityList = SkinManager.mInstance.myCustomSkinEntityList;

        for (int i = 0; i < systemSkinDataList.Count; i++)
        {
            allSkinDataList.Add(systemSkinDataList[i]);
        }

        for (int i = 0; i < customSkinEntityList.Count; i++)
        {
            ShopSkinData customSkinData = new ShopSkinData();
            customSkinData.id = systemSkinDataList.Count + i;
            customSkinData.name = customSkinEntityList[i].name;
            customSkinData.price = "0";
            customSkinData.intro = customSkinEntityList[i].name;
            customSkinData.isCustom = true;
            allSkinDataList.Add(customSkinData);
        }
    }

    private void InitShopSkin()
    {
        curSelectedSkinIndex = 0;


        UIShopCharacter.mInstance.ReflashCharacterSkin(string.Empty);
        GetShopSkinData();

        string skinName = UserdataController.GetCurSkinName();
        UserdataController.SetCurSkinName(skinName);
        curSkinData = FindSkinDataByName(skinName);

        CheckSkinStatus();
    }

    /// <summary>
    /// Built-in entries show buy or equip according to the owned-skin string. Custom entries skip
    /// that check and always show the equip button and the edit node.
    /// </summary>
    private void CheckSkinStatus()
    {
        if (UserdataController.GetSkinMasterEnableStaus() == false)
        {
            lockLogoObj.SetActive(true);
        }
        else
        {
            lockLogoObj.SetActive(false);
        }

        skinNameText.text = allSkinDataList[curSelectedSkinIndex].intro;

        shopSkinPriceText.text = allSkinDataList[curSelectedSkinIndex].price;

        if (curSelectedSkinIndex < systemSkinDataList.Count)
        {
            string userSkins = UserdataController.GetUserAllSkin();
            string[] userSkinArray = userSkins.Split(';');
            bool flag = false;
            foreach (var itema in userSkinArray)
            {
                if (itema == allSkinDataList[curSelectedSkinIndex].name.ToString())
                {
                    buyNode.SetActive(false);
                    equipBtn.SetActive(true);
                    equipBtn.GetComponent<Button>().interactable = true;
                    flag = true;
                    break;
                }
            }

            if (!flag)
            {
                buyNode.SetActive(true);
                equipBtn.SetActive(false);
            }

            customSkinEditNode.SetActive(false);
        }
        else
        {
            buyNode.SetActive(false);
            equipBtn.SetActive(true);
            customSkinEditNode.SetActive(true);
        }

        if (curSkinData == null)
        {
            return;
        }

        if (curSkinData.name == allSkinDataList[curSelectedSkinIndex].name)
        {
            equipStatusImg.gameObject.SetActive(true);
            equipBtn.GetComponent<Button>().interactable = false;
        }
        else
        {
            equipStatusImg.gameObject.SetActive(false);
            equipBtn.GetComponent<Button>().interactable = true;
        }
    }

    /// <summary>
    /// Besides returning the match, it points both the selected and the equipped index at it; with
    /// no match, both indices keep their values and null is returned.
    /// </summary>
    private ShopSkinData FindSkinDataByName(string _SkinName)
    {
        for (int i = 0; i < allSkinDataList.Count; i++)
        {
            if (_SkinName == allSkinDataList[i].name)
            {
                curSelectedSkinIndex = i;
                curSettedSkinIndex = i;
                return allSkinDataList[i];
            }
        }
        return null;
    }

    //Skin Shop part--------------------------------
    public void OnShopSkinEquipBtnPressed()
    {
        isNewSkinBtnPressed = false;
        // Entries above index 22 can be equipped only when skin master is enabled; otherwise the
        // quick-purchase panel opens instead.
        if (curSelectedSkinIndex > 22)
        {
            if (!UserdataController.GetSkinMasterEnableStaus())
            {

                skinMasterQuickPurchaseNode.SetActive(true);
                return;
            }
        }

        EquipSkin();
    }

    //Equip skin
    private void EquipSkin()
    {
        // Stores the index and data, saves the name, redraws the preview and status, and then
        // passes the index to SkinManager.
        curSettedSkinIndex = curSelectedSkinIndex;
        curSkinData = allSkinDataList[curSelectedSkinIndex];
        UserdataController.SetCurSkinName(allSkinDataList[curSelectedSkinIndex].name);
        RefreshCharacterSkin();

        SkinManager.mInstance.SetCurSettedSkin(curSettedSkinIndex);
    }

    /// <summary>
    /// Reads the balance directly; a price that is not an integer makes int.Parse throw. The tip
    /// button's listeners are replaced, so only this purchase and the click sound run.
    /// </summary>
    public void OnShopSkinBuyBtnPressed()
    {
        if (UserdataController.GetCoin() < int.Parse(allSkinDataList[curSelectedSkinIndex].price))
        {
            ShopGearData items = new ShopGearData();
            List<ShopGearData> data = GameDataKit.GetShopGearList();
            foreach (ShopGearData d in data)
            {
                if (d.warehouseTag == "Coin")
                {
                    items = d;
                    break;
                }
            }
            UIHomeDirector.mInstance.TipsPurchase("Lack of coins. You need buy some coins first.", items);
            UIHomeDirector.mInstance.tips_purchaseBtn.onClick.RemoveAllListeners();
            UIHomeDirector.mInstance.tips_purchaseBtn.onClick.AddListener(delegate () { OtherPurChase(items); });
            UIHomeDirector.mInstance.tips_purchaseBtn.onClick.AddListener(delegate () { UIAudios.mInstance.UIAudioButton(); });
        }
        else
        {
            UserdataController.SetUserALLSkin(allSkinDataList[curSelectedSkinIndex].name.ToString());
            UserdataController.SubCoin(int.Parse(allSkinDataList[curSelectedSkinIndex].price));

            CheckSkinStatus();
        }
    }

    public void OtherPurChase(ShopGearData data)
    {
        UIShopDirector.mInstance.OtherPurChase(data);
    }

    public void OnShopSkinCustomBtnPressed()
    {
        print("enter skin edit scene");
    }

    /// <summary>
    /// C# % keeps the sign, so with 7 entries index 0 becomes -1 and then 6; moving right from 6
    /// gives 7 % 7 = 0.
    /// </summary>
    public void OnShopSkinLeft()
    {
        curSelectedSkinIndex--;
        curSelectedSkinIndex = curSelectedSkinIndex % allSkinDataList.Count;
        if (curSelectedSkinIndex < 0)
        {
            curSelectedSkinIndex += allSkinDataList.Count;
        }

        RefreshCharacterSkin();
    }

    public void OnShopSkinRight()
    {
        curSelectedSkinIndex++;
        curSelectedSkinIndex = Mathf.Abs(curSelectedSkinIndex % allSkinDataList.Count);
        RefreshCharacterSkin();
    }

    /// <summary>
    /// 刷新角色外观
    /// </summary>
    public void RefreshCharacterSkin()
    {
        // An index past the end, possible after a deletion shrinks the list, is reset to 0. A
        // built-in skin is then previewed by name, or a custom one by its texture at index minus
        // the built-in count, and the status is redrawn.
        if (curSelectedSkinIndex >= allSkinDataList.Count)
        {
            curSelectedSkinIndex = 0;
        }

        if (curSelectedSkinIndex < systemSkinDataList.Count)
        {
            UIShopCharacter.mInstance.ReflashCharacterSkin(allSkinDataList[curSelectedSkinIndex].name);

        }
        else
        {

            UIShopCharacter.mInstance.pRenderer.ChangeSkinByTexture(customSkinEntityList[curSelectedSkinIndex - systemSkinDataList.Count].tex);
        }

        CheckSkinStatus();
    }

    public void EditBtnPressed()
    {
        SkinManager.mInstance.LoadEditorForExistSkin(allSkinDataList[curSelectedSkinIndex].name);
    }

    public void DeleteBtnPressed()
    {
        UIHomeDirector.mInstance.TipsGeneralButton("Do you want to delete your custom skin?", "Delete");
        UIHomeDirector.mInstance.tips_generalButtonBtn.onClick.RemoveAllListeners();
        UIHomeDirector.mInstance.tips_generalButtonBtn.onClick.AddListener(delegate () { DeleteSkin(); });
        UIHomeDirector.mInstance.tips_generalButtonBtn.onClick.AddListener(delegate () { UIAudios.mInstance.UIAudioButton(); });
    }

    /// <summary>
    /// If the deleted skin is the equipped one, equipping falls back to entry 0 before removal so
    /// the saved skin name still names an existing skin; the list is then rebuilt and the view
    /// refreshed.
    /// </summary>
    private void DeleteSkin()
    {
        UIHomeDirector.mInstance.tips_generalButtonTipNodeObj.SetActive(false);
        if (allSkinDataList[curSelectedSkinIndex].name == UserdataController.GetCurSkinName())
        {
            SkinManager.mInstance.SetCurSettedSkin(0);
            UserdataController.SetCurSkinName(allSkinDataList[0].name);
            curSettedSkinIndex = 0;
            curSkinData = allSkinDataList[0];
        }

        SkinManager.mInstance.DeleteSkin(curSelectedSkinIndex);
        GetShopSkinData();
        RefreshCharacterSkin();
    }

    /// <summary>
    /// Without skin master the quick-purchase panel opens; with it, the editor for a new skin opens
    /// unless 30 or more custom skins already exist.
    /// </summary>
    public void CustomSkinrBtnPressed()
    {
        isNewSkinBtnPressed = true;


        //limit skin
        if (UserdataController.GetSkinMasterEnableStaus() == false)
        {
            skinMasterQuickPurchaseNode.SetActive(true);
            return;
        }
        else
        {
            if (SkinManager.mInstance.myCustomSkinEntityList.Count >= 30)
            {
                UIHomeDirector.mInstance.TipsGeneral("You need delete some custom skins first.");
            }
            else
            {
                SkinManager.mInstance.LoadEditorForNewSkin();
            }
        }
    }

    /// <summary>
    /// Closes the panel; if it was opened from the new-skin button, the new-skin editor opens
    /// anyway.
    /// </summary>
    public void BuyLaterBtnPressed()
    {
        skinMasterQuickPurchaseNode.SetActive(false);
        if (isNewSkinBtnPressed)
        {
            SkinManager.mInstance.LoadEditorForNewSkin();
        }
    }

    /// <summary>
    /// Shows the loading tip and buys the skin-master item by its fixed store product id.
    /// </summary>
    public void BuySkinMasterBtnPressed()
    {
        UIHomeDirector.mInstance.TipsShowLoading();
        Purchaser.mInstance.BuyItem("com.cnrjb2.skinmasterrune");
    }
}
