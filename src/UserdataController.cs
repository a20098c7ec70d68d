/*
 * Wraps saved user settings and counters behind static getters and setters, most of which read or
 * write one ObscuredPrefs or PlayerPrefs key, so no instance state is kept between calls. Booleans
 * are mostly stored as int 1 or 0 and read as true only for 1. Each getter passes a default that
 * applies until its key is first written. Keys built from GameVersionController.gameVersion are
 * per version, so a new version string starts them over at their defaults. Item, bag and shop
 * counts all share the tag + "_ItemNum" key, while handbook and warehouse counts use their own
 * suffixes.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class UserdataController : MonoBehaviour {


    //-------------------------1 game first play check------------------------------
    #region 1 game first play check,2 first play per version check,3.is need rate current version tip
    //----------------------------------------------------------------------------------
    public static bool GetFirstPlay()
    {
        // With nothing stored, the default 1 makes this true, so a fresh install counts as a first
        // play until SetFirstPlay(false) writes 0.
        if (((ObscuredInt)ObscuredPrefs.GetInt("FirstPlayAllVersion", 1)) == 1)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public static void SetFirstPlay(bool isFirst)
    {
        ObscuredPrefs.SetInt("FirstPlayAllVersion", isFirst ? 1 : 0);
    }

    //---------------------------------------
    public static bool GetFirstPlayCurVersion()
    {

        // The key carries the version string, so with gameVersion "2_2_2" it is "FirstPlay_2_2_2".
        // Changing that string makes this read its default 1, which is true, again.
        if (((ObscuredInt)ObscuredPrefs.GetInt("FirstPlay_" + GameVersionController.gameVersion, 1)) == 1)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    //第一次玩设置为false，游戏版本更新设置为true
    public static void SetFirstPlayCurVersion(bool isFirst)
    {
        ObscuredPrefs.SetInt("FirstPlay_" + GameVersionController.gameVersion, isFirst ? 1 : 0);
    }

    //------------------------------
    public static bool GetNeedRateCurVersionTip()
    {
        // This flag is per version like the first-play flag, and it reads true until something
        // writes 0 for the current version.
        if (((ObscuredInt)ObscuredPrefs.GetInt("NeedRateCurVersionTip_" + GameVersionController.gameVersion, 1)) == 1)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    public static void SetNeedRateCurVersionTip(bool isNeed)
    {
        ObscuredPrefs.SetInt("NeedRateCurVersionTip_" + GameVersionController.gameVersion, isNeed ? 1 : 0);
    }

    public static void SetEnterHomeTimesCurVersion(int num)
    {
        // Stores the count as given, so callers must read it, add to it and write it back
        // themselves.
        ObscuredPrefs.SetInt("EnterHomeTimesCurVersion_" + GameVersionController.gameVersion, num);
    }

    public static int GetEnterHomeTimesCurVersion()
    {
        // Starts at 0 for each new version string.
        return (ObscuredInt)(ObscuredPrefs.GetInt("EnterHomeTimesCurVersion_" + GameVersionController.gameVersion, 0));
    }


    //------------5 what version
    public static bool GetLatestVersionTag()
    {
        return true;
    }
    public static void SetLatestVersionTag()
    {
        ObscuredPrefs.SetInt("LatestVersionTag_" + GameVersionController.gameVersion, 1);
    }


    public static bool HasRecommendAppTag()
    {
        // The default is 0, so this is false until SetRecommendAppTag has run under the current
        // version string. Nothing in this class writes 0 back.
        if (((ObscuredInt)ObscuredPrefs.GetInt("RecommendAppTag_" + GameVersionController.gameVersion, 0)).Equals(1))
        {
            return true;
        }

        return false;
    }
    public static void SetRecommendAppTag()
    {
        ObscuredPrefs.SetInt("RecommendAppTag_" + GameVersionController.gameVersion, 1);
    }
    #endregion


    //-------------------------2 game userdate manage------------------------------
    #region 1.Username,2.Coin,3.CurUsingSkinName,4.use or equip item
    //----------------------------------------------------------------------------------
    public static void SetUsername(string name)
    {
        ObscuredPrefs.SetString("Username", name);
    }
    public static string GetUsername()
    {
        // Returns the literal "empty" when no name is stored, not an empty string, so callers
        // testing for a missing name must compare against "empty".
        return ObscuredPrefs.GetString("Username", "empty");
    }
    public static void SetCoin(int num)
    {
        // Negative values return early, so this method never stores a negative balance.
        if (num < 0)
        {
            return;
        }
        ObscuredPrefs.SetInt("Coin", num);
    }
    public static int GetCoin()
    {
        return (ObscuredInt)(ObscuredPrefs.GetInt("Coin", 0));
    }
    public static void AddCoin(int num)
    {
        if (num < 0)
        {
            return;
        }
        // Reads the current balance and writes the sum. A negative amount returns early and leaves
        // the balance unchanged.
        ObscuredPrefs.SetInt("Coin", UserdataController.GetCoin() + num);
    }
    public static void SubCoin(int num)
    {
        if (num < 0)
        {
            return;
        }
        // Spending more than the balance clamps to zero: with 30 coins, SubCoin(50) stores 0 and
        // SubCoin(20) stores 10.
        if (num <= UserdataController.GetCoin())
        {
            ObscuredPrefs.SetInt("Coin", UserdataController.GetCoin() - num);
        }
        else
        {
            ObscuredPrefs.SetInt("Coin", 0);
        }
    }

    //----------------------------------

    public static void SetCurSkinName(string name)
    {
        ObscuredPrefs.SetString("CurUsingSkinName", name);
    }
    public static string GetCurSkinName()
    {
        string tmpName = ObscuredPrefs.GetString("CurUsingSkinName", string.Empty);

        if (tmpName == string.Empty)
        {
            // Random.Range with ints excludes the upper bound, so it gives 1 to 999. Values 501 to
            // 999 pick Skin_1 and 1 to 500 pick Skin_2. Storing the pick makes later calls return
            // the same skin.
            tmpName = Random.Range(1, 1000) > 500 ? "Skin_1" : "Skin_2";
            SetCurSkinName(tmpName);
        }
        return tmpName;
    }



    //------------------------Handbook-------------------------------
    //--------------------odject of how many for each

    public static void SetHandbookEnabled(string key, bool isEnabled)
    {
        ObscuredPrefs.SetInt(key + "_HandbookIsEnabled", isEnabled ? 1 : 0);                     //isEnabled=false when num<=0
    }
    public static bool GetHandbookEnabled(string key)
    {
        // The default is 0, so a key that was never written reads as disabled.
        return ((ObscuredInt)ObscuredPrefs.GetInt(key + "_HandbookIsEnabled", 0)).Equals(1);
    }

    public static void SetHandbookNum(string key, int num)
    {
        ObscuredPrefs.SetInt(key + "_HandbookNum", num);
    }
    public static int GetHandbookNum(string key)
    {
        return (ObscuredInt)(ObscuredPrefs.GetInt(key + "_HandbookNum", 0));
    }

    public static void AddHandbookNum(string key, int num)
    {
        // Adds with no sign check, so a negative num lowers the count.
        ObscuredPrefs.SetInt(key + "_HandbookNum", (num + GetHandbookNum(key)));
    }

    public static void SubHandbookNum(string key, int num)
    {
        // Writes the plain difference with no floor, unlike SubItemNum, so the stored count can
        // drop below zero.
        ObscuredPrefs.SetInt(key + "_HandbookNum", (GetHandbookNum(key) - num));
    }



    //----------
    public static void SetCurWeaponTag(string tag)
    {
        ObscuredPrefs.SetString("CurUsingWeaponTag", tag);
    }
    public static string GetCurWeaponTag()
    {
        // An empty string means no weapon tag has been saved.
        return ObscuredPrefs.GetString("CurUsingWeaponTag", string.Empty);
    }



    public static bool GetHasEquipGloves()
    {
        // The default is 0, so gloves read as not equipped until set.
        if (((ObscuredInt)(ObscuredPrefs.GetInt("HasEquipGloves", 0))) == 1)
        {
            return true;
        }
        else
        {
            return false;
        }

    }
    public static void SetHasEquipGloves(bool hasEquip)
    {
        ObscuredPrefs.SetInt("HasEquipGloves", hasEquip ? 1 : 0);
    }



    public static void SetCurArmorTag(string tag)
    {
        ObscuredPrefs.SetString("CurEquipArmorTag", tag);
    }
    public static string GetCurArmorTag()
    {
        // An empty string means no armor tag has been saved.
        return ObscuredPrefs.GetString("CurEquipArmorTag", string.Empty);
    }


    //------------------------------
    public static void SetItemEnableStaus(string tag, bool isEnable)
    {
        ObscuredPrefs.SetInt("ItemEnableStaus_" + tag, isEnable ? 1 : 0);                     //isEnable=false when num<=0
    }
    public static bool GetItemEnableStaus(string tag)
    {
        // The default is 0, so an item tag that was never written reads as disabled.
        if (((ObscuredInt)ObscuredPrefs.GetInt("ItemEnableStaus_" + tag, 0)) == 1)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    //------------------------
    //--------------------odject of how many for each
    public static void SetItemNum(string tag, int num)
    {
        // The key is the tag followed by "_ItemNum". The bag and shop methods below write this
        // same key, so all three views of a tag's count stay identical.
        ObscuredPrefs.SetInt(tag + "_ItemNum", num);
    }
    public static int GetItemNum(string tag)
    {
        return (ObscuredInt)(ObscuredPrefs.GetInt(tag + "_ItemNum", 0));
    }
    public static void AddItemNum(string itemTag, int num)
    {
        if (num < 0)
        {
            return;
        }

        // Negative amounts return early and leave the count unchanged.
        SetItemNum(itemTag, (GetItemNum(itemTag) + num));
    }
    public static void SubItemNum(string itemTag, int num)
    {
        if (num < 0)
        {
            return;
        }
        // Removing more than is held clamps to zero: with 2 held, SubItemNum(tag, 5) stores 0.
        if (num <= GetItemNum(itemTag))
        {
            SetItemNum(itemTag, (GetItemNum(itemTag) - num));
        }
        else
        {
            SetItemNum(itemTag, 0);
        }
    }




    //------------------------bag-------------------------------
    public static void SetBagItemNum(string tag, int num)
    {
        // Bag counts are stored as item counts, so SetBagItemNum and SetItemNum on the same tag
        // overwrite each other.
        SetItemNum(tag, num);
    }
    public static int GetBagItemNum(string tag)
    {
        return GetItemNum(tag);
    }

    public static void AddBagItemNum(string tag, int num)
    {
        // Inherits AddItemNum's early return on negative amounts.
        AddItemNum(tag, num);
    }

    public static void SubBagItemNum(string tag, int num)
    {
        // Inherits SubItemNum's negative check and its clamp at zero.
        SubItemNum(tag, num);
    }



    //----------------------------warehouse--------------------------
    public static void SetWarehouseItemNum(string key, int num)
    {
        // Warehouse counts use a separate "_WarehouseNum" key and do not touch the item counts.
        ObscuredPrefs.SetInt(key + "_WarehouseNum", num);
    }

    public static void AddWarehouseItemNum(string key, int num)
    {
        // There is no sign check, so a negative num lowers the count.
        ObscuredPrefs.SetInt(key + "_WarehouseNum", (UserdataController.GetWarehouseItemNum(key) + num));
    }

    public static void SubWarehouseItemNum(string key, int num)
    {
        // The result is not clamped, so it can go negative when num exceeds the stored count.
        ObscuredPrefs.SetInt(key + "_WarehouseNum", (UserdataController.GetWarehouseItemNum(key) - num));
    }

    public static int GetWarehouseItemNum(string key)
    {
        return (ObscuredInt)(ObscuredPrefs.GetInt(key + "_WarehouseNum", 0));
    }


    //-------------------------ShopItemNum-------------------------------

    //--------------------odject of how many for each
    public static int GetShopItemNum(string tag)
    {
        // The shop's counts are the item counts, as the Set, Add and Sub methods below write them.
        return GetItemNum(tag);
    }
    public static void SetShopItemNum(string tag, int num)
    {
        // Writes the shared item count for the tag.
        SetItemNum(tag, num);
    }

    public static void AddShopItemNum(string tag, int num)
    {
        AddItemNum(tag, num);
    }

    public static void SubShopItemNum(string tag, int num)
    {
        SubItemNum(tag, num);
    }

    public static void DisableShopItem(string key)
    {
        // Writes 0 under key + "_ShopItemEnabled", a flag kept apart from the ItemEnableStaus_
        // flags.
        ObscuredPrefs.SetInt(key + "_ShopItemEnabled", 0);
    }
    public static void EnableShopItem(string key)
    {
        ObscuredPrefs.SetInt(key + "_ShopItemEnabled", 1);
    }
    public static bool GetShopItemEnableStaus(string key)
    {
        // The default is 0, so a shop item reads as disabled until EnableShopItem writes 1.
        return ((ObscuredInt)ObscuredPrefs.GetInt(key + "_ShopItemEnabled", 0)).Equals(1);
    }




    //--------------------------
    public static void SetUserALLSkin(string key)
    {
        // Appends the key and a trailing ';' to the stored list with no duplicate check. Starting
        // from the default list, SetUserALLSkin("Skin_3") stores "Skin_1;Skin_2;Skin_3;".
        string tmpString = UserdataController.GetUserAllSkin() + key + ";";
        ObscuredPrefs.SetString("AllSkin", tmpString);
    }
    public static string GetUserAllSkin()
    {
        // With nothing stored, the list is "Skin_1;Skin_2;", the two skins GetCurSkinName may
        // pick.
        return ObscuredPrefs.GetString("AllSkin", "Skin_1;Skin_2;");
    }

    //---------------------rune----------------
    #region RunSkill
    public static bool GetRuneWeaponMasterEnabled()
    {
        return ((ObscuredInt)ObscuredPrefs.GetInt("RuneWeaponMasterEnabled", 0)).Equals(1);
    }

    public static void SetRuneWeaponMasterEnabled()
    {
        // This only ever writes 1, and no method here writes 0 back.
        ObscuredPrefs.SetInt("RuneWeaponMasterEnabled", 1);
    }

    public static bool GetRuneArmorMasterEnabled()
    {
        return ((ObscuredInt)ObscuredPrefs.GetInt("RuneArmorMasterEnabled", 0)).Equals(1);
    }

    public static void SetRuneArmorMasterEnabled()
    {
        // Like the weapon rune, this only ever writes 1.
        ObscuredPrefs.SetInt("RuneArmorMasterEnabled", 1);
    }

    #endregion
    #endregion


    //-------------------------3lobby Setting-------------------------------
    #region lobby set
    //----------------------------------------------------------------------------------
    public static void SetDefaultServer(int sever)
    {
        // Stored as a plain int, which GetDefaultServer casts to JBServerRegion.
        ObscuredPrefs.SetInt("Lobby_DefaultSever", sever);
    }
    public static JBServerRegion GetDefaultServer()
    {
        // With nothing stored, this returns 255 cast to JBServerRegion. An enum cast does not
        // check that the value is a defined member.
        return (JBServerRegion)(ObscuredPrefs.GetInt("Lobby_DefaultSever", 255));
    }
    public static void SetRoomPlayerNum(int playerNum)
    {
        ObscuredPrefs.SetInt("Lobby_RoomPlayerNum", playerNum);
    }
    public static int GetRoomPlayerNum()
    {
        // Defaults to 10 until set.
        return (ObscuredInt)(ObscuredPrefs.GetInt("Lobby_RoomPlayerNum", 10));
    }
    public static void SetDefaultRoomTime(int time)
    {
        ObscuredPrefs.SetInt("Lobby_DefaultRoomTime", time);
    }
    public static int GetDefaultRoomTime()
    {
        // Defaults to 1800 until set.
        return (ObscuredInt)(ObscuredPrefs.GetInt("Lobby_DefaultRoomTime", 1800));
    }
    public static void SetDefaultRoomName(string roomname)
    {
        ObscuredPrefs.SetString("Lobby_DefaultRoomName", roomname);
    }
    public static string GetDefaultRoomName()
    {
        // The random fallback is not saved, so until SetDefaultRoomName runs each call may return
        // a different name. The name ranges from "Room1000" to "Room99999" because the int upper
        // bound is exclusive.
        return ObscuredPrefs.GetString("Lobby_DefaultRoomName", ("Room" + UnityEngine.Random.Range(1000, 100000)));
    }

    //--------------------------------------------
    public static void SetMusic(bool isOn)
    {
        ObscuredPrefs.SetInt("Setting_Music", (isOn ? 1 : 0));
    }
    public static bool GetMusic()
    {
        // The default is 1, so music is on until turned off.
        if (((ObscuredInt)(ObscuredPrefs.GetInt("Setting_Music", 1))) == 1)
        {
            return true;
        }
        else
        {
            return false;
        }
    }


    //--------------------------------------
    public static void SetSoundFx(bool isOn)
    {
        ObscuredPrefs.SetInt("Setting_SoundFx", (isOn ? 1 : 0));
    }
    public static bool GetSoundFx()
    {
        // The default is 1, so sound effects are on until turned off.
        if (((ObscuredInt)(ObscuredPrefs.GetInt("Setting_SoundFx", 1))) == 1)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    //----------------------------
    public static void SetFirstView(bool isFirst)
    {
        ObscuredPrefs.SetInt("Setting_FirstView", (isFirst ? 1 : 0));
    }
    public static bool GetFirstView()
    {
        // The default is 1, so first view is on until turned off.
        if (((ObscuredInt)(ObscuredPrefs.GetInt("Setting_FirstView", 1))) == 1)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    #endregion


    //--------------------------------Home-------------------------
    #region Homet
    public static void SetIsFreeCoins(bool isfreecoins)
    {
        // Stored with ObscuredPrefs.SetBool rather than as a 1/0 int, so it must be read back
        // through GetIsFreeCoins.
        ObscuredPrefs.SetBool("Home_IsFreeCoins", isfreecoins);
    }
    public static bool GetIsFreeCoins()
    {
        return ObscuredPrefs.GetBool("Home_IsFreeCoins", false);
    }
    public static void AddHomeRewardVideoCount()
    {
        // Each call reads the count, adds one and writes it back, starting from 0.
        ObscuredPrefs.SetInt("Home_RewardVideoCount", UserdataController.GetHomeRewardVideoCount() + 1);
    }
    public static void SetHomeRewardVideoCount(int count)
    {
        ObscuredPrefs.SetInt("Home_RewardVideoCount", count);
    }
    public static int GetHomeRewardVideoCount()
    {
        return ObscuredPrefs.GetInt("Home_RewardVideoCount", 0);
    }
    #endregion


    //--------------------------------black market-------------------------
    #region black market t
    public static void SetMysteryRefreshIndex(int index)
    {
        ObscuredPrefs.SetInt("Mystery_Refresh_Index", index);
    }
    public static int GetMysteryRefreshIndex()
    {
        // The default is 0 until an index is stored.
        return ObscuredPrefs.GetInt("Mystery_Refresh_Index", 0);
    }
    #endregion
    //------------------------------------Mystery--------------------------------------------
    #region
    public static void SetMysteryRefreshLastResult(string resultStr)
    {
        ObscuredPrefs.SetString("MysteryRefreshLastResult", resultStr);
    }
    public static string GetMysteryRefreshLastResult()
    {
        return ObscuredPrefs.GetString("MysteryRefreshLastResult", string.Empty);                           //empty result
    }
    #endregion
    //--------------------------------black market-------------------------
    #region secene name
    public static void SetSceneNameToGo(string sceneName)
    {
        ObscuredPrefs.SetString("SceneNameToGo", sceneName);
    }
    public static string GetSceneNameToGo()
    {
        // Defaults to "UIHome" when no scene has been stored.
        return ObscuredPrefs.GetString("SceneNameToGo", "UIHome");
    }
    #endregion


    //---------------------------------in game------------------------

    #region quick phrase
    public static void SetQuickPhrase(string content, int index)
    {
        ObscuredPrefs.SetString("QuickPhrase_" + index, content);
    }
    public static string GetQuickPhrase(int index)
    {
        // The default GameDataKit.phraseStr[index] is evaluated before the lookup, even when a
        // phrase is stored, so index must be valid for that array.
        return ObscuredPrefs.GetString("QuickPhrase_" + index, GameDataKit.phraseStr[index]);
    }
    #endregion


    //-----------------------------------------------------------------------------
    #region kamcord
    // Kamcord - Enable Kamcord recording/streaming
    public static void SetKamcordUsable(bool isUsable)
    {
        ObscuredPrefs.SetInt("KamcordUsable", (isUsable ? 1 : 0));
    }
    public static bool GetKamcordUsable()
    {
        // The default is 1, so recording reads as usable until set to false.
        return (((ObscuredInt)(ObscuredPrefs.GetInt("KamcordUsable", 1))).Equals(1));
    }
    #endregion
    #region Skin
    //--skind enable
    public static bool EnableSkin(string name)
    {
        bool success = true;

        // Writes 1 under "SkinEnabled_" + name, and the method then returns true.
        ObscuredPrefs.SetInt("SkinEnabled_" + name, 1);
        return success;
    }
    public static void DisableSkin(string name)
    {
        ObscuredPrefs.SetInt("SkinEnabled_" + name, 0);
    }
    #region color palette

    // Stores current focused color into PlayerPrefs
    public static void SetCurPaletteColor(Color32 color)
    {
        // Stores the color as text through ColorToString, so (0, 0, 255, 255) is saved as
        // "0_0_255_255".
        PlayerPrefs.SetString("UICurPaletteColor", ColorToString(color));
    }

    // Gets current focused color from PlayerPrefs
    public static Color32 GetCurPaletteColor()
    {
        // The default "0_0_255_255" parses to r 0, g 0, b 255 and a 255.
        string paletteString = PlayerPrefs.GetString("UICurPaletteColor", "0_0_255_255");
        return StringToColor(paletteString);
    }

    // Stores saved palette color under index to PlayerPrefs
    public static void SetSavedColor(Color32 color, int index)
    {
        PlayerPrefs.SetString("UISavedColor_" + index, ColorToString(color));
    }

    // Gets saved palette color under index from PlayerPrefs
    public static Color32 GetSavedColor(int index)
    {
        Color32 tColor = new Color32();
        // Each index has its own key, so index 3 uses "UISavedColor_3". An unsaved slot returns
        // 251, 249, 249, 255.
        string colorString = PlayerPrefs.GetString("UISavedColor_" + index, "251_249_249_255");
        tColor = StringToColor(colorString);
        return tColor;
    }
    //------------------private-----
    private static string ColorToString(Color32 color)
    {
        // Joins the four byte channels with '_', the format StringToColor splits on, so
        // Color32(251, 249, 249, 255) becomes "251_249_249_255".
        return (color.r + "_" + color.g + "_" + color.b + "_" + color.a);
    }

    public static Color32 StringToColor(string colorString)
    {
        Color32 tColor = new Color32();
        // Expects the r_g_b_a layout. Fewer than four parts throws IndexOutOfRangeException, a
        // non-numeric part or one above 255 makes byte.Parse throw, and parts past the fourth are
        // ignored.
        string[] tempStr = colorString.Split('_');
        tColor.r = byte.Parse(tempStr[0]);
        tColor.g = byte.Parse(tempStr[1]);
        tColor.b = byte.Parse(tempStr[2]);
        tColor.a = byte.Parse(tempStr[3]);
        return tColor;
    }
    #endregion
    #endregion




    //---------------------------------------for new home--------------------------------------------
    #region NEW HOME
    public static bool GetFromSkinEditorSceneToHome()
    {
        // The default is 0, so this is false until set.
        return ((ObscuredInt)(ObscuredPrefs.GetInt("FromSkinEditorSceneToHome", 0))).Equals(1);
    }
    public static void SetFromSkinEditorSceneToHome(bool isFromSkinEditor)
    {
        ObscuredPrefs.SetInt("FromSkinEditorSceneToHome", isFromSkinEditor ? 1 : 0);
    }
    //--------
    public static bool GetFirstPlaySkinEditorScene()
    {

        // The default is 1, so the skin editor counts as first played until
        // SetFirstPlaySkinEditorScene(false) runs.
        return (ObscuredInt)ObscuredPrefs.GetInt("FirstPlaySkinEditorSceneAllVersion", 1) == 1;

    }
    public static void SetFirstPlaySkinEditorScene(bool isFirst)
    {
        ObscuredPrefs.SetInt("FirstPlaySkinEditorSceneAllVersion", isFirst ? 1 : 0);
    }
    #endregion
    //---------------------------------------for admob and unity ad and unity analytics--------------------------
    #region ADMOB UNITY AN
    public static void SetAdMob(bool needWork)
    {
        ObscuredPrefs.SetInt("AaddMmoobb", needWork == true ? 1 : 0);
    }
    public static bool GetAdMob()
    {

        // The default is 1, so this reads true until SetAdMob(false) writes 0.
        return ((ObscuredInt)(ObscuredPrefs.GetInt("AaddMmoobb", 1))).Equals(1);

    }
    #endregion



    //---------------------------------------for skin master enabled ,skin master is from googlesheet--------------------------------------------
    #region SKIN MASTER
    public static void SetSkinMasterEnableStaus(bool needWork)
    {
        ObscuredPrefs.SetInt("SkinMasterEnableStaus", needWork == true ? 1 : 0);
    }
    public static bool GetSkinMasterEnableStaus()
    {
        // The default is 0, so this is off until SetSkinMasterEnableStaus(true) runs.
        return ((ObscuredInt)(ObscuredPrefs.GetInt("SkinMasterEnableStaus", 0))).Equals(1);
    }
    #endregion
    //---------------------------------------for everplay support--------------------------------------------
    #region Everyplay SUPPORT
    public static void SetEveryplaySupport(bool isSupport)
    {
        ObscuredPrefs.SetInt("EveryplaySupport", isSupport ? 1 : 0);
    }
    public static bool GetEveryplaySupport()
    {
        // The default is 0, so this is unsupported until set.
        return ((ObscuredInt)(ObscuredPrefs.GetInt("EveryplaySupport", 0))).Equals(1);
    }
    #endregion
    //---------------------------------------for free 720 face camera--------------------------------------------
    #region FACE CAMERA
    public static void SetFaceCamera(bool needOpen)
    {
        ObscuredPrefs.SetInt("FaceCamera", needOpen ? 1 : 0);
    }
    public static bool GetFaceCamera()
    {
        // The default is 0, so the face camera is closed until set.
        return ((ObscuredInt)(ObscuredPrefs.GetInt("FaceCamera", 0))).Equals(1);
    }
    #endregion

    //---------------------------------------for first version update game saved its current version--------------------------------------------
    #region FIRST VERSION
    public static string GetFirstUseVersion()
    {
        // An empty string means SetFirstUseVersion has never run.
        return ObscuredPrefs.GetString("FirstUseVersion", string.Empty);
    }
    public static void SetFirstUseVersion()
    {
        // Stores appStoreGameVersion, not gameVersion.
        ObscuredPrefs.SetString("FirstUseVersion", GameVersionController.appStoreGameVersion);
    }
    #endregion

    //is Show App in use
    #region is Show App
    public static void SetIsShowApp()
    {
        // SetIsShowApp and SetIsCloseApp write 1 and 0 to the same PlayerPrefs key that IsShowApp
        // reads. That key defaults to 0, which reads as false.
        PlayerPrefs.SetInt("IsShowApp_", 1);
    }
    public static void SetIsCloseApp()
    {
        PlayerPrefs.SetInt("IsShowApp_", 0);
    }
    public static bool IsShowApp()
    {
        return (PlayerPrefs.GetInt("IsShowApp_", 0)).Equals(1);
    }
    #endregion

    ///////////////
    #region GDPR
    public static string GetGDPRVersion()
    {
        // Returns "v0.0.0" when no version has been stored.
        return PlayerPrefs.GetString("GDPRVersion", "v0.0.0");
    }
    public static void SetGDPRVersion(string versionArg)
    {
        PlayerPrefs.SetString("GDPRVersion", versionArg);
    }

    public static bool GetGDPRToggleStatus()
    {
        // The default is 0, so the toggle reads as off until set.
        return PlayerPrefs.GetInt("GDPRToggleStatus", 0).Equals(1);
    }
    public static void SetGDPRToggleStatus(bool gDPRToggleStatusArg)
    {
        PlayerPrefs.SetInt("GDPRToggleStatus", gDPRToggleStatusArg ? 1 : 0);
    }

    #endregion
}
