/*
 * Persistent singleton that turns XML TextAssets into game data. On Awake it fills the team base
 * stats, the weapon and armor dictionaries, the task lists, the shop lists and the bag and
 * warehouse items; ReadHandbook, ReadChestItem and ReadTipList are not called there and return
 * fresh lists on each call. Each reader parses the whole text with XMLParser and fetches
 * attributes with paths like ROOT>0>table>3>@name, looping over the rows under ROOT>0>table except
 * for team stats, which read one row. The two task reads share taskTimeList, and each read clears
 * it first. A numeric attribute that fails to parse throws, which stops that reader and, during
 * Awake, the reads after it.
 */
using UnityEngine;

public class JBXmlReader : MonoBehaviour
{
	/// <summary>
	/// Set by the first Awake; later instances destroy their own GameObject.
	/// </summary>
	public static JBXmlReader mInstance;

	// 需要讀取的XML檔的連結.
	public TextAsset xmlDataCharacterAttributes;
	public TextAsset xmlDataWeapon;
	public TextAsset xmlDataBagItem;
	public TextAsset xmlDataWarehouseItem;
	public TextAsset xmlDataHandbook;
	public TextAsset xmlDataChestItem;
	public TextAsset xmlDataArmor;
	public TextAsset xmlDataSpyTask;
	public TextAsset xmlDataRobberTask;
	public TextAsset xmlDataTips;
    public TextAsset xmlDataShopGear;
    public TextAsset xmlDataShopSkin;
    public TextAsset xmlDataMysteryShopItem;


    // Attributes of Team.
    public BasePlayerAttributesData copBaseData;
    public BasePlayerAttributesData robberBaseData;
    public BasePlayerAttributesData spyBaseData;
	public BasePlayerAttributesData noneBaseData;

    // all weapons.
    public System.Collections.Generic.Dictionary<string, WeaponData> allWeaponDataDic = new System.Collections.Generic.Dictionary<string, WeaponData>();
	// All armors
	public System.Collections.Generic.Dictionary<string, ArmorData> allArmorDic = new System.Collections.Generic.Dictionary<string, ArmorData>();
    // all items.
    public System.Collections.Generic.Dictionary<string, ItemData> allBagItemData = new System.Collections.Generic.Dictionary<string, ItemData>();
    public System.Collections.Generic.Dictionary<string, ItemData> allWarehouseItemData = new System.Collections.Generic.Dictionary<string, ItemData>();
	// all items tags.
	public System.Collections.Generic.List<string> allBagItemTagList = new System.Collections.Generic.List<string>();
    /// <summary>
    /// Item name to bag tag, filled by ReadItem(true).
    /// </summary>
    public System.Collections.Generic.Dictionary<string, string> allBagItemNameTagDic = new System.Collections.Generic.Dictionary<string, string> ();

    /// <summary>
    /// Shop gear rows in file order, with every value kept as a string.
    /// </summary>
    public System.Collections.Generic.List<ShopGearData> ShopGearDataList = new System.Collections.Generic.List<ShopGearData>();

    /// <summary>
    /// Shop skin rows in file order.
    /// </summary>
    public System.Collections.Generic.List<ShopSkinData> shopSkinDataList = new System.Collections.Generic.List<ShopSkinData>();

    /// <summary>
    /// Mystery shop rows in file order.
    /// </summary>
    public System.Collections.Generic.List<MysteryItemData> mysteryItemDataList = new System.Collections.Generic.List<MysteryItemData>();

	// Task list
	public System.Collections.Generic.List<string> spyTaskList = new System.Collections.Generic.List<string>();
	public System.Collections.Generic.List<string> robberTaskList = new System.Collections.Generic.List<string>();
	/// <summary>
	/// Task durations from the time attribute, index-aligned with the last task list read.
	/// </summary>
	public System.Collections.Generic.List<int> taskTimeList = new System.Collections.Generic.List<int>();

	void Awake()
	{
		// The first instance survives scene loads via DontDestroyOnLoad; any later copy removes
		// its GameObject.
		if(mInstance == null) {
			mInstance = this;
			DontDestroyOnLoad(mInstance);
		} else {
			// DestroyImmediate removes the duplicate's GameObject right away instead of at the end
			// of the frame.
			DestroyImmediate(gameObject);
		}

        allWeaponDataDic = ReadWeapon();
        copBaseData = ReadBaseCharacterAuttributes(PunTeams.Team.cop);
        robberBaseData = ReadBaseCharacterAuttributes(PunTeams.Team.robber);
        spyBaseData = ReadBaseCharacterAuttributes(PunTeams.Team.spy);
		noneBaseData = ReadBaseCharacterAuttributes(PunTeams.Team.none);
		allArmorDic = ReadArmor();
		spyTaskList = ReadTaskList(xmlDataSpyTask, taskTimeList);
		// This call clears taskTimeList again, so after Awake it matches robberTaskList, not
		// spyTaskList.
		robberTaskList = ReadTaskList(xmlDataRobberTask, taskTimeList);
        shopSkinDataList = ReadShopSkin();
        ShopGearDataList = ReadShopGear();
        mysteryItemDataList = ReadMysteryItem();
        // Bag items are read before warehouse items; only the bag read also fills
        // allBagItemTagList and allBagItemNameTagDic.
        allBagItemData = ReadItem(true);
        allWarehouseItemData = ReadItem(false);
    }

	// Use this for initialization
	void Start ()
	{
	    
	}
	
	// Update is called once per frame
	void Update ()
	{
	    
	}

    // 讀取Team的初始數據.
    public BasePlayerAttributesData ReadBaseCharacterAuttributes(PunTeams.Team team)
    {
		BasePlayerAttributesData basePlayerAttributesData = new BasePlayerAttributesData();

        // Parsing is redone for each team, so Awake parses this file four times.
        var reader = new XMLParser();
        XMLNode xmlNode = reader.Parse(xmlDataCharacterAttributes.text);

        XMLNodeList nodeList = xmlNode.GetNodeList("ROOT>0>table");
        // The team's enum value is used as the row index, so rows must be ordered like
        // PunTeams.Team; for example a team whose value is 2 reads ROOT>0>table>2.
        int tableIndex = (int)team;

        string damage = xmlNode.GetValue("ROOT>0>table>" + tableIndex + ">@damage");
        string defense = xmlNode.GetValue("ROOT>0>table>" + tableIndex + ">@defense");
        string hp = xmlNode.GetValue("ROOT>0>table>" + tableIndex + ">@hp");
        string speed = xmlNode.GetValue("ROOT>0>table>" + tableIndex + ">@speed");
        string distance = xmlNode.GetValue("ROOT>0>table>" + tableIndex + ">@distance");

		basePlayerAttributesData.team = team;
		// damage, defense, hp and speed must be integers; a bad value throws FormatException and
		// stops Awake.
		basePlayerAttributesData.damage = int.Parse(damage);
		basePlayerAttributesData.defense = int.Parse(defense);
		basePlayerAttributesData.hp = int.Parse(hp);
		// Hunger is not in the file; every team starts at 100.
		basePlayerAttributesData.hunger = 100;
		basePlayerAttributesData.speed = int.Parse(speed);
		// Distance is parsed with the invariant culture, so a value like 1.5 reads the same
		// whatever the device locale's decimal separator.
		basePlayerAttributesData.distance = float.Parse(distance, System.Globalization.CultureInfo.InvariantCulture);

		return basePlayerAttributesData;
    }

    // Read weapons
    public System.Collections.Generic.Dictionary<string, WeaponData> ReadWeapon()
    {
        System.Collections.Generic.Dictionary<string, WeaponData> weaponDic = new System.Collections.Generic.Dictionary<string, WeaponData>();

        var reader = new XMLParser();
        XMLNode xmlNode = reader.Parse(xmlDataWeapon.text);

        XMLNodeList nodeList = xmlNode.GetNodeList("ROOT>0>table");


        // One WeaponData per row, keyed by its tag; Add throws ArgumentException on a repeated
        // tag.
        for (int i = 0; i < nodeList.Count; i++)
        {

            // Attributes are fetched by row index i, within the count taken from nodeList.
            string wTag = xmlNode.GetValue("ROOT>0>table>" + i + ">@tag");
            string wName = xmlNode.GetValue("ROOT>0>table>" + i + ">@name");
            string wAttack = xmlNode.GetValue("ROOT>0>table>" + i + ">@attack");
            string wDefense = xmlNode.GetValue("ROOT>0>table>" + i + ">@defense");
            string wRate = xmlNode.GetValue("ROOT>0>table>" + i + ">@rate");
            string wDistance = xmlNode.GetValue("ROOT>0>table>" + i + ">@distance");
            string wClips = xmlNode.GetValue("ROOT>0>table>" + i + ">@clips");

            WeaponData weaponData = new WeaponData();

            weaponData.tag = wTag;
            weaponData.name = wName;
            // The attack attribute is stored as damage; attack, defense and clips must be
            // integers, while rate and distance are invariant-culture floats.
            weaponData.damage = int.Parse(wAttack);
            weaponData.defense = int.Parse(wDefense);
            weaponData.rate = float.Parse(wRate, System.Globalization.CultureInfo.InvariantCulture);
            weaponData.distance = float.Parse(wDistance, System.Globalization.CultureInfo.InvariantCulture);
            weaponData.clips = int.Parse(wClips);
            // Rank is the text after the first underscore in the tag, e.g. sword_3 gives 3; a tag
            // without an underscore throws IndexOutOfRangeException, and a non-numeric part throws
            // FormatException.
            weaponData.rank = int.Parse(wTag.Split('_')[1]);

            weaponDic.Add(wTag, weaponData);
        }

        return weaponDic;
    }

	// Read armors.
	public System.Collections.Generic.Dictionary<string, ArmorData> ReadArmor()
	{
		System.Collections.Generic.Dictionary<string, ArmorData> armorDic = new System.Collections.Generic.Dictionary<string, ArmorData>();

		var reader = new XMLParser();
		XMLNode xmlNode = reader.Parse(xmlDataArmor.text);

		XMLNodeList nodeList = xmlNode.GetNodeList("ROOT>0>table");


		// One ArmorData per row, with tag, name, integer defense and rank.
		for (int i = 0; i < nodeList.Count; i++) {

			string aTag = xmlNode.GetValue("ROOT>0>table>" + i + ">@tag");
			string aName = xmlNode.GetValue("ROOT>0>table>" + i + ">@name");
			string aDefense = xmlNode.GetValue("ROOT>0>table>" + i + ">@defense");

			ArmorData armorData = new ArmorData();

			armorData.tag = aTag;
			armorData.name = aName;
			armorData.defense = int.Parse(aDefense);
			// Same tag rule as weapons: the segment after the first underscore must be an integer
			// rank.
			armorData.rank = int.Parse(aTag.Split('_')[1]);

			// A repeated armor tag makes Add throw.
			armorDic.Add(aTag, armorData);
		}

		return armorDic;
	}

    // Read props
    public System.Collections.Generic.Dictionary<string, ItemData> ReadItem(bool isBag)
    {
        // isBag selects the file: true reads the bag items, false the warehouse items.
        TextAsset xmlData;
        if(isBag) {
            xmlData = xmlDataBagItem;
        } else {
            xmlData = xmlDataWarehouseItem;
        }

        System.Collections.Generic.Dictionary<string, ItemData> itemDic = new System.Collections.Generic.Dictionary<string, ItemData>();

        var reader = new XMLParser();
        XMLNode xmlNode = reader.Parse(xmlData.text);

        XMLNodeList nodeList = xmlNode.GetNodeList("ROOT>0>table");

        for (int i = 0; i < nodeList.Count; i++)
        {
            // The item attribute is the display name and is stored as name.
            string iTag = xmlNode.GetValue("ROOT>0>table>" + i + ">@tag");
            string iItem = xmlNode.GetValue("ROOT>0>table>" + i + ">@item");
            string iIntro = xmlNode.GetValue("ROOT>0>table>" + i + ">@intro");
			

            ItemData itemData = new ItemData();

            itemData.tag = iTag;
            itemData.name = iItem;
            itemData.intro = iIntro;
            // Every item from either file starts with needBg false.
            itemData.needBg = false;

            // Add throws on a repeated tag within one file, so the Contains check below only
            // prevents repeats when ReadItem(true) runs again, since the tag list and name map are
            // fields that are not cleared here.
            itemDic.Add(iTag, itemData);
			if(isBag) {
				if(!allBagItemTagList.Contains(iTag)){
					allBagItemTagList.Add(iTag);
				}
                // Keeps the first tag seen for a name; a later row with the same name but another
                // tag is not recorded.
                if (!allBagItemNameTagDic.ContainsKey(iItem))
                {
                    allBagItemNameTagDic.Add(iItem, iTag);
                }
			}
        }

        return itemDic;
    }

    // Read Handbook
    public System.Collections.Generic.List<HandbookData> ReadHandbook(HandbookType type)
    {
        System.Collections.Generic.List<HandbookData> handbookDataList = new System.Collections.Generic.List<HandbookData> ();

        var reader = new XMLParser();
        // The file is parsed anew on each call, so the returned counts reflect the user data at
        // that moment.
        XMLNode xmlNode = reader.Parse(xmlDataHandbook.text);

        XMLNodeList nodeList = xmlNode.GetNodeList("ROOT>0>table");

        for (int i = 0; i < nodeList.Count; i++)
        {
            string hClass = xmlNode.GetValue("ROOT>0>table>" + i + ">@class");
			// HandbookType.Nil returns every row; otherwise the class attribute must equal the
			// enum name exactly, case included.
			if (type == HandbookType.Nil || hClass == type.ToString ()) {
				string hTag = xmlNode.GetValue ("ROOT>0>table>" + i + ">@tag");
				string hName = xmlNode.GetValue ("ROOT>0>table>" + i + ">@handbook");
				string hNum = xmlNode.GetValue ("ROOT>0>table>" + i + ">@num");
				string hIntro = xmlNode.GetValue ("ROOT>0>table>" + i + ">@intro");
				// Enabled state and owned count come from saved user data through
				// UserdataController, while the num attribute becomes the synthesize count.
				bool isEnabled = UserdataController.GetHandbookEnabled (hTag);

				HandbookData handbookData = new HandbookData ();
				handbookData.tag = hTag;
				handbookData.name = hName;
				handbookData.num = UserdataController.GetHandbookNum (hTag);
				// For example, num=5 in the file with 2 owned gives synthesizeNum 5 and num 2.
				handbookData.synthesizeNum = int.Parse (hNum);
				handbookData.intro = hIntro;
				handbookData.type = hClass.ToString ();
				handbookData.isEnabled = isEnabled;
				handbookData.isHandbook = true;
				handbookDataList.Add (handbookData);
			}
        }
        return handbookDataList;
    }

	// Read information of chest 
	public System.Collections.Generic.List<ChestItemData> ReadChestItem()
	{
		System.Collections.Generic.List<ChestItemData> chestItemDataList = new System.Collections.Generic.List<ChestItemData>();

		var reader = new XMLParser();
		XMLNode xmlNode = reader.Parse(xmlDataChestItem.text);

		XMLNodeList nodeList = xmlNode.GetNodeList("ROOT>0>table");

		// Each row gives one ChestItemData with min, max, permin and permax parsed as integers;
		// rows keep file order.
		for (int i = 0; i < nodeList.Count; i++)
		{
			string cTag = xmlNode.GetValue("ROOT>0>table>" + i + ">@tag");
			string cName = xmlNode.GetValue("ROOT>0>table>" + i + ">@name");
			string cMin = xmlNode.GetValue("ROOT>0>table>" + i + ">@min");
			string cMax = xmlNode.GetValue("ROOT>0>table>" + i + ">@max");
			string cPerMin = xmlNode.GetValue("ROOT>0>table>" + i + ">@permin");
			string cPerMax = xmlNode.GetValue("ROOT>0>table>" + i + ">@permax");

			ChestItemData chestItemData = new ChestItemData ();

			chestItemData.tag = cTag;
			chestItemData.name = cName;
			chestItemData.min = int.Parse(cMin);
			chestItemData.max = int.Parse(cMax);
			chestItemData.perMin = int.Parse(cPerMin);
			chestItemData.perMax = int.Parse(cPerMax);

			chestItemDataList.Add (chestItemData);
		}
		return chestItemDataList;
	}

	// Read task lists from XML 
	public System.Collections.Generic.List<string> ReadTaskList(TextAsset xmlData, System.Collections.Generic.List<int> timeList)
	{
		System.Collections.Generic.List<string> taskList = new System.Collections.Generic.List<string>();
		// timeList is emptied first and then gets one time per row, so its indexes line up with
		// the returned list.
		timeList.Clear();

		var reader = new XMLParser();
		XMLNode xmlNode = reader.Parse(xmlData.text);

		XMLNodeList nodeList = xmlNode.GetNodeList("ROOT>0>table");

		for (int i = 0; i < nodeList.Count; i++)
		{
			string tName = xmlNode.GetValue("ROOT>0>table>" + i + ">@name");
			string tIntro = xmlNode.GetValue("ROOT>0>table>" + i + ">@intro");
			string tIndex = xmlNode.GetValue("ROOT>0>table>" + i + ">@index");
			string tTime = xmlNode.GetValue("ROOT>0>table>" + i + ">@time");

			// The list holds the intro text of each task, not its name.
			taskList.Add(tIntro);
			timeList.Add(int.Parse(tTime));
		}
		return taskList;
	}

	// Read tip lists from XML 
	public System.Collections.Generic.List<string> ReadTipList()
	{
		System.Collections.Generic.List<string> tipList = new System.Collections.Generic.List<string>();

		var reader = new XMLParser();
		XMLNode xmlNode = reader.Parse(xmlDataTips.text);

		XMLNodeList nodeList = xmlNode.GetNodeList("ROOT>0>table");

		for (int i = 0; i < nodeList.Count; i++)
		{
			string tIndex = xmlNode.GetValue("ROOT>0>table>" + i + ">@index");
			string tContent = xmlNode.GetValue("ROOT>0>table>" + i + ">@content");
			// Only the content attribute is kept, in file order.
			tipList.Add(tContent);
		}
		return tipList;
	}

    // Read gear data from XML .
    public System.Collections.Generic.List<ShopGearData> ReadShopGear()
    {
        System.Collections.Generic.List<ShopGearData> shopDataList = new System.Collections.Generic.List<ShopGearData>();

        XMLParser reader = new XMLParser();
        XMLNode xmlNode = reader.Parse(xmlDataShopGear.text);

        XMLNodeList nodeList = xmlNode.GetNodeList("ROOT>0>table");

        for (int i = 0; i < nodeList.Count; i++)
        {
            string warehouseTag = xmlNode.GetValue("ROOT>0>table>" + i + ">@warehouseTag");
            string tag = xmlNode.GetValue("ROOT>0>table>" + i + ">@tag");
            string sname = xmlNode.GetValue("ROOT>0>table>" + i + ">@name");
            string type = xmlNode.GetValue("ROOT>0>table>" + i + ">@type");
            string sprice = xmlNode.GetValue("ROOT>0>table>" + i + ">@price");
            string cost = xmlNode.GetValue("ROOT>0>table>" + i + ">@cost");
            string intro = xmlNode.GetValue("ROOT>0>table>" + i + ">@intro");
            string discount = xmlNode.GetValue("ROOT>0>table>" + i + ">@discount");
            string disposable = xmlNode.GetValue("ROOT>0>table>" + i + ">@disposable");
            string iapbundleid = xmlNode.GetValue("ROOT>0>table>" + i + ">@IAPBundleID");

            // All gear fields stay as the raw attribute strings, price and discount included, so
            // this reader never throws on number format.
            ShopGearData shopGearData = new ShopGearData();
            shopGearData.warehouseTag = warehouseTag;
            shopGearData.tag = tag;
            shopGearData.name = sname;
            shopGearData.type = type;
            shopGearData.price = sprice;
            shopGearData.cost = cost;
            shopGearData.intro = intro;
            shopGearData.discount = discount;
            shopGearData.disposable = disposable;
            shopGearData.iapbundleid = iapbundleid;
            shopDataList.Add(shopGearData);
        }
        return shopDataList;
    }

    /// <summary>
    /// 读取皮肤的配置文件
    /// </summary>
    /// <returns></returns>
    public System.Collections.Generic.List<ShopSkinData> ReadShopSkin()
    {
        System.Collections.Generic.List<ShopSkinData> shopSkinData = new System.Collections.Generic.List<ShopSkinData>();

        var reader = new XMLParser();
        XMLNode xmlNode = reader.Parse(xmlDataShopSkin.text);

        XMLNodeList nodeList = xmlNode.GetNodeList("ROOT>0>table");

        for (int i = 0; i < nodeList.Count; i++)
        {
            // Skin rows are read in file order, so a list index follows the file, not the id.
            string skinId = xmlNode.GetValue("ROOT>0>table>" + i + ">@id");
            string skinName = xmlNode.GetValue("ROOT>0>table>" + i + ">@name");
            string skinPrice = xmlNode.GetValue("ROOT>0>table>" + i + ">@price");
            string skinIntro = xmlNode.GetValue("ROOT>0>table>" + i + ">@intro");

            ShopSkinData skinData = new ShopSkinData();
            // The id must be an integer; isCustom is false for every skin read from the file.
            skinData.id = int.Parse(skinId);
            skinData.name = skinName;
            skinData.price = skinPrice;
            skinData.intro = skinIntro;
            skinData.isCustom = false;
            shopSkinData.Add(skinData);
        }

        return shopSkinData;
    }

    /// <summary>
    /// XML读取神秘商店物品.
    /// </summary>
    /// <returns></returns>
    public System.Collections.Generic.List<MysteryItemData> ReadMysteryItem()
    {
        System.Collections.Generic.List<MysteryItemData> mysteryItemDataList = new System.Collections.Generic.List<MysteryItemData>();

        var reader = new XMLParser();
        XMLNode xmlNode = reader.Parse(xmlDataMysteryShopItem.text);

        XMLNodeList nodeList = xmlNode.GetNodeList("ROOT>0>table");

        for (int i = 0; i < nodeList.Count; i++)
        {
            string gTag = xmlNode.GetValue("ROOT>0>table>" + i + ">@tag");
            string gName = xmlNode.GetValue("ROOT>0>table>" + i + ">@name");
            string gProbability = xmlNode.GetValue("ROOT>0>table>" + i + ">@probability");
            string gMin = xmlNode.GetValue("ROOT>0>table>" + i + ">@minnum");
            string gMax = xmlNode.GetValue("ROOT>0>table>" + i + ">@maxnum");
            string gPrice = xmlNode.GetValue("ROOT>0>table>" + i + ">@price");
            string gPriceA = xmlNode.GetValue("ROOT>0>table>" + i + ">@discount10");
            string gPriceB = xmlNode.GetValue("ROOT>0>table>" + i + ">@discount50");
            string gPriceC = xmlNode.GetValue("ROOT>0>table>" + i + ">@discount100");
            string gIntro = xmlNode.GetValue("ROOT>0>table>" + i + ">@intro");

            MysteryItemData mysteryItemData = new MysteryItemData();
            mysteryItemData.tag = gTag;
            mysteryItemData.name = gName;
            // Probability, min and max counts, price and the three discount attributes are all
            // parsed as integers; a non-numeric value throws FormatException.
            mysteryItemData.probability = int.Parse(gProbability);
            mysteryItemData.minnum = int.Parse(gMin);
            mysteryItemData.maxnum = int.Parse(gMax);
            mysteryItemData.price = int.Parse(gPrice);
            mysteryItemData.discount10 = int.Parse(gPriceA);
            mysteryItemData.discount50 = int.Parse(gPriceB);
            mysteryItemData.discount100 = int.Parse(gPriceC);
            mysteryItemData.intro = gIntro;
            mysteryItemDataList.Add(mysteryItemData);
        }
        return mysteryItemDataList;
    }
}
