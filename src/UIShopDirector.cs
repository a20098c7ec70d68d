/*
 * Drives the shop screen's gear, skin and bag tabs as a scene singleton. Start loads the gear
 * entries into a toggle grid, fills a fixed set of bag slots and leaves only the gear tab visible.
 * Selecting a gear cell calls GearUpdate, which caches that item and redraws the detail panel
 * through ShopGearUnitRefresh. Gear and coin purchases go to Purchaser after a loading tip, while
 * skin buys spend coins directly and record owned skins in a ';'-separated string. Update copies
 * the coin balance every frame into both the label and the coins field that the skin buy check
 * reads.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;
using System;

public class UIShopDirector : MonoBehaviour {
    /// <summary>
    /// Other components reach the shop through this; it is null before Awake and after OnDestroy.
    /// </summary>
    public static UIShopDirector mInstance;

    /// <summary>
    /// Tag values matched against ShopGearData.warehouseTag in ShopGearUnitRefresh, so each must
    /// equal the data's tag exactly, spaces and hyphens included.
    /// </summary>
    public struct ShopwarehouseTags
    {
        public const string WeaponUseCard = "WeaponUseCard";
        public const string ArmorUseCard = "ArmorUseCard";
        public const string RuneWeaponMaster = "Rune-WeaponMaster";
        public const string RuneArmorMaster = "Rune-ArmorMaster";
        public const string LimitedWeaponPack = "Limited Weapon Pack";
        public const string LimitedArmorPack = "Limited Armor Pack";
        public const string Gem_Lv1 = "Gem-Lv1";
        public const string Gem_Lv2 = "Gem-Lv2";
        public const string GemCombinedPack = "Gem Combined Pack";
        public const string SprintPotion = "Sprint Potion";
        public const string RagePotion = "Rage Potion";
        public const string RecoveryPotion = "Recovery Potion";
        public const string ConsumablesCombinedPack = "Consumables Combined Pack";
        public const string Coin = "Coin";
        public const string NoAds = "No Ads";
        public const string RuneSkinMaster = "Rune-SkinMaster";
        public const string ChristmasPack = "Christmas Pack";
    }

    /// <summary>
    /// Tab content roots are found by GameObject name ("Node(Gear)", "Node(Skin)", "Node(Bag)") in
    /// Start and OnShopTabToggleVualeChange, so a node renamed in the scene is no longer shown by
    /// its tab.
    /// </summary>
    public GameObject[] shopNodes;
    private List<ShopGearData> allShopGearDataList = new List<ShopGearData>();
    private List<ShopSkinData> allShopSkinDataList = new List<ShopSkinData>();


    //Shop Gear part---------------------------------
    public GameObject shopGearGrid;
    public GameObject shopGearCellPrefab;

    public GameObject shopSkinBuyNode;
    public GameObject shopSkinEquipBtn;

    //Shop Bag part
    private List<GameObject> shopBagItemObjectList = new List<GameObject>();
    /// <summary>
    /// InitShopBag fills this from the bag list, but each RefreshShopBagItemObjectList replaces it
    /// with the warehouse list.
    /// </summary>
    private List<ItemData> curShopBagItemDataList = new List<ItemData>();
    public GameObject shopBagItemPrefab;
    public GameObject shopBagGrid;


    public GameObject shopGearUnitNumObj;
    public GameObject shopGearUnitActiveObj;
    public GameObject weaponImgsObj;
    public GameObject armorImgsObj;

    public Text shopCoinT;
    public Text shopGearIntroT;
    public Text shopGearOwnT;
    public Image unitImg;
    public GameObject skinCamera;

    public Image equipStatusImg;
    public Text skinNameT;
    public Text shopSkinPriceT;
    public Text shopBagItemIntroT;
    public Text unitActiveT;

    /// <summary>
    /// Copied from UserdataController every Update; OnShopSkinBuyBtnPressed compares prices against
    /// this copy rather than reading the balance afresh.
    /// </summary>
    private int coins;
    private int curShopSkin_index;
    private ShopSkinData curSkinData;

    private int curOwnNum;
    private Sprite curUnitSprite;
    public ShopGearData curGearData;

    /// <summary>
    /// While true, Update redraws the gear panel each frame; ShopGearUnitRefresh sets it back to
    /// false at its end.
    /// </summary>
    public bool shopGearRefesh;

    /// <summary>
    /// Last gear cell passed to GearUpdate; being static, it is shared by all instances and
    /// outlives this one.
    /// </summary>
    private static GameObject curShopGearObj;


    public void BackToMainmenu()
    {
        UIHomeDirector.mInstance.ToMainMenuView();
    }

    /// <summary>
    /// Order matters: gear data must be loaded before InitShopGearView builds one cell per entry,
    /// and the bag slots are created before they are filled.
    /// </summary>
    public void InitShopData()
    {
        GetShopGearData();
        InitShopGearView();

        InitShopBag();
    }

    /// <summary>
    /// get shop item and skin info from GameDataKit
    /// </summary>
    private void GetShopGearData()
    {
        allShopGearDataList = GameDataKit.GetShopGearList();
    }

    private void GetShopSkinData()
    {
        allShopSkinDataList = GameDataKit.GetShopSkinList();
    }

    private void GetShopBagData()
    {
        curShopBagItemDataList = GameDataKit.GetCurBagItemDataList();
    }

    /// <summary>
    /// Instantiate item name&icon
    /// </summary>
    private void InitShopBag()
    {
        GetShopBagData();
        InstantiateShopBagItemObjectList();
        RefreshShopBagItemObjectList();
    }

    /// <summary>
    /// Creates one toggle cell per gear entry, all in the grid's ToggleGroup so one cell is
    /// selected at a time; localScale is reset after reparenting so the cell keeps its prefab size
    /// under the grid.
    /// </summary>
    private void InitShopGearView()
    {
        for (int i = 0; i < allShopGearDataList.Count; i++)
        {
            GameObject gearItem = Instantiate(shopGearCellPrefab);
            gearItem.transform.SetParent(shopGearGrid.transform);
            gearItem.transform.localScale = Vector3.one;

            gearItem.GetComponent<Toggle>().group = shopGearGrid.GetComponent<ToggleGroup>();
            gearItem.GetComponent<GearPrefab>().InitGearInfo(allShopGearDataList[i]);

            // Only the first cell starts on, giving the group its initial selection; with an empty
            // gear list no cell is selected.
            if (i == 0)
            {
                gearItem.GetComponent<Toggle>().isOn = true;
            }
        }
    }

    private void InitShopSkin()
    {
        curShopSkin_index = 0;
        GetShopSkinData();

        string skinName = UserdataController.GetCurSkinName();
        UserdataController.SetCurSkinName(skinName);
        curSkinData = FindSkinDataByName(skinName);

        CheckSkinStatus();
    }

    /// <summary>
    /// Shows the buy node when the skin's name is absent from the owned-skin string and the equip
    /// button when present, then marks it equipped if it matches curSkinData. Example: the owned
    /// string "A;B" splits into ["A","B"], so skin "B" gets the equip button and skin "C" the buy
    /// node.
    /// </summary>
    private void CheckSkinStatus()
    {
        skinNameT.text = allShopSkinDataList[curShopSkin_index].intro;
        shopSkinPriceT.text = allShopSkinDataList[curShopSkin_index].price;

        string userSkins = UserdataController.GetUserAllSkin();
        string[] userSkinArray = userSkins.Split(';');
        bool flag = false;
        foreach (var itema in userSkinArray)
        {
            if (itema == allShopSkinDataList[curShopSkin_index].name.ToString())
            {
                shopSkinBuyNode.SetActive(false);
                shopSkinEquipBtn.SetActive(true);
                shopSkinEquipBtn.GetComponent<Button>().enabled = true;
                flag = true;
                break;
            }
        }

        if (!flag)
        {
            shopSkinBuyNode.SetActive(true);
            shopSkinEquipBtn.SetActive(false);
        }

        // With no equipped skin data, the equipped marker and button state are left as they were.
        if (curSkinData == null)
        {
            return;
        }

        if (curSkinData.name == allShopSkinDataList[curShopSkin_index].name)
        {
            equipStatusImg.gameObject.SetActive(true);
            shopSkinEquipBtn.GetComponent<Button>().enabled = false;
        }
        else
        {
            equipStatusImg.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Returns true when the item can be bought, that is when its enable status is false; an item
    /// already enabled returns false.
    /// </summary>
    private bool CheckGearStatus()
    {
        bool flag = UserdataController.GetShopItemEnableStaus(curGearData.warehouseTag);
        if (flag)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    private ShopSkinData FindSkinDataByName(string _SkinName)
    {
        foreach (ShopSkinData d in allShopSkinDataList)
        {
            if (d.name == _SkinName)
            {
                return d;
            }
        }

        return null;
    }

    /// <summary>
    /// Turns '^' into line breaks and colors everything from the first '+' green. Example:
    /// "Attack^Power+5" becomes "Attack\nPower+5\n", which splits into "Attack\nPower" and "5\n",
    /// giving "Attack\nPower" plus a green "+5\n". Only the first two '+' parts are joined, so text
    /// after a second '+' is not included, and an empty string yields "\n".
    /// </summary>
    private string XmlStringParse(string s)
    {
        // Starts null; C# concatenation treats null as an empty string, so the first line is
        // appended without a prefix.
        string tem = null;

        string[] lines = s.Split('^');
        for (int i = 0; i < lines.Length; i++)
        {
            tem = tem + lines[i] + "\n";
        }

        string[] plusParts = tem.Split('+');
        tem = null;
        if (plusParts.Length != 1)
        {
            tem = plusParts[0] + ToolClass.ColorString("+" + plusParts[1], "#66CD00");
        }
        else
        {
            tem = plusParts[0];
        }

        return tem;
    }

    // Skin Shop part--------------------------------
    public void OnShopSkinEquipBtnPressed()
    {
        UIShopCharacter.mInstance.ReflashCharacterSkin(allShopSkinDataList[curShopSkin_index].name);

        curSkinData = allShopSkinDataList[curShopSkin_index];
        UserdataController.SetCurSkinName(allShopSkinDataList[curShopSkin_index].name);
        CheckSkinStatus();
    }

    public string s;
    /// <summary>
    /// Compares the parsed price with the coins field. When coins fall short, it offers the shop's
    /// Coin item in a purchase tip; otherwise it records ownership, subtracts the price and redraws
    /// the skin state. A price that is not an integer makes int.Parse throw.
    /// </summary>
    public void OnShopSkinBuyBtnPressed()
    {
        if (coins < int.Parse(allShopSkinDataList[curShopSkin_index].price))
        {
            s = "Need more coins. you can click on the following purchase!";
            // If no gear entry has the Coin tag, the tip receives this empty ShopGearData.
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
            UIHomeDirector.mInstance.TipsPurchase(s, items);
            // The tip button is shared, so its listeners are cleared first; otherwise handlers
            // added by earlier tips would also run on the next click.
            UIHomeDirector.mInstance.tips_purchaseBtn.onClick.RemoveAllListeners();
            UIHomeDirector.mInstance.tips_purchaseBtn.onClick.AddListener(delegate () { OtherPurChase(items); });
            UIHomeDirector.mInstance.tips_purchaseBtn.onClick.AddListener(delegate () { UIAudios.mInstance.UIAudioButton(); });
        }
        else
        {
            UserdataController.SetUserALLSkin(allShopSkinDataList[curShopSkin_index].name.ToString());
            UserdataController.SubCoin(int.Parse(allShopSkinDataList[curShopSkin_index].price));

            CheckSkinStatus();
        }
    }

    /// <summary>
    /// Wraps backwards: C# % keeps the sign, so with 5 skins index 0 becomes -1 % 5 = -1, and
    /// adding 5 gives 4.
    /// </summary>
    public void OnShopSkinLeft()
    {
        curShopSkin_index--;
        curShopSkin_index = curShopSkin_index % allShopSkinDataList.Count;
        if (curShopSkin_index < 0)
        {
            curShopSkin_index += allShopSkinDataList.Count;
        }

        UIShopCharacter.mInstance.ReflashCharacterSkin(allShopSkinDataList[curShopSkin_index].name);

        CheckSkinStatus();
    }

    /// <summary>
    /// Wraps forward: with 5 skins index 4 becomes 5 % 5 = 0.
    /// </summary>
    public void OnShopSkinRight()
    {
        curShopSkin_index++;
        curShopSkin_index = Mathf.Abs(curShopSkin_index % allShopSkinDataList.Count);
        UIShopCharacter.mInstance.ReflashCharacterSkin(allShopSkinDataList[curShopSkin_index].name);

        CheckSkinStatus();
    }

    //Shop Gear part-----------------------------------
    public void GearUpdate(GameObject obj)
    {
        // Called with the selected gear cell; caches its data, logo sprite and warehouse count,
        // then redraws the detail panel straight away.
        curShopGearObj = obj;
        curGearData = obj.GetComponent<GearPrefab>().gearData;
        curUnitSprite = obj.GetComponent<GearPrefab>().logoImg.sprite;
        curOwnNum = UserdataController.GetWarehouseItemNum(curGearData.warehouseTag);
        // ShopGearUnitRefresh below sets this back to false, so it does not keep Update redrawing
        // after this call.
        shopGearRefesh = true;
        ShopGearUnitRefresh();
    }

    /// <summary>
    /// Every call, on or off, first hides all nodes, so a toggle turning off leaves nothing shown
    /// until the toggle turning on makes its own call. The node to show is chosen by the toggle's
    /// GameObject name, and an unmatched name leaves all nodes hidden.
    /// </summary>
    public void OnShopTabToggleVualeChange(Toggle toggle)
    {
        foreach (var a in shopNodes)
        {
            a.SetActive(false);
        }

        if (toggle.isOn)
        {
            switch (toggle.gameObject.name)
            {
                case "Toggle(Skin)":
                    foreach (var a in shopNodes)
                    {
                        if (a.name == "Node(Skin)")
                        {
                            a.SetActive(true);
                        }
                    }
                    // The skin tab also refreshes the store skin view and turns on the skin
                    // preview camera, which the other two tabs turn off.
                    UISkinManagerInStore.mInstance.RefreshCharacterSkin();
                    skinCamera.SetActive(true);
                    break;
                case "Toggle(Gear)":
                    foreach (var a in shopNodes)
                    {
                        if (a.name == "Node(Gear)")
                        {
                            a.SetActive(true);
                        }
                    }
                    skinCamera.SetActive(false);
                    break;
                case "Toggle(Bag)":
                    foreach (var a in shopNodes)
                    {
                        if (a.name == "Node(Bag)")
                        {
                            a.SetActive(true);
                        }
                    }
                    skinCamera.SetActive(false);
                    // Bag contents are reloaded each time this tab opens, so items gained on other
                    // tabs appear.
                    RefreshShopBagItemObjectList();
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Stops with a "buy only once" tip when CheckGearStatus reports the item already enabled;
    /// otherwise shows the loading tip and starts the store purchase for the item's iapbundleid.
    /// </summary>
    public void OnShopGearBuyBtnPressed()
    {
        bool flag = CheckGearStatus();
        if (!flag)
        {
            string tips = "BUY ONLY ONCE";
            UIHomeDirector.mInstance.TipsGeneral(tips);
            return;
        }

        Debug.Log("@@@@@ " + curGearData.iapbundleid);

        UIHomeDirector.mInstance.TipsShowLoading();
        Purchaser.mInstance.BuyItem(curGearData.iapbundleid);
    }

    /// <summary>
    /// Replaces curGearData with the item being bought, so it no longer holds the grid selection;
    /// InitTips runs before the loading tip is shown.
    /// </summary>
    public void OtherPurChase(ShopGearData data)
    {
        curGearData = data;
        UIHomeDirector.mInstance.InitTips();
        UIHomeDirector.mInstance.TipsShowLoading();
        Purchaser.mInstance.BuyItem(data.iapbundleid);
    }

    /// <summary>
    /// Resets the panel to defaults first: count view shown, active label and pack image sets
    /// hidden, owned count and cell sprite filled in. Each tag then overrides what it needs, while
    /// use cards and any tag not listed keep the defaults.
    /// </summary>
    public void ShopGearUnitRefresh()
    {
        armorImgsObj.SetActive(false);
        weaponImgsObj.SetActive(false);
        shopGearUnitNumObj.SetActive(true);
        shopGearUnitActiveObj.SetActive(false);
        shopGearOwnT.text = UserdataController.GetWarehouseItemNum(curGearData.warehouseTag).ToString();
        unitImg.sprite = curUnitSprite;

        switch (curGearData.warehouseTag)
        {
            case ShopwarehouseTags.WeaponUseCard:
                break;
            case ShopwarehouseTags.ArmorUseCard:
                break;
            // Rune and limited-pack items show ACTIVE or INACTIVE from their enable status instead
            // of a count; the limited packs also show their armor or weapon image set.
            case ShopwarehouseTags.RuneWeaponMaster:
                shopGearUnitNumObj.SetActive(false);
                shopGearUnitActiveObj.SetActive(true);
                if (UserdataController.GetShopItemEnableStaus(curGearData.warehouseTag) == false)
                {
                    unitActiveT.text = "INACTIVE";
                }
                else
                {
                    unitActiveT.text = "ACTIVE";
                }
                break;
            case ShopwarehouseTags.RuneArmorMaster:
                shopGearUnitNumObj.SetActive(false);
                shopGearUnitActiveObj.SetActive(true);
                if (UserdataController.GetShopItemEnableStaus(curGearData.warehouseTag) == false)
                {
                    unitActiveT.text = "INACTIVE";
                }
                else
                {
                    unitActiveT.text = "ACTIVE";
                }
                break;
            case ShopwarehouseTags.LimitedArmorPack:
                shopGearUnitNumObj.SetActive(false);
                shopGearUnitActiveObj.SetActive(true);
                if (UserdataController.GetShopItemEnableStaus(curGearData.warehouseTag) == false)
                {
                    unitActiveT.text = "INACTIVE";
                }
                else
                {
                    unitActiveT.text = "ACTIVE";
                }
                armorImgsObj.SetActive(true);
                break;
            case ShopwarehouseTags.LimitedWeaponPack:
                shopGearUnitNumObj.SetActive(false);
                shopGearUnitActiveObj.SetActive(true);
                if (UserdataController.GetShopItemEnableStaus(curGearData.warehouseTag) == false)
                {
                    unitActiveT.text = "INACTIVE";
                }
                else
                {
                    unitActiveT.text = "ACTIVE";
                }
                weaponImgsObj.SetActive(true);
                break;
            // Gems and potions swap the cell sprite for one loaded from Resources at
            // Images/Item/<tag>; if no sprite is found there, the cast gives null.
            case ShopwarehouseTags.Gem_Lv1:
                unitImg.sprite = Resources.Load("Images/Item/" + curGearData.warehouseTag, typeof(Sprite)) as Sprite;
                break;
            case ShopwarehouseTags.Gem_Lv2:
                unitImg.sprite = Resources.Load("Images/Item/" + curGearData.warehouseTag, typeof(Sprite)) as Sprite;
                break;
            case ShopwarehouseTags.GemCombinedPack:
                shopGearUnitNumObj.SetActive(false);
                shopGearUnitActiveObj.SetActive(false);
                break;
            case ShopwarehouseTags.SprintPotion:
                unitImg.sprite = Resources.Load("Images/Item/" + curGearData.warehouseTag, typeof(Sprite)) as Sprite;
                break;
            case ShopwarehouseTags.RagePotion:
                unitImg.sprite = Resources.Load("Images/Item/" + curGearData.warehouseTag, typeof(Sprite)) as Sprite;
                break;
            case ShopwarehouseTags.RecoveryPotion:
                unitImg.sprite = Resources.Load("Images/Item/" + curGearData.warehouseTag, typeof(Sprite)) as Sprite;
                break;
            case ShopwarehouseTags.ConsumablesCombinedPack:
                shopGearUnitNumObj.SetActive(false);
                shopGearUnitActiveObj.SetActive(false);
                break;
            // For Coin the owned field shows the coin balance instead of a warehouse count.
            case ShopwarehouseTags.Coin:
                shopGearOwnT.text = UserdataController.GetCoin().ToString();
                unitImg.sprite = Resources.Load("Images/Item/Coin", typeof(Sprite)) as Sprite;
                break;
            case ShopwarehouseTags.NoAds:
                shopGearUnitNumObj.SetActive(false);
                shopGearUnitActiveObj.SetActive(true);
                // Here a true result from GetAdMob shows INACTIVE, the reverse of the other items'
                // status checks.
                if (UserdataController.GetAdMob() == true)
                {
                    unitActiveT.text = "INACTIVE";
                }
                else
                {
                    unitActiveT.text = "ACTIVE";
                }
                break;
            case ShopwarehouseTags.RuneSkinMaster:
                shopGearUnitNumObj.SetActive(false);
                shopGearUnitActiveObj.SetActive(true);
                if (UserdataController.GetSkinMasterEnableStaus() == false)
                {
                    unitActiveT.text = "INACTIVE";
                }
                else
                {
                    unitActiveT.text = "ACTIVE";
                }
                break;
        }

        // The flag is cleared last, after the intro text is set, so the Update loop stops after
        // one redraw.
        shopGearIntroT.text = XmlStringParse(curGearData.intro);

        shopGearRefesh = false;
    }

    /// <summary>
    /// Asks Purchaser to restore earlier purchases and shows the loading tip.
    /// </summary>
    public void Restore()
    {
        Purchaser.mInstance.RestoredEvent();
        UIHomeDirector.mInstance.TipsShowLoading();
    }

    /// <summary>
    /// Creates 56 empty slots under the bag grid; each click listener captures its own bagItem
    /// because the variable is declared inside the loop body.
    /// </summary>
    private void InstantiateShopBagItemObjectList()
    {
        for (int i = 0; i < 56; ++i)
        {
            GameObject bagItem = Instantiate(shopBagItemPrefab);
            bagItem.transform.SetParent(shopBagGrid.transform);
            bagItem.transform.localScale = Vector3.one;
            bagItem.GetComponent<ItemPrefab>().ReadItemData(i, null, true);
            shopBagItemObjectList.Add(bagItem);
            bagItem.GetComponent<ItemPrefab>().btn.onClick.AddListener(delegate () { ShopBagItemPressed(bagItem); });
        }
    }

    /// <summary>
    /// An empty slot shows " - None"; otherwise the item's intro is formatted by XmlStringParse.
    /// </summary>
    private void ShopBagItemPressed(GameObject obj)
    {
        if (obj.GetComponent<ItemPrefab>().itemData == null)
        {
            shopBagItemIntroT.text = " - None";
        }
        else
        {
            shopBagItemIntroT.text = XmlStringParse(obj.GetComponent<ItemPrefab>().itemData.intro);
        }
    }

    /// <summary>
    /// refresh item data
    /// </summary>
    public void RefreshShopBagItemObjectList()
    {
        curShopBagItemDataList.Clear();

        curShopBagItemDataList = GameDataKit.GetCurWarehouseItemDataList();

        // With an empty warehouse and no slots made yet there is nothing to refresh.
        if (curShopBagItemDataList.Count == 0 && shopBagItemObjectList.Count == 0)
        {
            return;
        }

        shopBagItemIntroT.text = string.Empty;

        // Slots past the item count are emptied, and items past the slot count are not shown.
        // Example: with 56 slots and 3 items, slots 0–2 get items and slots 3–55 are cleared.
        var slotCount = shopBagItemObjectList.Count;
        for (int i = 0; i < slotCount; ++i)
        {
            if (i < curShopBagItemDataList.Count)
            {
                shopBagItemObjectList[i].GetComponent<ItemPrefab>().ReadItemData(i, curShopBagItemDataList[i], true);
            }
            else
            {
                shopBagItemObjectList[i].GetComponent<ItemPrefab>().ReadItemData(i, null, true);
            }
        }
    }

    void Awake()
    {
        mInstance = this;
    }

    void OnDestroy()
    {
        mInstance = null;
    }

    /// <summary>
    /// After the views are built, only the gear tab node stays active, whatever state the scene
    /// saved.
    /// </summary>
    void Start()
    {
        InitShopData();
        foreach (var a in shopNodes)
        {
            if (a.name == "Node(Gear)")
            {
                a.SetActive(true);
            }
            else
            {
                a.SetActive(false);
            }
        }
    }

    /// <summary>
    /// The coin label is rewritten every frame, so balance changes made elsewhere show up without a
    /// callback.
    /// </summary>
    void Update()
    {
        if (shopGearRefesh)
        {
            ShopGearUnitRefresh();
        }

        coins = UserdataController.GetCoin();

        shopCoinT.text = coins.ToString();
    }
}
