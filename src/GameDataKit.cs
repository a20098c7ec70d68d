/*
 * Static helpers that turn the data loaded by JBXmlReader.mInstance and the values saved through
 * UserdataController into game objects: player stats, item lists, shop offers and skin info.
 * Player stats come from a team's base values plus bonuses looked up by the saved weapon and armor
 * tags. The two update methods save the new tag first and then rebuild the stats from it. The
 * reader's dictionaries and lists must be loaded before any method here is called. The rest of the
 * class is fixed data: colors, chest and spawn positions, handbook names, phrases and the built-in
 * skin names.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class GameDataKit : MonoBehaviour
{
    /// <summary>
    /// Six-digit hex color strings, each kept as a constant so every caller uses the same value.
    /// </summary>
    public const string copColor = "#4876FF";
    public const string robberColor = "#FF7F00";
    public const string spyColor = "#458B00";
    public const string systemColor = "#FF0000";
    public const string greenColor = "#66CD00";
    public const string purpleColor = "#EE00EE";

    /// <summary>
    /// Matches the twenty chest item lists that GetChestItemInfoListByIndex and
    /// SetChestItemInfoListByIndex map from indices 0 to 19.
    /// </summary>
    public const int chestNum = 20;
    public const int chestPrisonNum = 4;


    #region ++ User data

    /// <summary>
    /// Resets the saved loadout: weapon and armor tags become empty, every known bag item count
    /// becomes 0, and the gloves flag becomes false. Skin, warehouse and handbook data are not
    /// touched. After this, GetCurWeaponName and GetCurArmorName find no dictionary entry for the
    /// empty tag.
    /// </summary>
    public static void ClearAllUserData()
    {
        UserdataController.SetCurWeaponTag(string.Empty);
        UserdataController.SetCurArmorTag(string.Empty);
        ClearAllBagItemData();

        UserdataController.SetHasEquipGloves(false);
    }

    /// <summary>
    /// Walks allBagItemTagList, so only tags listed there are zeroed.
    /// </summary>
    static void ClearAllBagItemData()
    {
        for (int i = 0; i < JBXmlReader.mInstance.allBagItemTagList.Count; ++i)
        {
            UserdataController.SetBagItemNum(JBXmlReader.mInstance.allBagItemTagList[i], 0);
        }
    }


    #endregion



    #region ++ weapon

    static Dictionary<string, int> fw;

    /// <summary>
    /// Returns the reader's own dictionary, not a copy, so any change made through it is seen by
    /// every later lookup.
    /// </summary>
    public static Dictionary<string, WeaponData> GetAllWeaponDataDictionary()
    {
        return JBXmlReader.mInstance.allWeaponDataDic;
    }
    #endregion




    #region ++ player

    /// <summary>
    /// Maps cop, robber and spy to their base data sets, and any other team value to noneBaseData.
    /// The object built on the first line is always replaced, so the return value is one of the
    /// reader's four fields.
    /// </summary>
    public static BasePlayerAttributesData GetBasePlayerAttributes(PunTeams.Team team)
    {
        BasePlayerAttributesData baseAttributes = new BasePlayerAttributesData();

        switch (team)
        {
            case PunTeams.Team.cop:
                baseAttributes = JBXmlReader.mInstance.copBaseData;
                break;
            case PunTeams.Team.robber:
                baseAttributes = JBXmlReader.mInstance.robberBaseData;
                break;
            case PunTeams.Team.spy:
                baseAttributes = JBXmlReader.mInstance.spyBaseData;

                break;
            default:
                baseAttributes = JBXmlReader.mInstance.noneBaseData;
                break;
        }

        return baseAttributes;
    }

    /// <summary>
    /// Builds full stats for a new player. Base values for the team are used, the saved weapon adds
    /// damage and distance, and the saved armor adds defense. If a saved tag has no entry in its
    /// dictionary, a freshly built WeaponData or ArmorData is used in its place. The byte casts run
    /// in C#'s default unchecked context, so a sum above 255 wraps: base damage 200 plus weapon
    /// damage 100 gives 300, which is stored as 44.
    /// </summary>
    public static NetworkPlayerAttributes GetPlayerAttributes(PunTeams.Team team)
    {
        NetworkPlayerAttributes playerAttributes = new NetworkPlayerAttributes();

        BasePlayerAttributesData basePlayerAttributes = GetBasePlayerAttributes(team);

        //WEAPON
        WeaponData weaponData = new WeaponData();

        // The tag is read again on each use rather than stored, so all three reads see the same
        // saved value only while nothing else changes it in between.
        if (GetAllWeaponDataDictionary().ContainsKey(UserdataController.GetCurWeaponTag()))
        {
            weaponData = GetAllWeaponDataDictionary()[UserdataController.GetCurWeaponTag()];
        }

        ArmorData armorData = new ArmorData();

        if (GetAllArmorDataDictionary().ContainsKey(UserdataController.GetCurArmorTag()))
        {
            armorData = GetAllArmorDataDictionary()[UserdataController.GetCurArmorTag()];
        }

        playerAttributes.inited = true;
        playerAttributes.hp = (byte)basePlayerAttributes.hp;
        playerAttributes.hunger = (byte)basePlayerAttributes.hunger;
        playerAttributes.damage = (byte)(basePlayerAttributes.damage + weaponData.damage);
        playerAttributes.defense = (byte)(basePlayerAttributes.defense + armorData.defense);
        playerAttributes.distance = basePlayerAttributes.distance + weaponData.distance;
        playerAttributes.speed = (byte)basePlayerAttributes.speed;
        playerAttributes.team = team;
        // Armor name is empty when the saved armor tag is unknown. The weapon name, set below,
        // falls back to the raw tag instead.
        playerAttributes.armor = GetCurArmorName();

        playerAttributes.name = UserdataController.GetUsername();

        //SKIN
        if (team == PunTeams.Team.cop)
        {
            playerAttributes.skin = "Skin_Cop";
        }
        else
        {
            playerAttributes.skin = GetCurEquipSkin();
        }

        playerAttributes.weapon = GetCurWeaponName();

        return playerAttributes;
    }

    /// <summary>
    /// Rebuilds stats after a weapon swap. The tag is saved before anything else, so the lookup and
    /// GetCurWeaponName below both see the new weapon. Hp, defense, team, skin and id carry over
    /// from the old stats. Hunger and speed reset to the team base. Damage and distance start at
    /// base and get the weapon bonus only when the tag is in the weapon dictionary. An unknown tag
    /// therefore gives base damage and distance, and the weapon name becomes the tag itself.
    /// </summary>
    public static NetworkPlayerAttributes UpdatePlayerAttributesAfterWeaponChanged(NetworkPlayerAttributes playerAttributes, string weaponTag)
    {
        NetworkPlayerAttributes newPlayerAttributes = new NetworkPlayerAttributes();

        UserdataController.SetCurWeaponTag(weaponTag);

        BasePlayerAttributesData basePlayerAttributes = GetBasePlayerAttributes(playerAttributes.team);

        newPlayerAttributes.inited = true;
        newPlayerAttributes.hp = playerAttributes.hp;
        newPlayerAttributes.hunger = (byte)basePlayerAttributes.hunger;
        newPlayerAttributes.damage = (byte)basePlayerAttributes.damage;
        // Defense is copied rather than recomputed, so the armor bonus already in the old stats is
        // kept.
        newPlayerAttributes.defense = playerAttributes.defense;
        newPlayerAttributes.distance = basePlayerAttributes.distance;
        newPlayerAttributes.speed = (byte)basePlayerAttributes.speed;
        newPlayerAttributes.team = playerAttributes.team;
        newPlayerAttributes.armor = GetCurArmorName();
        newPlayerAttributes.skin = playerAttributes.skin;


        newPlayerAttributes.weapon = GetCurWeaponName();

        newPlayerAttributes.name = UserdataController.GetUsername();
        newPlayerAttributes.id = playerAttributes.id;


        WeaponData weaponData = new WeaponData();

        if (GetAllWeaponDataDictionary().ContainsKey(UserdataController.GetCurWeaponTag()))
        {
            weaponData = GetAllWeaponDataDictionary()[UserdataController.GetCurWeaponTag()];

            // Example: base damage 10 and weapon damage 15 give 25. The same byte wrap as in
            // GetPlayerAttributes applies.
            newPlayerAttributes.damage = (byte)(basePlayerAttributes.damage + weaponData.damage);
            newPlayerAttributes.distance = basePlayerAttributes.distance + weaponData.distance;
        }

        return newPlayerAttributes;
    }

    /// <summary>
    /// This works like the weapon update, but for armor. It stores armorTag as the current armor
    /// and keeps hp, distance and skin. Damage is the base with the held weapon's bonus, as the
    /// weapon update gives it, so the armor change keeps the weapon as the weapon change keeps the armor.
    /// </summary>
    public static NetworkPlayerAttributes UpdatePlayerAttributesAfterArmorChanged(NetworkPlayerAttributes playerAttributes, string armorTag)
    {
        // The armor tag is saved first so the armor lookup and GetCurArmorName read the new value.
        NetworkPlayerAttributes newPlayerAttributes = new NetworkPlayerAttributes();

        UserdataController.SetCurArmorTag(armorTag);

        BasePlayerAttributesData basePlayerAttributes = GetBasePlayerAttributes(playerAttributes.team);

        newPlayerAttributes.inited = true;
        newPlayerAttributes.hp = playerAttributes.hp;
        newPlayerAttributes.hunger = (byte)basePlayerAttributes.hunger;
        newPlayerAttributes.damage = (byte)basePlayerAttributes.damage;
        // Starts at the base value and is raised by the armor bonus below only when the tag is
        // known. An unknown armor tag leaves the base defense and an empty armor name.
        newPlayerAttributes.defense = (byte)basePlayerAttributes.defense;
        newPlayerAttributes.distance = playerAttributes.distance;
        newPlayerAttributes.speed = (byte)basePlayerAttributes.speed;
        newPlayerAttributes.team = playerAttributes.team;
        newPlayerAttributes.armor = GetCurArmorName();
        newPlayerAttributes.skin = playerAttributes.skin;

        newPlayerAttributes.weapon = GetCurWeaponName();

        newPlayerAttributes.name = UserdataController.GetUsername();
        newPlayerAttributes.id = playerAttributes.id;



        ArmorData armorData = new ArmorData();

        if (GetAllArmorDataDictionary().ContainsKey(UserdataController.GetCurArmorTag()))
        {
            armorData = GetAllArmorDataDictionary()[UserdataController.GetCurArmorTag()];
            newPlayerAttributes.defense = (byte)(basePlayerAttributes.defense + armorData.defense);
        }

        // The weapon bonus is looked up again from the saved weapon tag rather than taken from the
        // old damage value.
        if (GetAllWeaponDataDictionary().ContainsKey(UserdataController.GetCurWeaponTag()))
        {
            newPlayerAttributes.damage = (byte)(basePlayerAttributes.damage + GetAllWeaponDataDictionary()[UserdataController.GetCurWeaponTag()].damage);
        }



        return newPlayerAttributes;
    }


    /// <summary>
    /// Returns the saved skin name as is, without checking it against any list.
    /// </summary>
    public static string GetCurEquipSkin()
    {
        return UserdataController.GetCurSkinName();
    }

    /// <summary>
    /// Known tags give the weapon's configured name. Unknown tags, including the empty tag left by
    /// ClearAllUserData, give the tag string itself, so the result can be empty.
    /// </summary>
    public static string GetCurWeaponName()
    {
        string weaponName = string.Empty;

        if (GetAllWeaponDataDictionary().ContainsKey(UserdataController.GetCurWeaponTag()))
        {
            weaponName = GetAllWeaponDataDictionary()[UserdataController.GetCurWeaponTag()].name;
        }
        else
        {
            weaponName = UserdataController.GetCurWeaponTag();
        }

        return weaponName;
    }

    /// <summary>
    /// Reverse lookup from name to tag by scanning every entry. There is no break, so if several
    /// weapons share a name, the last match in dictionary enumeration order wins. No match gives an
    /// empty string.
    /// </summary>
    public static string GetWeaponTagByName(string weaponName)
    {
        string weaponTag = string.Empty;

        foreach (KeyValuePair<string, WeaponData> weaponPair in GetAllWeaponDataDictionary())
        {
            if (weaponPair.Value.name == weaponName)
            {
                weaponTag = weaponPair.Key;
            }
        }

        return weaponTag;
    }


    //ARMOR
    public static Dictionary<string, ArmorData> GetAllArmorDataDictionary()
    {
        return JBXmlReader.mInstance.allArmorDic;
    }

    /// <summary>
    /// Returns an empty string for an unknown or empty armor tag, unlike GetCurWeaponName, which
    /// falls back to the tag.
    /// </summary>
    public static string GetCurArmorName()
    {
        string armorName = string.Empty;

        if (GetAllArmorDataDictionary().ContainsKey(UserdataController.GetCurArmorTag()))
        {
            armorName = GetAllArmorDataDictionary()[UserdataController.GetCurArmorTag()].name;
        }

        return armorName;
    }

    #endregion



    /// <summary>
    /// The list created first is dropped; the caller gets whatever ReadHandbook returns for the
    /// type on each call.
    /// </summary>
    public static List<HandbookData> GetHandbookDataListByType(HandbookType type)
    {
        List<HandbookData> handbookDataList = new List<HandbookData>();

        handbookDataList = JBXmlReader.mInstance.ReadHandbook(type);

        return handbookDataList;
    }


    /// <summary>
    /// Merges weapon and armor handbook entries into one tag-to-name map, weapons first.
    /// Dictionary.Add throws ArgumentException if a tag appears twice, either within one list or
    /// across both.
    /// </summary>
    public static Dictionary<string, string> GetAllHandbookTagNameDictionary()
    {
        Dictionary<string, string> handbookTagNamePairDic = new Dictionary<string, string>();

        List<HandbookData> weaponDataList = GetHandbookDataListByType(HandbookType.Weapon);
        List<HandbookData> armorDataList = GetHandbookDataListByType(HandbookType.Armor);

        for (int i = 0; i < weaponDataList.Count; ++i)
        {
            handbookTagNamePairDic.Add(weaponDataList[i].tag, weaponDataList[i].name);
        }

        for (int i = 0; i < armorDataList.Count; ++i)
        {
            handbookTagNamePairDic.Add(armorDataList[i].tag, armorDataList[i].name);
        }

        return handbookTagNamePairDic;
    }


    /// <summary>
    /// Keeps only the tags whose handbook flag is set in user data. They come out in the merged
    /// dictionary's enumeration order, and each call rebuilds that dictionary from ReadHandbook.
    /// </summary>
    public static List<string> GetAllEnabledHandbookTagList()
    {
        List<string> handbookTagList = new List<string>();
        Dictionary<string, string> handbookTagNamePairDic = GetAllHandbookTagNameDictionary();

        foreach (KeyValuePair<string, string> pair in handbookTagNamePairDic)
        {
            if (UserdataController.GetHandbookEnabled(pair.Key))
            {
                handbookTagList.Add(pair.Key);
            }
        }
        return handbookTagList;
    }


    #region ++ bag

    /// <summary>
    /// 获取当前背包中数量大于0的道具列表
    /// </summary>
    public static List<ItemData> GetCurBagItemDataList()
    {
        List<ItemData> itemDataList = new List<ItemData>();

        // Covers only items present in allBagItemData; saved counts for other keys are never read.
        foreach(KeyValuePair<string, ItemData> pair in JBXmlReader.mInstance.allBagItemData)
        {
            int num = UserdataController.GetBagItemNum(pair.Key);

            if (num > 0)
            {
                // The saved count is written onto the entry from the reader's dictionary before it
                // is added. Items with a count of 0 or below are left out and get no count
                // written.
                pair.Value.num = num;
                itemDataList.Add(pair.Value);
            }
        }

        return itemDataList;
    }

    /// <summary>
    /// Same approach as the bag list, but uses the warehouse item data and warehouse counts.
    /// </summary>
    public static List<ItemData> GetCurWarehouseItemDataList()
    {
        List<ItemData> itemDataList = new List<ItemData>();


        foreach (KeyValuePair<string, ItemData> pair in JBXmlReader.mInstance.allWarehouseItemData)
        {
            int num = UserdataController.GetWarehouseItemNum(pair.Key);

            if (num > 0)
            {
                pair.Value.num = num;
                itemDataList.Add(pair.Value);
            }
        }

        return itemDataList;
    }
    #endregion


    #region ++ Chest
    /// <summary>
    /// Returns the result of ReadChestItem on each call. The list created first is never used.
    /// </summary>
    public static List<ChestItemData> GetAllChestItemList()
    {
        List<ChestItemData> chestDataList = new List<ChestItemData>();

        chestDataList = JBXmlReader.mInstance.ReadChestItem();
        return chestDataList;
    }
    #endregion



    #region ++ Task

    /// <summary>
    /// The list created first is replaced by the reader's own list, so callers share that instance
    /// and any edits they make change it. GetRobberTaskList and GetTaskTimeList below work the same
    /// way.
    /// </summary>
    public static List<string> GetSpyTaskList()
    {
        List<string> taskList = new List<string>();

        taskList = JBXmlReader.mInstance.spyTaskList;

        return taskList;
    }

    public static List<string> GetRobberTaskList()
    {
        List<string> taskList = new List<string>();

        taskList = JBXmlReader.mInstance.robberTaskList;

        return taskList;
    }


    public static List<int> GetTaskTimeList()
    {
        List<int> timeList = new List<int>();

        timeList = JBXmlReader.mInstance.taskTimeList;

        return timeList;
    }

    #endregion


    #region ++ Shop

    /// <summary>
    /// Calls ReadShopGear on every call, unlike GetShopSkinList, which returns a stored list.
    /// </summary>
    public static List<ShopGearData> GetShopGearList()
    {
        List<ShopGearData> gearList = new List<ShopGearData>();

        gearList = JBXmlReader.mInstance.ReadShopGear();
        return gearList;
    }

    public static List<ShopSkinData> GetShopSkinList()
    {
        return JBXmlReader.mInstance.shopSkinDataList;
    }

    /// <summary>
    /// 随机4个神秘商品
    /// </summary>
    /// <returns></returns>
    public static List<MysteryItemData> GetMysteryItemList()
    {
        // Draws four offers with weighted random picks, rejects repeated names, then rolls a
        // count, a discount and a final price for each.
        List<MysteryItemData> mysteryItemList = new List<MysteryItemData>();
        List<MysteryItemData> retMysteryList = new List<MysteryItemData>();

        mysteryItemList = JBXmlReader.mInstance.mysteryItemDataList;

        // Holds running totals of the item probabilities, so each item owns a range. Example:
        // probabilities 300, 500 and 200 give 300, 800 and 1000. A roll of 1 to 299 picks item 0,
        // 300 to 799 picks item 1, and 800 to 999 picks item 2. An empty mystery list makes the
        // indexing below throw.
        int[] sectionArray = new int[mysteryItemList.Count];
        int sectionEnd = 0;
        for (int i = 0; i < mysteryItemList.Count; ++i)
        {
            sectionEnd += mysteryItemList[i].probability;
            sectionArray[i] = sectionEnd;
        }

        // The loop ends only once four items with different names have been drawn, so the source
        // list needs at least four distinct names that can each be reached by a roll.
        while (retMysteryList.Count < 4)
        {
            //随机数
            int rand = UnityEngine.Random.Range(1, 1000);

            MysteryItemData itemRandom = new MysteryItemData();

            bool exist = false;

            // This is the fallback pick: if the roll is not below any running total, the last item
            // is used.
            itemRandom = mysteryItemList[mysteryItemList.Count - 1];

            for (int i = 0; i < sectionArray.Length; ++i)
            {
                if (sectionArray[i] > rand)
                {
                    itemRandom = mysteryItemList[i];
                    break;
                }
            }

            // Compares names with the offers already chosen. A match sets exist and the draw is
            // thrown away and retried.
            foreach (MysteryItemData item in retMysteryList)
            {
                if (itemRandom.name == item.name)
                {
                    exist = true;
                    break;
                }
                else
                {
                    exist = false;
                }
            }

            if (exist)
            {
                continue;
            }

            //道具数量
            int num = UnityEngine.Random.Range(itemRandom.minnum, itemRandom.maxnum);
            itemRandom.curnum = num;
            //道具折扣
            int discountRandom = UnityEngine.Random.Range(1, 1000);
            int discount = 10;

            if (discountRandom > itemRandom.discount10)
            {
                discount = 50;
            }
            if (discountRandom > itemRandom.discount10 + itemRandom.discount50)
            {
                discount = 100;
            }
            itemRandom.curdiscount = discount;

            // The discount value is the percent of the list price that is charged, rounded up.
            // Example: price 45 at 50 gives 22.5, which becomes 23. At 100 the full price is
            // charged.
            itemRandom.curprice = Mathf.CeilToInt((discount * 1.0f) / 100.0f * itemRandom.price);
            retMysteryList.Add(itemRandom);
        }

        return retMysteryList;
    }

    #endregion


    #region ++ Editor

    /// <summary>
    /// 获取指定chest的赠送物品清单
    /// </summary>
    public static List<ChestItemInfo> GetChestItemInfoListByIndex(ChestData chestDataArg, int indexArg)
    {
        List<ChestItemInfo> itemInfoList = new List<ChestItemInfo>();

        // Index 0 maps to chestItemInfoList1 and so on up to 19, matching chestNum. Any other
        // index returns the new empty list made above.
        switch (indexArg)
        {
            case 0:
                itemInfoList = chestDataArg.chestItemInfoList1;
                break;
            case 1:
                itemInfoList = chestDataArg.chestItemInfoList2;
                break;
            case 2:
                itemInfoList = chestDataArg.chestItemInfoList3;
                break;
            case 3:
                itemInfoList = chestDataArg.chestItemInfoList4;
                break;
            case 4:
                itemInfoList = chestDataArg.chestItemInfoList5;
                break;
            case 5:
                itemInfoList = chestDataArg.chestItemInfoList6;
                break;
            case 6:
                itemInfoList = chestDataArg.chestItemInfoList7;
                break;
            case 7:
                itemInfoList = chestDataArg.chestItemInfoList8;
                break;
            case 8:
                itemInfoList = chestDataArg.chestItemInfoList9;
                break;
            case 9:
                itemInfoList = chestDataArg.chestItemInfoList10;
                break;
            case 10:
                itemInfoList = chestDataArg.chestItemInfoList11;
                break;
            case 11:
                itemInfoList = chestDataArg.chestItemInfoList12;
                break;
            case 12:
                itemInfoList = chestDataArg.chestItemInfoList13;
                break;
            case 13:
                itemInfoList = chestDataArg.chestItemInfoList14;
                break;
            case 14:
                itemInfoList = chestDataArg.chestItemInfoList15;
                break;
            case 15:
                itemInfoList = chestDataArg.chestItemInfoList16;
                break;
            case 16:
                itemInfoList = chestDataArg.chestItemInfoList17;
                break;
            case 17:
                itemInfoList = chestDataArg.chestItemInfoList18;
                break;
            case 18:
                itemInfoList = chestDataArg.chestItemInfoList19;
                break;
            case 19:
                itemInfoList = chestDataArg.chestItemInfoList20;
                break;
            default:
                break;
        }

        return itemInfoList;
    }


    /// <summary>
    /// Write counterpart of GetChestItemInfoListByIndex with the same index mapping. It stores the
    /// given list reference, and an out-of-range index does nothing.
    /// </summary>
    public static void SetChestItemInfoListByIndex(ChestData chestDataArg, int indexArg, List<ChestItemInfo> itemInfoListArg)
    {
        switch (indexArg)
        {
            case 0:
                chestDataArg.chestItemInfoList1 = itemInfoListArg;
                break;
            case 1:
                chestDataArg.chestItemInfoList2 = itemInfoListArg;
                break;
            case 2:
                chestDataArg.chestItemInfoList3 = itemInfoListArg;
                break;
            case 3:
                chestDataArg.chestItemInfoList4 = itemInfoListArg;
                break;
            case 4:
                chestDataArg.chestItemInfoList5 = itemInfoListArg;
                break;
            case 5:
                chestDataArg.chestItemInfoList6 = itemInfoListArg;
                break;
            case 6:
                chestDataArg.chestItemInfoList7 = itemInfoListArg;
                break;
            case 7:
                chestDataArg.chestItemInfoList8 = itemInfoListArg;
                break;
            case 8:
                chestDataArg.chestItemInfoList9 = itemInfoListArg;
                break;
            case 9:
                chestDataArg.chestItemInfoList10 = itemInfoListArg;
                break;
            case 10:
                chestDataArg.chestItemInfoList11 = itemInfoListArg;
                break;
            case 11:
                chestDataArg.chestItemInfoList12 = itemInfoListArg;
                break;
            case 12:
                chestDataArg.chestItemInfoList13 = itemInfoListArg;
                break;
            case 13:
                chestDataArg.chestItemInfoList14 = itemInfoListArg;
                break;
            case 14:
                chestDataArg.chestItemInfoList15 = itemInfoListArg;
                break;
            case 15:
                chestDataArg.chestItemInfoList16 = itemInfoListArg;
                break;
            case 16:
                chestDataArg.chestItemInfoList17 = itemInfoListArg;
                break;
            case 17:
                chestDataArg.chestItemInfoList18 = itemInfoListArg;
                break;
            case 18:
                chestDataArg.chestItemInfoList19 = itemInfoListArg;
                break;
            case 19:
                chestDataArg.chestItemInfoList20 = itemInfoListArg;
                break;
            default:
                break;
        }
    }
    #endregion


    #region ++ Tip

    /// <summary>
    /// Returns the result of ReadTipList on each call.
    /// </summary>
    public static List<string> GetTipList()
    {
        List<string> tipList = new List<string>();

        tipList = JBXmlReader.mInstance.ReadTipList();


        return tipList;
    }

    #endregion


    /// <summary>
    /// Eight preset colors. Each Unity Color converts implicitly to Color32, and white appears
    /// twice.
    /// </summary>
    public static Color32[] savedColorForSkinEditor = new Color32[]
        {
            Color.blue,
            Color.green,
            Color.magenta,
            Color.red,
            Color.yellow,
            Color.black,
            Color.white,
            Color.white
        };


    //chestprison
    public static Vector3[] chestPrisonPos = new Vector3[]
        {
            new Vector3(17, 6.5f, 23),
            new Vector3(17, 0.5f, 23),
            new Vector3(17, 0.5f, 11),
            new Vector3(17, 6.5f, 11),
            new Vector3(17, 0.5f, -1.2f),
            new Vector3(17, 6.5f, -1.2f),
            new Vector3(17, 0.5f, -13),
            new Vector3(17, 6.5f, -13),
            new Vector3(-18, 0.5f, -23),
            new Vector3(-18, 6.5f, -23),
            new Vector3(-18, 0.5f, -11),
            new Vector3(-18, 6.5f, -11),
            new Vector3(-18, 0.5f, 1),
            new Vector3(-18, 6.5f, 1),
            new Vector3(-18, 0.5f, 13),
            new Vector3(-18, 6.5f, 13)
        };
    /// <summary>
    /// Sixteen rotations, as many as chestPrisonPos has, so one index serves both arrays. The first
    /// eight entries use a 180-degree yaw, matching the x = 17 positions. The last eight use 0,
    /// matching the x = -18 positions.
    /// </summary>
    public static Vector3[] chestPrisonRotation = new Vector3[]
    {
        new Vector3(0, 180, 0),
        new Vector3(0, 180, 0),
        new Vector3(0, 180, 0),
        new Vector3(0, 180, 0),
        new Vector3(0, 180, 0),
        new Vector3(0, 180, 0),
        new Vector3(0, 180, 0),
        new Vector3(0, 180, 0),
        new Vector3(0, 0, 0),
        new Vector3(0, 0, 0),
        new Vector3(0, 0, 0),
        new Vector3(0, 0, 0),
        new Vector3(0, 0, 0),
        new Vector3(0, 0, 0),
        new Vector3(0, 0, 0),
        new Vector3(0, 0, 0)
    };


    /// <summary>
    /// Thirty-three positions. chestOtherRotation has the same count, so the same index can be used
    /// in both arrays.
    /// </summary>
    public static Vector3[] chestOtherPos = new Vector3[]
    {
            new Vector3(-8, 0.5f, -49),
            new Vector3(1.5f, 0.5f, -62),
            new Vector3(9.5f, 0.5f, -62),
            new Vector3(20, -1.5f, 35),
            new Vector3(-15, 0.5f, -63.5f),
            new Vector3(-23, 0.5f, -63.5f),
            new Vector3(-33, 1.5f, -63),
            new Vector3(-37, 1.5f, -59),
            new Vector3(-42, 0.5f, -48),
            new Vector3(-38, 0.5f, -48),
            new Vector3(-66, 0.5f, -45),
            new Vector3(-55, 5.5f, -63),
            new Vector3(-59, 10.5f, -45),
            new Vector3(-47, 10.5f, -56),
            new Vector3(-47.5f, 5.5f, -50),
            new Vector3(-38, 6.5f, -55.5f),
            new Vector3(5, 7.5f, -41),
            new Vector3(-8, 13.5f, -28),
            new Vector3(-44, 0f, 4),
            new Vector3(-39, 13.5f, -65),
            new Vector3(6, 0.5f, -35),
            new Vector3(-21, 18.6f, -54),
            new Vector3(-14, 18.57f, -43),
            new Vector3(-3, 15.5f, -33),
            new Vector3(-34, 0.5f, -48),
            new Vector3(-25, -0.5f, 13),
            new Vector3(91, 2.5f, 93),
            new Vector3(-88, 1.5f, 127),
            new Vector3(-26f, 6.5f, 185),
            new Vector3(4,2,-50),
            new Vector3(1448,-16.7f,26),
            new Vector3(1447,-27,-40),
            new Vector3(1447,-27,-68)
    };

    public static Vector3[] chestOtherRotation = new Vector3[]
    {
         new Vector3(0, 0, 0),
            new Vector3(0, 0, 0),
            new Vector3(0, 0, 0),
            new Vector3(0, 90, 0),
            new Vector3(0, 0, 0),
            new Vector3(0, 0, 0),
            new Vector3(0, 0, 0),
            new Vector3(0, 90, 0),
            new Vector3(0, 270, 0),
            new Vector3(0, 270, 0),
            new Vector3(0, 180, 0),
            new Vector3(0, 0, 0),
            new Vector3(0, 180, 0),
            new Vector3(0, 270, 0),
            new Vector3(0, 270, 0),
            new Vector3(0, 0, 0),
            new Vector3(0, 90, 0),
            new Vector3(0, 0, 0),
            new Vector3(0, 180, 0),
            new Vector3(0, 180, 0),
            new Vector3(0, 180, 0),
            new Vector3(0, 0, 0),
            new Vector3(0, 270, 0),
            new Vector3(0, 270, 0),
            new Vector3(0, 270, 0),
            new Vector3(0, 0, 0),
            new Vector3(0, 0, 0),
            new Vector3(0, 0, 0),
            new Vector3(0, 270, 0),
            new Vector3(0, 90, 0),
            new Vector3(0, 270, 0),
            new Vector3(0, 90, 0),
            new Vector3(0, 90, 0)
    };
    
    /// <summary>
    /// Single placements for two specific chests, each with its own fixed rotation below.
    /// </summary>
    public static Vector3 chestGlovesPos = new Vector3(1491f, -12.5f, 45.5f);

    public static Vector3 chestHelicopterKeyPos = new Vector3(-19.5f, 6.5f, -64);

    public static Vector3 chestGlovesRotation = new Vector3(0, 0, 0);

    public static Vector3 chestHelicopterKeyRotation = new Vector3(0, 0, 0);


    /// <summary>
    /// Fixed spawn points: one used while waiting and one for cops, plus a separate cop room
    /// position.
    /// </summary>
    public static Vector3 waitingBornPos = new Vector3(0f, 1.1f, 25f);
    public static Vector3 copBornPos = new Vector3(0f, 1.1f, -2f);

    public static Vector3 copRoomPos = new Vector3(1529f, -15.4f, 0f);

    /// <summary>
    /// Ten start-room spawn points in two rows, at x = 1431 and x = 1448, all at the same height.
    /// </summary>
    public static Vector3[] bornPosStartRoom = new Vector3[]
    {
        new Vector3(1431f, -8.2f, 111f),
        new Vector3(1431f, -8.2f, 116f),
        new Vector3(1431f, -8.2f, 120f),
        new Vector3(1431f, -8.2f, 123f),
        new Vector3(1448f, -8.2f, 127f),
        new Vector3(1448f, -8.2f, 123f),
        new Vector3(1448f, -8.2f, 120f),
        new Vector3(1448f, -8.2f, 123f),
        new Vector3(1448f, -8.2f, 116f),
        new Vector3(1448f, -8.2f, 111f),
    };

    /// <summary>
    /// Sixteen spawn points: eight at x = -17 and eight at x = 17. Each row alternates heights 1.08
    /// and 7.08 at the same z.
    /// </summary>
    public static Vector3[] bornPos = new Vector3[]
    {
        new Vector3(-17f, 1.08f, 17f),
        new Vector3(-17f, 7.08f, 17f),
        new Vector3(-17f, 1.08f, 5f),
        new Vector3(-17f, 7.08f, 5f),
        new Vector3(-17f, 1.08f, -7f),
        new Vector3(-17f, 7.08f, -7f),
        new Vector3(-17f, 1.08f, -19f),
        new Vector3(-17f, 7.08f, -19f),

        new Vector3(17f, 1.08f, -17f),
        new Vector3(17f, 7.08f, -17f),
        new Vector3(17f, 1.08f, -7f),
        new Vector3(17f, 7.08f, -7f),
        new Vector3(17f, 1.08f, 7f),
        new Vector3(17f, 7.08f, 7f),
        new Vector3(17f, 1.08f, 17f),
        new Vector3(17f, 7.08f, 17f)
    };

    /// <summary>
    /// Fixed text for the in-game book. It is stored as a normal static field, so it can be changed
    /// at runtime.
    /// </summary>
    public static string passageBookContent = "Hey guy, so lucky you are to find here. This damned jail has imprisoned me for exactly twenty years. Fortunately,the jail guards have been bribed by me so that I have chance to dig this passage. But I've never thought that my weakened body can't sustain me to the outside world. Whatever, if you can escape from the jail...";

    /// <summary>
    /// Tag and name arrays are parallel by index. The weapon tags and names are the same strings,
    /// while the armor tags differ from their names.
    /// </summary>
    public static string[] weaponHandbookTagArray = new string[]
    {
        "Sword","Knife","Hammer","Axe","Dagger","Bow"
    };
    public static string[] weaponHandbookNameArray = new string[]
    {
        "Sword","Knife","Hammer","Axe","Dagger","Bow"
    };

    public static string[] armorHandbookTagArray = new string[]
    {
        "Armor1","Armor3"
    };
    public static string[] armorHandbookNameArray = new string[]
    {
        "Cloth Tunic","Plate Mail"
    };

    /// <summary>
    /// The combined arrays hold the six weapon entries followed by the two armor entries, in the
    /// same order as the separate arrays.
    /// </summary>
    public static string[] allHandbookTagArray = new string[]
    {
        "Sword","Knife","Hammer","Axe","Dagger","Bow", "Armor1","Armor3"
    };
    public static string[] allHandbookNameArray = new string[]
    {
        "Sword","Knife","Hammer","Axe","Dagger","Bow", "Cloth Tunic", "Plate Mail"
    };


    /// <summary>
    /// Four fixed phrases, indexed from 0.
    /// </summary>
    public static string[] phraseStr = new string[]
    {
        "Free me Plz!",
        "I will do anything you say.",
        "Don't kill me plz!",
        "Have a shower."
    };



    /// <summary>
    /// The built-in skin names. GetSkinItemInfoByName checks a name against this list, and
    /// GetSkinItemInfo has a matching case for each entry. readonly fixes the array reference only,
    /// not its elements.
    /// </summary>
    public static readonly string[] allSystemSkinNameList = new string[]
    {
        "Skin_1",
        "Skin_2",
        "Skin_3",
        "Skin_4",
        "Skin_5",
        "Skin_6",
        "Skin_7",
        "Skin_8",
        "Skin_9",
        "Skin_10",
        "Skin_11",
        "Skin_12",
        "Skin_13",
        "Skin_14",
        "Skin_15",
        "Skin_16",
        "Skin_17",
        "Skin_18",
        "Skin_19",
        "Skin_20",
        "Skin_21",
        "Skin_22",
        "Skin_23"
    };



    /// <summary>
    /// Looks up the saved skin name through GetSkinItemInfoByName, so that name must contain an
    /// underscore followed by a number.
    /// </summary>
    public static GSkinItemInfo GetCurSettedSkinInfo()
    {
        return GetSkinItemInfoByName(UserdataController.GetCurSkinName());
    }

    /// <summary>
    /// The id is the text after the first underscore, parsed as an int: "Skin_12" gives 12. A name
    /// with no underscore makes splitedstring[1] throw IndexOutOfRangeException, and non-numeric
    /// text makes int.Parse throw FormatException. Both branches pass the same arguments to
    /// GetSkinItemInfo.
    /// </summary>
    public static GSkinItemInfo GetSkinItemInfoByName(string name)
    {
        bool IsCustomSkin = true;
        int id = 0;
        for (int i = 0; i < allSystemSkinNameList.Length; ++i)
        {
            if (allSystemSkinNameList[i] == name)
            {
                IsCustomSkin = false;
                break;
            }
        }

        var splitedstring = name.Split(new char[] { '_' });
        id = int.Parse(splitedstring[1]);

        if (IsCustomSkin)
        {
            return GetSkinItemInfo(name, id);
        }
        else
        {
            return GetSkinItemInfo(name, id);
        }
    }

    /// <summary>
    /// Builds skin info from the name and the given id. The enabled flag comes from ObscuredPrefs
    /// under "SkinEnabled_" plus the name: the default 0 means disabled, and any other value means
    /// enabled.
    /// </summary>
    public static GSkinItemInfo GetSkinItemInfo(string name, int id)
    {
        GSkinItemInfo skinItemInfo = new GSkinItemInfo();
        skinItemInfo.mName = name;

        if(ObscuredPrefs.GetInt("SkinEnabled_" + name,0) == 0)
        {
            skinItemInfo.mIsEnabled = false;
        }
        else
        {
            skinItemInfo.mIsEnabled = true;
        }

        // Each built-in name uses name_1 for the head material and name_2 for both body and hand.
        // Skin_5 alone gets a different display name. The default case sets only the id and
        // display name, leaving the material names unset.
        switch (name)
        {
            case "Skin_1":
                skinItemInfo.mId = id;
                skinItemInfo.mNameDisplay = name;
                skinItemInfo.mHeadMaterialName = "Skin_1_1";
                skinItemInfo.mBodyMaterialName = "Skin_1_2";
                skinItemInfo.mHandMaterialName = "Skin_1_2";
                break;
            case "Skin_2":
                skinItemInfo.mId = id;
                skinItemInfo.mNameDisplay = name;
                skinItemInfo.mHeadMaterialName = "Skin_2_1";
                skinItemInfo.mBodyMaterialName = "Skin_2_2";
                skinItemInfo.mHandMaterialName = "Skin_2_2";
                break;
            case "Skin_3":
                skinItemInfo.mId = id;
                skinItemInfo.mNameDisplay = name;
                skinItemInfo.mHeadMaterialName = "Skin_3_1";
                skinItemInfo.mBodyMaterialName = "Skin_3_2";
                skinItemInfo.mHandMaterialName = "Skin_3_2";
                break;
            case "Skin_4":
                skinItemInfo.mId = id;
                skinItemInfo.mNameDisplay = name;
                skinItemInfo.mHeadMaterialName = "Skin_4_1";
                skinItemInfo.mBodyMaterialName = "Skin_4_2";
                skinItemInfo.mHandMaterialName = "Skin_4_2";
                break;
            case "Skin_5":
                skinItemInfo.mId = id;
                skinItemInfo.mNameDisplay = "Special Forces";
                skinItemInfo.mHeadMaterialName = "Skin_5_1";
                skinItemInfo.mBodyMaterialName = "Skin_5_2";
                skinItemInfo.mHandMaterialName = "Skin_5_2";
                break;
            case "Skin_6":
                skinItemInfo.mId = id;
                skinItemInfo.mNameDisplay = name;
                skinItemInfo.mHeadMaterialName = "Skin_6_1";
                skinItemInfo.mBodyMaterialName = "Skin_6_2";
                skinItemInfo.mHandMaterialName = "Skin_6_2";
                break;
            case "Skin_7":
                skinItemInfo.mId = id;
                skinItemInfo.mNameDisplay = name;
                skinItemInfo.mHeadMaterialName = "Skin_7_1";
                skinItemInfo.mBodyMaterialName = "Skin_7_2";
                skinItemInfo.mHandMaterialName = "Skin_7_2";
                break;
            case "Skin_8":
                skinItemInfo.mId = id;
                skinItemInfo.mNameDisplay = name;
                skinItemInfo.mHeadMaterialName = "Skin_8_1";
                skinItemInfo.mBodyMaterialName = "Skin_8_2";
                skinItemInfo.mHandMaterialName = "Skin_8_2";
                break;
            case "Skin_9":
                skinItemInfo.mId = id;
                skinItemInfo.mNameDisplay = name;
                skinItemInfo.mHeadMaterialName = "Skin_9_1";
                skinItemInfo.mBodyMaterialName = "Skin_9_2";
                skinItemInfo.mHandMaterialName = "Skin_9_2";
                break;
            case "Skin_10":
                skinItemInfo.mId = id;
                skinItemInfo.mNameDisplay = name;
                skinItemInfo.mHeadMaterialName = "Skin_10_1";
                skinItemInfo.mBodyMaterialName = "Skin_10_2";
                skinItemInfo.mHandMaterialName = "Skin_10_2";
                break;
            case "Skin_11":
                skinItemInfo.mId = id;
                skinItemInfo.mNameDisplay = name;
                skinItemInfo.mHeadMaterialName = "Skin_11_1";
                skinItemInfo.mBodyMaterialName = "Skin_11_2";
                skinItemInfo.mHandMaterialName = "Skin_11_2";
                break;
            case "Skin_12":
                skinItemInfo.mId = id;
                skinItemInfo.mNameDisplay = name;
                skinItemInfo.mHeadMaterialName = "Skin_12_1";
                skinItemInfo.mBodyMaterialName = "Skin_12_2";
                skinItemInfo.mHandMaterialName = "Skin_12_2";
                break;
            case "Skin_13":
                skinItemInfo.mId = id;
                skinItemInfo.mNameDisplay = name;
                skinItemInfo.mHeadMaterialName = "Skin_13_1";
                skinItemInfo.mBodyMaterialName = "Skin_13_2";
                skinItemInfo.mHandMaterialName = "Skin_13_2";
                break;
            case "Skin_14":
                skinItemInfo.mId = id;
                skinItemInfo.mNameDisplay = name;
                skinItemInfo.mHeadMaterialName = "Skin_14_1";
                skinItemInfo.mBodyMaterialName = "Skin_14_2";
                skinItemInfo.mHandMaterialName = "Skin_14_2";
                break;
            case "Skin_15":
                skinItemInfo.mId = id;
                skinItemInfo.mNameDisplay = name;
                skinItemInfo.mHeadMaterialName = "Skin_15_1";
                skinItemInfo.mBodyMaterialName = "Skin_15_2";
                skinItemInfo.mHandMaterialName = "Skin_15_2";
                break;
            case "Skin_16":
                skinItemInfo.mId = id;
                skinItemInfo.mNameDisplay = name;
                skinItemInfo.mHeadMaterialName = "Skin_16_1";
                skinItemInfo.mBodyMaterialName = "Skin_16_2";
                skinItemInfo.mHandMaterialName = "Skin_16_2";
                break;
            case "Skin_17":
                skinItemInfo.mId = id;
                skinItemInfo.mNameDisplay = name;
                skinItemInfo.mHeadMaterialName = "Skin_17_1";
                skinItemInfo.mBodyMaterialName = "Skin_17_2";
                skinItemInfo.mHandMaterialName = "Skin_17_2";
                break;
            case "Skin_18":
                skinItemInfo.mId = id;
                skinItemInfo.mNameDisplay = name;
                skinItemInfo.mHeadMaterialName = "Skin_18_1";
                skinItemInfo.mBodyMaterialName = "Skin_18_2";
                skinItemInfo.mHandMaterialName = "Skin_18_2";
                break;
            case "Skin_19":
                skinItemInfo.mId = id;
                skinItemInfo.mNameDisplay = name;
                skinItemInfo.mHeadMaterialName = "Skin_19_1";
                skinItemInfo.mBodyMaterialName = "Skin_19_2";
                skinItemInfo.mHandMaterialName = "Skin_19_2";
                break;
            case "Skin_20":
                skinItemInfo.mId = id;
                skinItemInfo.mNameDisplay = name;
                skinItemInfo.mHeadMaterialName = "Skin_20_1";
                skinItemInfo.mBodyMaterialName = "Skin_20_2";
                skinItemInfo.mHandMaterialName = "Skin_20_2";
                break;
            case "Skin_21":
                skinItemInfo.mId = id;
                skinItemInfo.mNameDisplay = name;
                skinItemInfo.mHeadMaterialName = "Skin_21_1";
                skinItemInfo.mBodyMaterialName = "Skin_21_2";
                skinItemInfo.mHandMaterialName = "Skin_21_2";
                break;
            case "Skin_22":
                skinItemInfo.mId = id;
                skinItemInfo.mNameDisplay = name;
                skinItemInfo.mHeadMaterialName = "Skin_22_1";
                skinItemInfo.mBodyMaterialName = "Skin_22_2";
                skinItemInfo.mHandMaterialName = "Skin_22_2";
                break;
            case "Skin_23":
                skinItemInfo.mId = id;
                skinItemInfo.mNameDisplay = name;
                skinItemInfo.mHeadMaterialName = "Skin_23_1";
                skinItemInfo.mBodyMaterialName = "Skin_23_2";
                skinItemInfo.mHandMaterialName = "Skin_23_2";
                break;
            default:
                skinItemInfo.mId = id;
                skinItemInfo.mNameDisplay = name;
                break;
        }
        return skinItemInfo;
    }


    /// <summary>
    /// A mutable static field, so its value can be changed at runtime, unlike the const fields
    /// above.
    /// </summary>
    public static int taskTotalNum = 9;
}
