/*
 * Drives one toggle cell in either the shop list or the mystery list. One of the two InitGearInfo
 * overloads fills the cell from a ShopGearData or a MysteryItemData. Selecting the toggle hands
 * the cell's GameObject to the matching director, which is picked by the clone's name. Mystery
 * cells keep a local count, show it in the name text and lower it through SubMysteryCurItemNum.
 */
using UnityEngine;
using UnityEngine.UI;

public class GearPrefab : MonoBehaviour
{

    public Image logoImg = null;

    public Text nameT = null;
    public Text costT = null;
    [HideInInspector]
    public ShopGearData gearData = null; //get in "ExcelImport" 

    public Text shopGear_discountT = null;
    public GameObject shopGear_discountObj = null;
    //-------------------------back market-------------------
    public Text mysteryGear_discountT = null;
    public GameObject mysteryGear_discountObj = null;
    [HideInInspector]
    public MysteryItemData mysteryItemData = null;
    [HideInInspector]
    public int mystertItem_num = 0;
    public Image bellLogo = null;

    public void OnGearToggleChoose(Toggle toggle)
    {
        if (toggle.isOn)
        {
            // Instantiate names copies after their prefab plus "(Clone)", so a cell with any other
            // name reaches neither director.
            if (gameObject.name == "Toggle(MysteryGearCell)(Clone)")
            {
                UIMysteryDirector.mInstance.GearUpdate(gameObject);
            }
            if (gameObject.name == "Toggle(ShopGearCell)(Clone)")
            {
                UIShopDirector.mInstance.GearUpdate(gameObject);
            }

        }
    }

    public void InitGearInfo(ShopGearData data)
    {
        this.gearData = data;
        string logoPath = "Images/ShopGear/" + data.name;
        this.logoImg.sprite = Resources.Load(logoPath, typeof(Sprite)) as Sprite;
        this.nameT.text = data.name;
        this.costT.text = "$ " + data.cost;

        this.shopGear_discountObj.SetActive(false);
        if (data.discount != "0")
        {
            this.shopGear_discountObj.SetActive(true);
            // discount holds a fraction string parsed with the invariant culture, so "." is the
            // decimal point and "0.25" shows "25%". A value of exactly "0" keeps the badge hidden.
            this.shopGear_discountT.text = (float.Parse(data.discount, System.Globalization.CultureInfo.InvariantCulture) * 100).ToString() + "%";
        }
        this.bellLogo.gameObject.SetActive(false);
        // A non-disposable item bought before is disabled here, so it can be bought again.
        if (data.disposable == "0" && UserdataController.GetShopItemEnableStaus(data.warehouseTag))          //this shop item need to work again
        {
            UserdataController.DisableShopItem(data.warehouseTag);
        }
    }

    public void InitGearInfo(MysteryItemData data)
    {
        this.mysteryItemData = data;
        mystertItem_num = data.curnum;

        string logoPath = "Images/Item/" + ToolClass.SantaItemName(data.name);
        this.logoImg.sprite = Resources.Load(logoPath, typeof(Sprite)) as Sprite;
        RefreshMysteryNameText();
        this.costT.text = data.curprice.ToString();

		this.mysteryGear_discountObj.SetActive (false);
		// curdiscount is a percent of the full price, so 100 hides the badge and 80 shows "20%".
		if (data.curdiscount != 100)
		{
			this.mysteryGear_discountObj.SetActive(true);
			this.mysteryGear_discountT.text = (100-data.curdiscount) + "%";
		}
    }
    private void RefreshMysteryNameText()
    {
        // A count of 0 shows "name -none", and a count of 3 shows "name x 3".
        if (mystertItem_num == 0)
        {
            this.nameT.text = mysteryItemData.name + " -none";
        }
        else
        {
            this.nameT.text = mysteryItemData.name + " x " + mystertItem_num;
        }
    }
    public void SubMysteryCurItemNum()
    {
        // Keeps the local count from dropping below zero.
        if (mystertItem_num <= 0)               //in unity editor test,3-0 is wrong me click it
        {
            return;
        }
        mystertItem_num--;
        RefreshMysteryNameText();
    }
}
