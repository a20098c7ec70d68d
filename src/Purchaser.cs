/*
 * Registers the game's in-app products with Unity IAP, starts the store, and grants rewards when a
 * purchase completes. Callers set purchaseWay before starting a purchase through BuyItem or
 * OnPurchaseClicked. ProcessPurchase and OnPurchaseFailed read purchaseWay to choose which UI to
 * update (quick-purchase popups or the home shop) and where each reward's item tag comes from.
 * OnInitialized fills m_Controller and m_AppleExtensions, and purchasing and restoring use them.
 * Rewards are written through UserdataController, and ProcessPurchase marks every purchase it
 * receives as complete before returning.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class Purchaser : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Holds the Purchaser that ran Awake most recently. Other UI code reaches the store through
    /// it, and OnDestroy clears it only while it still points at the instance being destroyed.
    /// </summary>
    public static Purchaser mInstance;

    /// <summary>
    /// Null until OnInitialized runs. OnPurchaseClicked calls through it, so a purchase needs
    /// initialization to have succeeded first.
    /// </summary>
    private IStoreController m_Controller;
    /// <summary>
    /// Apple extension taken from the initialized store. Only RestoredEvent uses it to restore
    /// earlier transactions.
    /// </summary>
    private IAppleExtensions m_AppleExtensions;

    /// <summary>
    /// Must be set before a purchase starts. Both result callbacks branch on it, and with Nil they
    /// only log: a failure shows nothing, and a success grants nothing but is still completed.
    /// </summary>
    public PurchaseWay purchaseWay;

    /// <summary>
    /// Picks which UI flow reacts to a purchase result. QuickBuy drives UIQuickPurchaseManager and
    /// UIGameManager, and StoreBuy drives UIShopDirector and UIHomeDirector.
    /// </summary>
    public enum PurchaseWay
    {
        Nil,
        QuickBuy,
        StoreBuy
    }

    void OnDestroy()
    {
        // Without this check, an older instance being destroyed would clear the reference that a
        // newer instance set in its own Awake.
        if (mInstance == this)
        {
            mInstance = null;
        }
    }
    void Awake()
    {
        // Overwrites any earlier instance. Each Purchaser that wakes registers the products and
        // initializes Unity IAP again.
        mInstance = this;


        // The standard module picks the store for the running platform. Every product below is a
        // Consumable that uses the same ID string on the Apple, Google Play and Amazon stores, so
        // one ID works on every platform listed.
        var module = StandardPurchasingModule.Instance();
        ConfigurationBuilder builder =
            ConfigurationBuilder.Instance(module);

        //诚信者卡包
        builder.AddProduct("com.cnrjb2.copcardpack", ProductType.Consumable,
        new IDs {
                { "com.cnrjb2.copcardpack", AppleAppStore.Name },
                { "com.cnrjb2.copcardpack", GooglePlay.Name },
                { "com.cnrjb2.copcardpack", AmazonApps.Name }
        });

        //卧底卡包
        builder.AddProduct("com.cnrjb2.spycardpack", ProductType.Consumable,
        new IDs {
                { "com.cnrjb2.spycardpack", AppleAppStore.Name },
                { "com.cnrjb2.spycardpack", GooglePlay.Name },
                { "com.cnrjb2.spycardpack", AmazonApps.Name }
        });
        //武器符文解锁卡
        builder.AddProduct("com.cnrjb2.weaponmasterrune", ProductType.Consumable,
        new IDs {
                { "com.cnrjb2.weaponmasterrune", AppleAppStore.Name },
                { "com.cnrjb2.weaponmasterrune", GooglePlay.Name },
                { "com.cnrjb2.weaponmasterrune", AmazonApps.Name }
        });
        //防具符文解锁卡
        builder.AddProduct("com.cnrjb2.armormasterrune", ProductType.Consumable,
        new IDs {
                { "com.cnrjb2.armormasterrune", AppleAppStore.Name },
                { "com.cnrjb2.armormasterrune", GooglePlay.Name },
                { "com.cnrjb2.armormasterrune", AmazonApps.Name }
        });
        //政治庇护证明
        builder.AddProduct("com.cnrjb2.namemodifycard", ProductType.Consumable,
        new IDs {
                { "com.cnrjb2.namemodifycard", AppleAppStore.Name },
                { "com.cnrjb2.namemodifycard", GooglePlay.Name },
                { "com.cnrjb2.namemodifycard", AmazonApps.Name }
        });
        //钻石lv.1卡包
        builder.AddProduct("com.cnrjb2.gemslv1pack", ProductType.Consumable,
        new IDs {
                { "com.cnrjb2.gemslv1pack", AppleAppStore.Name },
                { "com.cnrjb2.gemslv1pack", GooglePlay.Name },
                { "com.cnrjb2.gemslv1pack", AmazonApps.Name }
        });
        //钻石lv.2卡包
        builder.AddProduct("com.cnrjb2.gemslv2pack", ProductType.Consumable,
        new IDs {
                { "com.cnrjb2.gemslv2pack", AppleAppStore.Name },
                { "com.cnrjb2.gemslv2pack", GooglePlay.Name },
                { "com.cnrjb2.gemslv2pack", AmazonApps.Name }
        });
        //钻石卡包组合
        builder.AddProduct("com.cnrjb2.gemscombinedpack", ProductType.Consumable,
        new IDs {
                { "com.cnrjb2.gemscombinedpack", AppleAppStore.Name },
                { "com.cnrjb2.gemscombinedpack", GooglePlay.Name },
                { "com.cnrjb2.gemscombinedpack", AmazonApps.Name }
        });

        //限时武器礼包
        builder.AddProduct("com.cnrjb2.limitedweaponpack", ProductType.Consumable,
        new IDs {
                { "com.cnrjb2.limitedweaponpack", AppleAppStore.Name },
                { "com.cnrjb2.limitedweaponpack", GooglePlay.Name },
                { "com.cnrjb2.limitedweaponpack", AmazonApps.Name }
        });
        //防具礼包
        builder.AddProduct("com.cnrjb2.limitedarmorpack", ProductType.Consumable,
        new IDs {
                { "com.cnrjb2.limitedarmorpack", AppleAppStore.Name },
                { "com.cnrjb2.limitedarmorpack", GooglePlay.Name },
                { "com.cnrjb2.limitedarmorpack", AmazonApps.Name }
        });
        //冲锋药水包-小
        builder.AddProduct("com.cnrjb2.sprintpotionpacksmall", ProductType.Consumable,
        new IDs {
                { "com.cnrjb2.sprintpotionpacksmall", AppleAppStore.Name },
                { "com.cnrjb2.sprintpotionpacksmall", GooglePlay.Name },
                { "com.cnrjb2.sprintpotionpacksmall", AmazonApps.Name }
        });
        //冲锋药水包-大
        builder.AddProduct("com.cnrjb2.sprintpotionpackbig", ProductType.Consumable,
        new IDs {
                { "com.cnrjb2.sprintpotionpackbig", AppleAppStore.Name },
                { "com.cnrjb2.sprintpotionpackbig", GooglePlay.Name },
                { "com.cnrjb2.sprintpotionpackbig", AmazonApps.Name }
        });
        //狂暴药水包-小
        builder.AddProduct("com.cnrjb2.ragepotionpacksmall", ProductType.Consumable,
        new IDs {
                { "com.cnrjb2.ragepotionpacksmall", AppleAppStore.Name },
                { "com.cnrjb2.ragepotionpacksmall", GooglePlay.Name },
                { "com.cnrjb2.ragepotionpacksmall", AmazonApps.Name }
        });
        //狂暴药水包-大
        builder.AddProduct("com.cnrjb2.ragepotionpackbig", ProductType.Consumable,
        new IDs {
                { "com.cnrjb2.ragepotionpackbig", AppleAppStore.Name },
                { "com.cnrjb2.ragepotionpackbig", GooglePlay.Name },
                { "com.cnrjb2.ragepotionpackbig", AmazonApps.Name }
        });
        //恢复药水包-小
        builder.AddProduct("com.cnrjb2.recoverypotionpacksmall", ProductType.Consumable,
        new IDs {
                { "com.cnrjb2.recoverypotionpacksmall", AppleAppStore.Name },
                { "com.cnrjb2.recoverypotionpacksmall", GooglePlay.Name },
                { "com.cnrjb2.recoverypotionpacksmall", AmazonApps.Name }
        });
        //恢复药水包-大
        builder.AddProduct("com.cnrjb2.recoverypotionpackbig", ProductType.Consumable,
        new IDs {
                { "com.cnrjb2.recoverypotionpackbig", AppleAppStore.Name },
                { "com.cnrjb2.recoverypotionpackbig", GooglePlay.Name },
                { "com.cnrjb2.recoverypotionpackbig", AmazonApps.Name }
        });
        //消耗性道具组合礼包
        builder.AddProduct("com.cnrjb2.consumablescombinedpack", ProductType.Consumable,
        new IDs {
                { "com.cnrjb2.consumablescombinedpack", AppleAppStore.Name },
                { "com.cnrjb2.consumablescombinedpack", GooglePlay.Name },
                { "com.cnrjb2.consumablescombinedpack", AmazonApps.Name }
        });

        //30金币
        builder.AddProduct("com.cnrjb2.coinsx30", ProductType.Consumable,
        new IDs {
                { "com.cnrjb2.coinsx30", AppleAppStore.Name },
                { "com.cnrjb2.coinsx30", GooglePlay.Name },
                { "com.cnrjb2.coinsx30", AmazonApps.Name }
        });
        //160金币
        builder.AddProduct("com.cnrjb2.coinsx160", ProductType.Consumable,
        new IDs {
                { "com.cnrjb2.coinsx160", AppleAppStore.Name },
                { "com.cnrjb2.coinsx160", GooglePlay.Name },
                { "com.cnrjb2.coinsx160", AmazonApps.Name }
        });
        //660金币
        builder.AddProduct("com.cnrjb2.coinsx660", ProductType.Consumable,
        new IDs {
                { "com.cnrjb2.coinsx660", AppleAppStore.Name },
                { "com.cnrjb2.coinsx660", GooglePlay.Name },
                { "com.cnrjb2.coinsx660", AmazonApps.Name }
        });

        //武器连续使用卡
        builder.AddProduct("com.cnrjb2.weaponusecardpack", ProductType.Consumable,
        new IDs {
                { "com.cnrjb2.weaponusecardpack", AppleAppStore.Name },
                { "com.cnrjb2.weaponusecardpack", GooglePlay.Name },
                { "com.cnrjb2.weaponusecardpack", AmazonApps.Name }
        });
        //防具连续使用卡
        builder.AddProduct("com.cnrjb2.armorusecardpack", ProductType.Consumable,
        new IDs {
                { "com.cnrjb2.armorusecardpack", AppleAppStore.Name },
                { "com.cnrjb2.armorusecardpack", GooglePlay.Name },
                { "com.cnrjb2.armorusecardpack", AmazonApps.Name }
        });
        //去广告
        builder.AddProduct("com.cnrjb2.noads", ProductType.Consumable,
        new IDs {
                { "com.cnrjb2.noads", AppleAppStore.Name },
                { "com.cnrjb2.noads", GooglePlay.Name },
                { "com.cnrjb2.noads", AmazonApps.Name }
        });
        //服装理发符文
        builder.AddProduct("com.cnrjb2.skinmasterrune", ProductType.Consumable,
        new IDs {
                { "com.cnrjb2.skinmasterrune", AppleAppStore.Name },
                { "com.cnrjb2.skinmasterrune", GooglePlay.Name },
                { "com.cnrjb2.skinmasterrune", AmazonApps.Name }
        });

        //圣诞节礼包
        builder.AddProduct("com.cnrjb2.christmaspack", ProductType.Consumable,
        new IDs {
                { "com.cnrjb2.christmaspack", AppleAppStore.Name },
                { "com.cnrjb2.christmaspack", GooglePlay.Name },
                { "com.cnrjb2.christmaspack", AmazonApps.Name }
        });

        // Initialization is asynchronous. The result arrives later on this object through
        // OnInitialized or OnInitializeFailed, and until then m_Controller stays null.
        UnityPurchasing.Initialize(this, builder);
    }

    /// <summary>
    /// Called by Unity IAP when a started purchase fails, including a user cancel. Whatever the
    /// product, it clears the loading UI of the flow named by purchaseWay and shows a failure tip.
    /// </summary>
    public void OnPurchaseFailed(Product item, PurchaseFailureReason r)
    {
        Debug.Log("Purchase failed: " + item.definition.id);
        Debug.Log(r);

        // Quick-buy failure closes whichever of the three quick-purchase popups are open, whatever
        // product was being bought.
        if (purchaseWay == PurchaseWay.QuickBuy)
        {
            UIQuickPurchaseManager.mInstance.HideLoadingNode();
            UIGameManager.mInstance.PopTipNode("Purchase fail!");
            if (UIQuickPurchaseManager.mInstance.quickPuchaseMasterNode.activeSelf)
            {
                UIQuickPurchaseManager.mInstance.quickPuchaseMasterNode.SetActive(false);
            }
            if (UIQuickPurchaseManager.mInstance.quickPuchaseGemNode.activeSelf)
            {
                UIQuickPurchaseManager.mInstance.quickPuchaseGemNode.SetActive(false);
            }
            if (UIQuickPurchaseManager.mInstance.twoItemNode.activeSelf)
            {
                UIQuickPurchaseManager.mInstance.twoItemNode.SetActive(false);
            }
        }
        else if (purchaseWay == PurchaseWay.StoreBuy)
        {
            // The tip text is passed through UIShopDirector.s, the same field the success path
            // writes, before UIHomeDirector shows it and hides the loading indicator.
            UIShopDirector.mInstance.s = "Purchase Fail!";
            UIHomeDirector.mInstance.TipsGeneral(UIShopDirector.mInstance.s);
            UIHomeDirector.mInstance.TipsNoShowLoading();
        }
    }

    /// <summary>
    /// Called by Unity IAP for each successful purchase, and for purchases restored through
    /// RestoredEvent. It grants the product's reward according to the current purchaseWay, then
    /// updates that flow's UI. IDs with no case in the active flow's switch fall to default, change
    /// nothing for that product, and are still completed.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        Debug.Log("Purchase OK: " + e.purchasedProduct.definition.id);
        Debug.Log("Receipt: " + e.purchasedProduct.receipt);

        if (purchaseWay == PurchaseWay.QuickBuy)
        {
            UIQuickPurchaseManager.mInstance.HideLoadingNode();
            UIGameManager.mInstance.PopTipNode("Purchase success!");
            // Quick-buy rewards use fixed warehouse tags instead of the shop selection. For
            // example, gemscombinedpack adds 20 to both Gem-Lv1 and Gem-Lv2. IDs without a case
            // here, such as the coin, potion and limited packs, fall to default.
            switch (e.purchasedProduct.definition.id)
            {
                // Rune purchases both mark the shop item as owned and set the matching enabled
                // flag. Each then closes the masters popup that offered it.
                case "com.cnrjb2.weaponmasterrune":
                    UserdataController.EnableShopItem("Rune-WeaponMaster");
                    UserdataController.SetRuneWeaponMasterEnabled();
                    UIQuickPurchaseManager.mInstance.quickPuchaseMasterNode.SetActive(false);
                    break;
                case "com.cnrjb2.armormasterrune":
                    UserdataController.EnableShopItem("Rune-ArmorMaster");
                    UserdataController.SetRuneArmorMasterEnabled();
                    UIQuickPurchaseManager.mInstance.quickPuchaseMasterNode.SetActive(false);
                    break;
                // Gem packs add 10 of one gem level, or 20 of each for the combined pack, and
                // close the gem popup.
                case "com.cnrjb2.gemslv1pack":
                    UserdataController.AddWarehouseItemNum("Gem-Lv1", 10);
                    UIQuickPurchaseManager.mInstance.quickPuchaseGemNode.SetActive(false);
                    break;
                case "com.cnrjb2.gemslv2pack":
                    UserdataController.AddWarehouseItemNum("Gem-Lv2", 10);
                    UIQuickPurchaseManager.mInstance.quickPuchaseGemNode.SetActive(false);
                    break;
                case "com.cnrjb2.gemscombinedpack":
                    UserdataController.AddWarehouseItemNum("Gem-Lv1", 20);
                    UserdataController.AddWarehouseItemNum("Gem-Lv2", 20);
                    UIQuickPurchaseManager.mInstance.quickPuchaseGemNode.SetActive(false);
                    break;
                // Card packs add 5 of the card type and close the two-item popup. The use-card
                // packs below follow the same pattern.
                case "com.cnrjb2.copcardpack":
                    UserdataController.AddWarehouseItemNum("Cop Card", 5);
                    UIQuickPurchaseManager.mInstance.twoItemNode.SetActive(false);
                    break;
                case "com.cnrjb2.spycardpack":
                    UserdataController.AddWarehouseItemNum("Spy Card", 5);
                    UIQuickPurchaseManager.mInstance.twoItemNode.SetActive(false);
                    break;

                case "com.cnrjb2.weaponusecardpack":
                    UserdataController.AddWarehouseItemNum("Weapon Use Card", 5);
                    UIQuickPurchaseManager.mInstance.twoItemNode.SetActive(false);
                    break;
                case "com.cnrjb2.armorusecardpack":
                    UserdataController.AddWarehouseItemNum("Armor Use Card", 5);
                    UIQuickPurchaseManager.mInstance.twoItemNode.SetActive(false);
                    break;
                // No Ads and the skin rune change saved data only. No quick-purchase popup is
                // closed for them.
                case "com.cnrjb2.noads":
                    UserdataController.EnableShopItem("No Ads");
                    UserdataController.SetAdMob(false);//关闭广告
                    break;
                case "com.cnrjb2.skinmasterrune":
                    UserdataController.EnableShopItem("Rune-SkinMaster");
                    UserdataController.SetSkinMasterEnableStaus(true);
                    break;
                default:
                    break;
            }
           
            // These two lines run after the switch for every quick-buy success. Ads are turned off
            // and No Ads is marked owned even when the product bought was something else.
            UserdataController.EnableShopItem("No Ads");//暂时屏蔽广告
            UserdataController.SetAdMob(false);//暂时屏蔽广告
            // UIBagSystem.mInstance is used without a check, so it must exist whenever a quick buy
            // succeeds.
            UIBagSystem.mInstance.OnUpgradeBtnPressed();
        }
        else if (purchaseWay == PurchaseWay.StoreBuy)
        {
            // Most store-flow cases take their tag from UIShopDirector.curGearData, whatever it
            // holds when this callback runs, so the shop selection must not change while a
            // purchase is pending. The combined packs, use cards, coin packs and skin rune do not
            // read it.
            switch (e.purchasedProduct.definition.id)
            {
                //诚信者卡包*
                case "com.cnrjb2.copcardpack":
                    // Card packs add 5 of the selected item's tag.
                    UserdataController.AddWarehouseItemNum(UIShopDirector.mInstance.curGearData.warehouseTag, 5);
                    break;
                //卧底卡包*
                case "com.cnrjb2.spycardpack":
                    UserdataController.AddWarehouseItemNum(UIShopDirector.mInstance.curGearData.warehouseTag, 5);
                    break;
                //武器符文解锁卡*
                case "com.cnrjb2.weaponmasterrune":
                    // Runes enable the selected shop item and set the matching rune flag, as in
                    // the quick-buy flow.
                    UserdataController.EnableShopItem(UIShopDirector.mInstance.curGearData.warehouseTag);
                    UserdataController.SetRuneWeaponMasterEnabled();
                    break;
                //防具符文解锁卡*
                case "com.cnrjb2.armormasterrune":
                    UserdataController.EnableShopItem(UIShopDirector.mInstance.curGearData.warehouseTag);
                    UserdataController.SetRuneArmorMasterEnabled();
                    break;
                //改名证*
                case "com.cnrjb2.namemodifycard":
                    // Adds a single unit of the selected item.
                    UserdataController.AddWarehouseItemNum(UIShopDirector.mInstance.curGearData.warehouseTag, 1);
                    break;
                //钻石lv.1卡包*
                case "com.cnrjb2.gemslv1pack":
                    UserdataController.AddWarehouseItemNum(UIShopDirector.mInstance.curGearData.warehouseTag, 10);
                    break;
                //钻石lv.2卡包*
                case "com.cnrjb2.gemslv2pack":
                    UserdataController.AddWarehouseItemNum(UIShopDirector.mInstance.curGearData.warehouseTag, 10);
                    break;
                //钻石lv.1,2卡包*
                case "com.cnrjb2.gemscombinedpack":
                    // Uses fixed tags: 20 each of Gem-Lv1 and Gem-Lv2, double the 10 that the
                    // single gem packs give.
                    UserdataController.AddWarehouseItemNum("Gem-Lv1", 20);
                    UserdataController.AddWarehouseItemNum("Gem-Lv2", 20);
                    break;
                //限时武器礼包*
                case "com.cnrjb2.limitedweaponpack":
                    // Limited packs enable the selected gear and then call SetHandbookNum with a
                    // fixed item name and 5.
                    UserdataController.EnableShopItem(UIShopDirector.mInstance.curGearData.warehouseTag);
                    UserdataController.SetHandbookNum("Sword2", 5);
                    break;
                //限时防甲礼包*
                case "com.cnrjb2.limitedarmorpack":
                    UserdataController.EnableShopItem(UIShopDirector.mInstance.curGearData.warehouseTag);
                    UserdataController.SetHandbookNum("Armor2", 5);
                    break;
                //冲锋药水包-小*
                case "com.cnrjb2.sprintpotionpacksmall":
                    // Small potion packs add 5 and big ones 18 of the selected item's tag. For
                    // example, sprintpotionpackbig adds 18.
                    UserdataController.AddWarehouseItemNum(UIShopDirector.mInstance.curGearData.warehouseTag, 5);
                    break;
                //冲锋药水包-大*
                case "com.cnrjb2.sprintpotionpackbig":
                    UserdataController.AddWarehouseItemNum(UIShopDirector.mInstance.curGearData.warehouseTag, 18);
                    break;
                //狂暴药水包-小*
                case "com.cnrjb2.ragepotionpacksmall":
                    UserdataController.AddWarehouseItemNum(UIShopDirector.mInstance.curGearData.warehouseTag, 5);
                    break;
                //狂暴药水包-大*
                case "com.cnrjb2.ragepotionpackbig":
                    UserdataController.AddWarehouseItemNum(UIShopDirector.mInstance.curGearData.warehouseTag, 18);
                    break;
                //恢复药水包-小*
                case "com.cnrjb2.recoverypotionpacksmall":
                    UserdataController.AddWarehouseItemNum(UIShopDirector.mInstance.curGearData.warehouseTag, 5);
                    break;
                //恢复药水包-大*
                case "com.cnrjb2.recoverypotionpackbig":
                    UserdataController.AddWarehouseItemNum(UIShopDirector.mInstance.curGearData.warehouseTag, 18);
                    break;
                //消耗性道具组合礼包*
                case "com.cnrjb2.consumablescombinedpack":
                    // Adds fixed amounts to seven tags, independent of the shop selection: 5 of
                    // each card and potion, and 10 of each gem level.
                    UserdataController.AddWarehouseItemNum("Cop Card", 5);
                    UserdataController.AddWarehouseItemNum("Spy Card", 5);
                    UserdataController.AddWarehouseItemNum("Gem-Lv1", 10);
                    UserdataController.AddWarehouseItemNum("Gem-Lv2", 10);
                    UserdataController.AddWarehouseItemNum("Rage Potion", 5);
                    UserdataController.AddWarehouseItemNum("Sprint Potion", 5);
                    UserdataController.AddWarehouseItemNum("Recovery Potion", 5);
                    break;
                //30金币*
                case "com.cnrjb2.coinsx30":
                    // Coin packs add their face amount: 30, 160 or 660 coins.
                    UserdataController.AddCoin(30);
                    break;
                //160金币*
                case "com.cnrjb2.coinsx160":
                    UserdataController.AddCoin(160);
                    break;
                //660金币*
                case "com.cnrjb2.coinsx660":
                    UserdataController.AddCoin(660);
                    break;
                //武器使用卡*
                case "com.cnrjb2.weaponusecardpack":
                    // Use-card packs add 5 under a fixed tag, the same amount as in the quick-buy
                    // flow.
                    UserdataController.AddWarehouseItemNum("Weapon Use Card", 5);
                    break;
                //防具使用卡*
                case "com.cnrjb2.armorusecardpack":
                    UserdataController.AddWarehouseItemNum("Armor Use Card", 5);
                    break;
                //去广告*
                case "com.cnrjb2.noads":
                    UserdataController.EnableShopItem(UIShopDirector.mInstance.curGearData.warehouseTag);
                    UserdataController.SetAdMob(false);//关闭广告
                    break;
                //服装大师符文*
                case "com.cnrjb2.skinmasterrune":
                    // Besides unlocking the rune, this hides the skin store's quick-purchase popup
                    // if it is open and hides the lock logo, so UISkinManagerInStore.mInstance
                    // must exist on this path.
                    UserdataController.EnableShopItem("Rune-SkinMaster");
                    UserdataController.SetSkinMasterEnableStaus(true);
                    if (UISkinManagerInStore.mInstance.skinMasterQuickPurchaseNode.activeSelf)
                    {
                        UISkinManagerInStore.mInstance.skinMasterQuickPurchaseNode.SetActive(false);
                    }
                    UISkinManagerInStore.mInstance.lockLogoObj.SetActive(false);
                    break;
                default:
                    break;
            }
            // Runs after the switch for every store-flow purchase, whatever product was bought.
            UserdataController.SetAdMob(false);//暂时屏蔽广告
            // Raises the shop refresh flag after all rewards for this purchase have been written.
            UIShopDirector.mInstance.shopGearRefesh = true;

            UIShopDirector.mInstance.s = "successful purchase!";
            UIHomeDirector.mInstance.TipsGeneral(UIShopDirector.mInstance.s);
            UIHomeDirector.mInstance.TipsNoShowLoading();
        }

        // Returned on every path, including Nil and unmatched IDs, so Unity IAP treats the
        // transaction as finished and does not deliver it again.
        return PurchaseProcessingResult.Complete;
    }

    /// <summary>
    /// Stores the controller and the Apple extension. From here on, OnPurchaseClicked and
    /// RestoredEvent have objects to call.
    /// </summary>
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        m_Controller = controller;
        m_AppleExtensions = extensions.GetExtension<IAppleExtensions>();
    }

    #region 对外开放
    /// <summary>
    /// Starts a purchase by product ID. The outcome arrives later through ProcessPurchase or
    /// OnPurchaseFailed, which read purchaseWay when the result arrives, not when this call is
    /// made.
    /// </summary>
    public void OnPurchaseClicked(string productId)
    {
        m_Controller.InitiatePurchase(productId);
    }
    //恢复
    void OnTransactionsRestored(bool success)
    {
        Debug.Log("Transactions restored." + success);
    }
    public void RestoredEvent()
    {
        // Restored purchases come back through ProcessPurchase, so purchaseWay also decides how
        // they are granted. The overall result comes through OnTransactionsRestored.
        m_AppleExtensions.RestoreTransactions(OnTransactionsRestored);
        Debug.Log("Restore");
    }
    void OnDeferred(Product item)
    {
        Debug.Log("Purchase deferred: " + item.definition.id);
    }
    #endregion

    /// <summary>
    /// Only logs the reason. The store stays uninitialized, and m_Controller stays null for later
    /// purchase calls.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("Billing failed to initialize!");
        switch (error)
        {
            case InitializationFailureReason.AppNotKnown:
                Debug.LogError("Is your App correctly uploaded on the relevant publisher console?");
                break;
            case InitializationFailureReason.PurchasingUnavailable:
                // Ask the user if billing is disabled in device settings.
                Debug.Log("Billing disabled!");
                break;
            case InitializationFailureReason.NoProductsAvailable:
                // Developer configuration error; check product metadata.
                Debug.Log("No products available for purchase!");
                break;
        }
    }

    /// <summary>
    /// Forwards to OnPurchaseClicked. The parameter e is a product ID string, not an event
    /// argument.
    /// </summary>
    public void BuyItem(string e)
    {
        OnPurchaseClicked(e);
    }

    //商品订阅//内购查看
    private void OnClick()
    {
        OnPurchaseClicked("com.cnrjb.coins1000");
    }
}
