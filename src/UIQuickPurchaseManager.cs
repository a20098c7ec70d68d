/*
 * Each of the three offer panels remembers the tag it was opened with. Its buy button turns that
 * tag into a store product id and passes it to Purchaser after showing the loading node. The
 * combined gem button is the exception, with a fixed id. A panel has to be popped before its
 * button is pressed, and the stored tags stay until the next pop.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// In-match quick purchase offers: the master rune, the gem packs, and two card packs side by
/// side. A buy goes through Purchaser as a quick buy; Purchaser hides the nodes with the result.
/// </summary>
public class UIQuickPurchaseManager : MonoBehaviour
{
    public static UIQuickPurchaseManager mInstance;

    public GameObject quickPuchaseMasterNode;
    public Text masterTipText;

    public GameObject quickPuchaseGemNode;
    public Text gemTipText;

    public GameObject twoItemNode;
    public Text twoItemTipText;
    public Text item1NameText;
    public Text item2NameText;
    public Text item1PriceText;
    public Text item2PriceText;

    public GameObject loadingNode;

    /// <summary>
    /// Until a panel is popped its tag stays empty, and GetProductId turns that into an empty
    /// product id.
    /// </summary>
    private string curMasterTag = string.Empty;
    private string curGemTag = string.Empty;
    private string curItem1Tag = string.Empty;
    private string curItem2Tag = string.Empty;

    void Awake()
    {
        if (mInstance == null)
        {
            mInstance = this;
        }
    }

    void OnDestroy()
    {
        if (mInstance != null)
        {
            mInstance = null;
        }
    }

    public void PopMasterQuickPurchaseNode(string runeTag)
    {
        curMasterTag = runeTag;
        quickPuchaseMasterNode.SetActive(true);
        // The same tag is shown to the player and used for the product lookup, so it has to be one
        // of the strings GetProductId lists.
        masterTipText.text = "Sorry! You need the " + runeTag + " to upgrade to the top rank.";
    }

    public void PopGemQuickPurchaseNode(string gemTag)
    {
        curGemTag = gemTag;
        quickPuchaseGemNode.SetActive(true);
        gemTipText.text = gemTag + " Lack! Get more gems now?";
    }

    public void PopTwoItemQuickPurchaseNode(string tip, string item1Name, string item2Name, string item1Price, string item2Price, string item1Tag, string item2Tag)
    {
        // Each of the two buttons buys with its own stored tag, never the other's.
        curItem1Tag = item1Tag;
        curItem2Tag = item2Tag;
        twoItemNode.SetActive(true);
        twoItemTipText.text = tip;
        item1NameText.text = item1Name;
        item2NameText.text = item2Name;
        item1PriceText.text = item1Price;
        item2PriceText.text = item2Price;
    }

    public void MasterBuyBtnPressed()
    {
        QuickBuy(GetProductId(curMasterTag));
    }

    public void GemBuyBtnPressed()
    {
        QuickBuy(GetProductId(curGemTag));
    }

    public void GemCombinedBuyBtnPressed()
    {
        // This button reads no stored tag.
        QuickBuy("com.cnrjb2.gemscombinedpack");
    }

    public void Item1BuyBtnPressed()
    {
        QuickBuy(GetProductId(curItem1Tag));
    }

    public void Item2BuyBtnPressed()
    {
        QuickBuy(GetProductId(curItem2Tag));
    }

    public void CloseQuickPurchaseNodeBtnPressed()
    {
        UIAudioManager.mInstance.PlayOneShot(UIAudioManager.mInstance.baseBtn);
        // Whichever panel is open, the close button hides all three. The loading node is left as
        // it is.
        quickPuchaseMasterNode.SetActive(false);
        quickPuchaseGemNode.SetActive(false);
        twoItemNode.SetActive(false);
    }

    public void HideLoadingNode()
    {
        loadingNode.SetActive(false);
    }

    private void QuickBuy(string productId)
    {
        UIAudioManager.mInstance.PlayOneShot(UIAudioManager.mInstance.baseBtn);
        // The loading node stays visible until HideLoadingNode is called.
        loadingNode.SetActive(true);
        // purchaseWay is set before BuyItem, so Purchaser already sees the quick-buy mode when the
        // purchase starts.
        Purchaser.mInstance.purchaseWay = Purchaser.PurchaseWay.QuickBuy;
        Purchaser.mInstance.BuyItem(productId);
    }

    // The packs Purchaser grants on a quick buy, by the item they give.
    private string GetProductId(string tag)
    {
        // Tags must match exactly, with the same case and spaces; for example "Spy Card" gives the
        // spy card pack id.
        switch (tag)
        {
            case "Rune-WeaponMaster":
                return "com.cnrjb2.weaponmasterrune";
            case "Rune-ArmorMaster":
                return "com.cnrjb2.armormasterrune";
            case "Gem-Lv1":
                return "com.cnrjb2.gemslv1pack";
            case "Gem-Lv2":
                return "com.cnrjb2.gemslv2pack";
            case "Cop Card":
                return "com.cnrjb2.copcardpack";
            case "Spy Card":
                return "com.cnrjb2.spycardpack";
            case "Weapon Use Card":
                return "com.cnrjb2.weaponusecardpack";
            case "Armor Use Card":
                return "com.cnrjb2.armorusecardpack";
            // Any unlisted tag, including the initial empty one, yields an empty id. QuickBuy
            // passes that to BuyItem without checking it.
            default:
                return string.Empty;
        }
    }
}
