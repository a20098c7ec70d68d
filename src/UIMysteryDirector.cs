/*
 * Runs the mystery shop screen, a grid of four item cells whose stock, price and discount come
 * from a stored refresh result or, on first run or a paid refresh, from a new GameDataKit list.
 * Start clears the grid, loads data and builds toggle cells. Selecting a cell through GearUpdate
 * sets the current item and updates the description panel. Buying spends coins, grants either a
 * random handbook entry or a warehouse item, decrements the cell and re-saves the
 * "tag,num,price,discount;" string so counts survive reloads. A refresh charges a stepped price
 * taken from the saved refresh index and rebuilds the grid, and Update keeps the coin total and
 * countdown text current.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIMysteryDirector : MonoBehaviour {

    public static UIMysteryDirector mInstance;

    public GameObject[] MysteryNodes;
    public GameObject MysteryGearGrid;
    public GameObject MysteryGearCellPrefab;

    public GameObject mysteryCanvas;
    public Text MysteryCoinT;
    public Text MysteryGearIntroT;
    public Text MysteryGearOwnT;

    public Image unitImg;

    public Text refreshTimeT;
    /// <summary>
    /// Handbook entries loaded in InitMysteryData; a bought handbook item draws one of them at
    /// random.
    /// </summary>
    List<HandbookData> weaponList;  // 手册类型：武器
    List<HandbookData> armorList;  // 手册类型：护甲

    /// <summary>
    /// Index of the last drawn entry; MysteryUnitRefresh shows its name only while the matching buy
    /// flag is set, and a paid refresh clears both flags.
    /// </summary>
    int armor_random;
    int weapon_random;
    bool buy_armorchip;
    bool buy_weaponchip;
    /// <summary>
    /// Tags matched in the buy and display switches to tell handbook items from warehouse items.
    /// </summary>
    public struct MysteryShopItemTags {
        public const string WeaponHandbook = "Weapon Handbook";
        public const string ArmorHandbook = "Armor Handbook";
    }

    string s;
    const int mysteryGearCount = 4;
    int coins;
    int curOwnNum;
    GearPrefab curPrefab;
    Sprite curUnitSprite;
    List<MysteryItemData> curMysteryGearDataList = new List<MysteryItemData>();
    MysteryItemData curGearData;
    /// <summary>
    /// Refresh cost by refresh_index, which is clamped to 0..5: index 0 costs 0, index 1 costs 20,
    /// index 5 costs 200.
    /// </summary>
    int[] refreshCoins = new int[] { 0, 20, 50, 100, 100, 200, 300, 300 };
    public int refresh_index;
    /// <summary>
    /// Saved copy of one cell, serialized as tag, count, price and discount joined by commas, each
    /// item ending in ';'.
    /// </summary>
    struct RefreshItem {
        public string tag;
        public int curnum;
        public int curprice;
        public int curdiscount;
    }

    /// <summary>
    /// One slot per grid cell; item lists are indexed into it, so they must hold at most four
    /// entries.
    /// </summary>
    RefreshItem[] refreshItems = new RefreshItem[mysteryGearCount];
    string[] mutexNlist = new string[] { "Weapon Commemorate Pack", "Armor Commemorate Pack", "Pet Commemorate Pack", "Cape Commemorate Pack" };
    string mutex1list = "Combined Commemorative Pack";
    bool mutexN;
    bool mutex1;
    public bool refresh_flag;

    //中间 道具数量的object
    public GameObject unitNumberObj;
    public GameObject unitHandbookObj;
    public Text handbookT;

    public void BackToMainmenu()
    {
        UIHomeDirector.mInstance.ToMainMenuView(); 
    }

    /// <summary>
    /// Data must be loaded before the view builds cells from curMysteryGearDataList.
    /// </summary>
    public void InitMysteryData()
    {
        GetMysteryGearData();
        InitMysteryGearView();
        weaponList = GameDataKit.GetHandbookDataListByType(HandbookType.Weapon);
        armorList = GameDataKit.GetHandbookDataListByType(HandbookType.Armor);
    }

    //从本地存储的商品服务器刷新结果和存储中提取数据
    //非刷新情况返回上次留存服务器刷新结果
    //刷新情况会刷新一次随机数据并更新上存储
    public void GetMysteryGearData() {
        string lastRefreshResult = UserdataController.GetMysteryRefreshLastResult();
        // New data is drawn when nothing is saved or refresh_flag is set; the result is saved and
        // the flag cleared so later loads reuse it, e.g. "A,1,10,0;B,2,20,5;".
        if(lastRefreshResult == string.Empty || refresh_flag == true) {
            string refreshOut = string.Empty;
            curMysteryGearDataList = GameDataKit.GetMysteryItemList();
            for(int i = 0; i < curMysteryGearDataList.Count; ++i) {
                refreshItems[i].tag = curMysteryGearDataList[i].tag;
                refreshItems[i].curnum = curMysteryGearDataList[i].curnum;
                refreshItems[i].curprice = curMysteryGearDataList[i].curprice;
                refreshItems[i].curdiscount = curMysteryGearDataList[i].curdiscount;
                refreshOut = refreshOut + refreshItems[i].tag + "," + refreshItems[i].curnum + "," + refreshItems[i].curprice + "," + refreshItems[i].curdiscount + ";";
            }

            UserdataController.SetMysteryRefreshLastResult(refreshOut);
            refresh_flag = false;
        } else {
            // The trailing ';' leaves an empty last element, hence Length - 1: the example splits
            // into two items plus "".
            string[] savedItemLines = lastRefreshResult.Split(';');
            List<MysteryItemData> originalMysteryItemDataList = new List<MysteryItemData>();
            originalMysteryItemDataList = JBXmlReader.mInstance.mysteryItemDataList;
            for(int i = 0; i < savedItemLines.Length - 1; ++i) {
                string[] items = savedItemLines[i].Split(',');
                refreshItems[i].tag = items[0];
                refreshItems[i].curnum = int.Parse(items[1]);
                refreshItems[i].curprice = int.Parse(items[2]);
                refreshItems[i].curdiscount = int.Parse(items[3]);
                // Matching entries in JBXmlReader's list are updated in place and appended, since
                // their fields are assigned inside foreach they are reference objects; the list is
                // not cleared here, so Start and TipsRefreshOkBtnPressed clear it first.
                foreach(var v in originalMysteryItemDataList) {
                    if(v.tag == refreshItems[i].tag) {
                        v.curnum = refreshItems[i].curnum;
                        v.curprice = refreshItems[i].curprice;
                        v.curdiscount = refreshItems[i].curdiscount;
                        curMysteryGearDataList.Add(v);
                    }
                }
            }
        }
    }

    private void InitMysteryGearView()
    {
        // Each cell joins the grid's ToggleGroup so only one is selected; the first is switched
        // on.
        for (int i = 0; i < curMysteryGearDataList.Count; i++) {
            //在这里进行创建物品
            GameObject itemObj = Instantiate(MysteryGearCellPrefab);
            itemObj.transform.SetParent(MysteryGearGrid.transform);
            itemObj.transform.localScale = Vector3.one;
            //将每个物品添加到他的group中
            itemObj.GetComponent<Toggle>().group = MysteryGearGrid.GetComponent<ToggleGroup>();
            itemObj.GetComponent<GearPrefab>().InitGearInfo(curMysteryGearDataList[i]);
            //让第一个节点加载的时候就是打开的
            if (i == 0) {
                itemObj.GetComponent<Toggle>().isOn = true;
            }
        }
    }

    /// <summary>
    /// Turns '^' separators into line breaks, each part ending in "\n": "a^b" gives "a\nb\n". str
    /// starts null, and concatenation treats null as empty.
    /// </summary>
    string XmlStringParse(string s)
    {
        string str = null;
        string[] split = s.Split('^');
        for (int i = 0; i < split.Length; i++) {
            str += split[i] + "\n";
        }
        return str;
    }

    //显示当前点击的物品
    public void GearUpdate(GameObject obj)
    {
        // Caches the clicked cell's prefab and data; buying and display read curPrefab and
        // curGearData, so a cell must be selected first.
        curPrefab = obj.GetComponent<GearPrefab>();
        curGearData = curPrefab.mysteryItemData;
        unitImg.sprite = curPrefab.logoImg.sprite;

        MysteryUnitRefresh();
    }

    public void OnMysteryGearBuyBtnPressed() {
        // Does nothing when the selected cell has no stock. On a coin shortage it offers the
        // "Coin" shop item, or a default ShopGearData if none is found. Listeners are removed
        // first so repeated presses don't stack handlers.
        if(curPrefab.mystertItem_num <= 0) return;
        if(coins < curGearData.curprice) {
            s = "Lack of coins. Buy some coins now!";
            ShopGearData sgd = new ShopGearData();

            List<ShopGearData> gear = GameDataKit.GetShopGearList();
            foreach (var g in gear) {
                if(g.warehouseTag == "Coin") {
                    sgd = g;
                    break;
                }
            }

            UIHomeDirector.mInstance.TipsPurchase(s, sgd);
            UIHomeDirector.mInstance.tips_purchaseBtn.onClick.RemoveAllListeners();
            UIHomeDirector.mInstance.tips_purchaseBtn.onClick.AddListener(() => {
                TipsMysteryPurchase(sgd);
            });
            UIHomeDirector.mInstance.tips_purchaseBtn.onClick.AddListener(() =>{ UIAudios.mInstance.UIAudioButton(); });
        }
        else {
            // Compared against coins read in Update; the price is deducted before the item is
            // granted.
            UserdataController.SubCoin (curGearData.curprice);

            switch(curGearData.tag) {
                case MysteryShopItemTags.ArmorHandbook:
                    while (true) {
                        // Range with int bounds excludes the upper bound, so Count lets the last
                        // entry be picked; the loop skips "Armor2" and never ends if only that name
                        // is available.
                        armor_random = Random.Range(0, armorList.Count);
                        if(armorList[armor_random].name == "Armor2") continue;
                        else break;
                    }
                    UserdataController.AddHandbookNum(armorList[armor_random].tag, 1);
                    buy_armorchip = true;
                    break;
                case MysteryShopItemTags.WeaponHandbook:
                    while (true) {
                        weapon_random = Random.Range(0, weaponList.Count);
                        if(weaponList[weapon_random].name == "Sword2") continue;
                        else break;
                    }
                    UserdataController.AddHandbookNum(weaponList[weapon_random].tag, 1);
                    buy_weaponchip = true;
                    break;
                default:
                    UserdataController.AddWarehouseItemNum(curGearData.tag, 1);
                    buy_weaponchip = false;
                    break;
            }
            s = "purchase successfully!";
            UIHomeDirector.mInstance.TipsGeneral(s);
            MysteryUnitRefresh();
            curPrefab.SubMysteryCurItemNum();

            string refreshOut = string.Empty;
            // Rebuilds the saved string from grid children 0..3 after SubMysteryCurItemNum, so
            // child order must match refreshItems; only counts change.
            for(int i=0;i<mysteryGearCount;++i) {
                refreshItems[i].curnum = MysteryGearGrid.transform.GetChild(i).GetComponent<GearPrefab>().mystertItem_num;
                refreshOut = refreshOut + refreshItems[i].tag + "," + refreshItems[i].curnum + "," + refreshItems[i].curprice + "," + refreshItems[i].curdiscount + ";";
            }
            UserdataController.SetMysteryRefreshLastResult(refreshOut);
        }
    }

    public void OnMysteryGearRefreshBtnPressed()
    {
        // Because of the clamp, the cost stops rising at 200 however many refreshes are made;
        // index 2 costs 50.
        refresh_index = Mathf.Clamp(UserdataController.GetMysteryRefreshIndex(), 0, 5);
        if(coins < refreshCoins[refresh_index]) {
            s = "Lack of coins, make a purchase now?\nYou need " + refreshCoins[refresh_index].ToString() + " coins to manually refresh the purchase items.";
            ShopGearData sgd = new ShopGearData();

            List<ShopGearData> gear = GameDataKit.GetShopGearList();
            foreach (var g in gear) {
                if(g.warehouseTag == "Coin") {
                    sgd = g;
                    break;
                }
            }

            UIHomeDirector.mInstance.TipsPurchase(s, sgd);
            UIHomeDirector.mInstance.tips_purchaseBtn.onClick.RemoveAllListeners();
            UIHomeDirector.mInstance.tips_purchaseBtn.onClick.AddListener(() => {
                TipsMysteryPurchase(sgd);
            });
            UIHomeDirector.mInstance.tips_purchaseBtn.onClick.AddListener(() => { UIAudios.mInstance.UIAudioButton(); });
        }
        else {
            // With enough coins a confirm dialog opens, and confirming runs
            // TipsRefreshOkBtnPressed.
            s = "consume " + refreshCoins[refresh_index] + " coins ?";
            UIHomeDirector.mInstance.TipsGeneralButton(s, "refresh");
            UIHomeDirector.mInstance.tips_generalButtonBtn.onClick.RemoveAllListeners();
            UIHomeDirector.mInstance.tips_generalButtonBtn.onClick.AddListener(() => { TipsRefreshOkBtnPressed(); });
            UIHomeDirector.mInstance.tips_generalButtonBtn.onClick.AddListener(() => { UIAudios.mInstance.UIAudioButton(); });
        }
    }

    public void TipsRefreshOkBtnPressed()
    {
        // Charges the price, steps the stored index, forces new data and rebuilds the grid;
        // Unity's Destroy is deferred to the end of the frame, so old cells are still children
        // while the new ones are added.
        UserdataController.SubCoin(refreshCoins[refresh_index]);
        UserdataController.SetMysteryRefreshIndex(refresh_index + 1);

        curMysteryGearDataList.Clear();
        refresh_flag = true;
        GetMysteryGearData();
        DestroyCurMysteryGear();
        InitMysteryGearView();
        UIHomeDirector.mInstance.tips_generalButtonTipNodeObj.SetActive(false);
        buy_armorchip = false;
        buy_weaponchip = false;
    }

    public void TipsMysteryPurchase(ShopGearData data)
    {
        UIShopDirector.mInstance.OtherPurChase(data);
    }

    void DestroyCurMysteryGear()
    {
        foreach (Transform item in MysteryGearGrid.transform) {
            Destroy(item.gameObject);
        }
    }


    /// <summary>
    /// mystery界面调用 手册和道具的切换
    /// </summary>
    void MysteryUnitRefresh()
    {
        //道具介绍部分刷新
        MysteryGearIntroT.text = XmlStringParse(curGearData.intro);
        // Handbook items hide the count panel and show the drawn name, or "?" until one is bought
        // after the last refresh; other items show the owned warehouse count.
        switch (curGearData.tag) {
            case MysteryShopItemTags.ArmorHandbook:
                unitNumberObj.SetActive(false);
                unitHandbookObj.SetActive(true);
                if (buy_armorchip == true) {
                    handbookT.text = armorList[armor_random].name;
                } else handbookT.text = "?";
                break;
            case MysteryShopItemTags.WeaponHandbook:
                unitNumberObj.SetActive(false);
                unitHandbookObj.SetActive(true);
                if (buy_weaponchip == true) {
                    handbookT.text = weaponList[weapon_random].name;
                } else handbookT.text = "?";
                break;
            default:
                unitNumberObj.SetActive(true);
                unitHandbookObj.SetActive(false);
                MysteryGearOwnT.text = UserdataController.GetWarehouseItemNum(curGearData.tag).ToString();
                break;
        }
    }

    //私有化的时间
    float time_refesh;

    //初始化单例
    void Awake()
    {
        // The last instance to wake becomes the shared reference, and OnDestroy clears it.
        mInstance = this;
    }

    void OnDestroy()
    {
        mInstance = null;
    }

    // Use this for initialization
    //开始将所有的道具展示出来 
    void Start()
    {
        curMysteryGearDataList.Clear();
        DestroyCurMysteryGear();
        InitMysteryData();
        // Reads index 0, so at least one item must have been loaded.
        MysteryGearIntroT.text = XmlStringParse(curMysteryGearDataList[0].intro);
        refresh_index = Mathf.Clamp(UserdataController.GetMysteryRefreshIndex(), 0, 5);
    }



    // Update is called once per frame
    void Update()
    {
        // Coins are re-read every frame, and the buy and refresh handlers compare against this
        // value.
        coins = UserdataController.GetCoin();
        MysteryCoinT.text = coins.ToString();

        // The timer runs even while the canvas is hidden; the remaining time is written every
        // frame while visible, so the 60 second check only resets the timer.
        time_refesh += Time.deltaTime;
        if (mysteryCanvas.activeInHierarchy)
        {
            refreshTimeT.text = ServerTimeDirector.mInstance.GetRemainTime();
            if (time_refesh > 60)
            {
                refreshTimeT.text = ServerTimeDirector.mInstance.GetRemainTime();
                time_refesh = 0;
            }

        }
    }
}
