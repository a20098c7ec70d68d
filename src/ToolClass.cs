/*
 * Static UI and text helpers: attaching EventTrigger callbacks, copying public fields into
 * same-named properties by reflection, masking listed words, formatting seconds as mm:ss,
 * validating and truncating input, building rich-text color tags and colors, loading a scene
 * through a loading scene, renaming four sword items, and reading or setting single bits of a
 * byte. The helpers are independent, except that FilterString uses MyReplace and
 * CheckIllegalCharacter rejects the *** marker that FilterString inserts.
 */
using UnityEngine.EventSystems;
using UnityEngine.Events;
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.UI;

public class ToolClass : MonoBehaviour
{
    public ToolClass()
    {

    }
    
    /// <summary>
    /// 屏蔽字
    /// </summary>
    private const string dirtyWord = "fuck@dick@cock@prick@ass@pussy@bitch@suck@sex@cuss@abuse@balls@drug@porn@pee@shit@whore@tit@punk@wanker@gay@fag";

    #region 添加触发器
    /// <summary>
    /// 添加触发
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="eventTriggerType"></param>
    /// <param name="actionName"></param>
    public static void AddTriggerEvent(GameObject obj, EventTriggerType eventTriggerType, UnityAction<BaseEventData> actionName)
    {
        // Reuses the object's EventTrigger or adds one, and creates its list if that is null.
        EventTrigger trigger = obj.transform.gameObject.GetComponent<EventTrigger>();
        if (trigger == null)
        {
            trigger = obj.transform.gameObject.AddComponent<EventTrigger>();
        }

        if (trigger.triggers == null)
        {
            trigger.triggers = new List<EventTrigger.Entry>();
        }

        // Each call appends a new entry, so calling twice for the same event type makes the action
        // run twice.
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = eventTriggerType;
        entry.callback = new EventTrigger.TriggerEvent();
        entry.callback.AddListener(new UnityAction<BaseEventData>(actionName));
        trigger.triggers.Add(entry);
    }

    #endregion
    #region 对象属性拷贝
    /// <summary>
    /// 对象的属性拷贝(复制属性值)
    /// </summary>
    /// <param name="origin"></param>
    /// <param name="target"></param>
    public static void CopyValue(object origin, object target)
    {
        // Pairs each public field of origin with each writable public property of target by exact
        // name; fields with no match are skipped, and SetValue throws if the value's type does not
        // fit the property.
        PropertyInfo[] iPropertyInfos_t = target.GetType().GetProperties();
        FieldInfo[] iFieldInfo_s = origin.GetType().GetFields();
        for (int i = 0; i < iFieldInfo_s.Length; i++)
        {
            for (int j = 0; j < iPropertyInfos_t.Length; j++)
            {
                if (iFieldInfo_s[i].Name == iPropertyInfos_t[j].Name && iPropertyInfos_t[j].CanWrite)
                {
                    iPropertyInfos_t[j].SetValue(target, iFieldInfo_s[i].GetValue(origin), null);
                }
            }
        }
    }
    #endregion
    #region 屏蔽词替换特殊字符
    /// <summary>
    /// 将每个屏蔽字替换为***
    /// </summary>
    /// <param name="strRe"></param>
    /// <param name="strTo"></param>
    /// <returns></returns>
    static string MyReplace(string strSource, string strRe, string strTo)
    {
        string strLow = strSource.ToLower();
        string strReLow = strRe.ToLower();
        // The search runs on lowercased copies, so matching ignores case while the kept text stays
        // in its original case.
        int start = strLow.IndexOf(strReLow);
        if (start != -1)
        {
            // Recurses on the text after the match, so replaced text is never rescanned; e.g.
            // Grass Class with ass becomes Gr*** Cl***.
            strSource = strSource.Substring(0, start) + strTo + MyReplace(strSource.Substring(start + strRe.Length), strRe, strTo);
        }

        return (strSource);
    }

    /// <summary>
    /// 过滤屏蔽词
    /// </summary>
    /// <param name="orStr"></param>
    /// <returns></returns>
    public static string FilterString(string orStr)
    {
        string[] dirtyWords = dirtyWord.Split('@');//根据@分割   
        //将每个屏蔽词替换为'***'   
        string replaceStr = orStr;

        for (int i = 0; i < dirtyWords.Length; i++)
        {
            replaceStr = MyReplace(replaceStr, dirtyWords[i], "***");
        }

        return replaceStr;
    }
    #endregion

    #region 解析时间
    /// <summary>
    /// 解析时间成 01：00 这样的样式
    /// </summary>
    /// <param name="t"></param>
    /// <returns></returns>
    public static string ParseTimeSeconds(int t)
    {
        string tString = string.Empty;

        // Hours are dropped by % 3600; e.g. 3725 gives 125 / 60 = 2 minutes and 5 seconds, so
        // 02:05.
        short m = Convert.ToInt16(t % 3600 / 60);
        short s = Convert.ToInt16(t % 3600 % 60);

        if (m < 10)
        {
            tString += "0" + m.ToString();
        }
        else
        {
            tString += m.ToString();
        }

        if (s < 10)
        {
            tString += ":0" + s.ToString();
        }
        else
        {
            tString += ":" + s.ToString();
        }

        return tString;
    }
    #endregion

    #region 检查输入是否非法
    /// <summary>
    /// 检查输入是否非法
    /// </summary>
    /// <param name="inputString"></param>
    /// <returns></returns>
    public static bool CheckIllegalCharacter(string inputString)
    {

        bool isFit = true;

        // Returns false for text holding ***, text starting with a space, or empty text; a null
        // string throws at Contains.
        if (inputString.Contains("***"))
        {
            isFit = false;
        }

        if (inputString.StartsWith(" "))
        {
            isFit = false;
        }

        if (inputString == String.Empty)
        {
            isFit = false;
        }

        return isFit;
    }
    #endregion

    #region 给字符串加颜色
    /// <summary>
    /// 给字符串加颜色
    /// </summary>
    /// <param name="content">你想要加颜色的字符串</param>
    /// <param name="colorCode">颜色码</param>
    /// <returns>返回加上颜色的富文本字符串</returns>
    public static string ColorString(string content, string colorCode)
    {
        // Wraps content in a Unity rich-text color tag, e.g. Win with #ff0000 gives
        // <color=#ff0000>Win</color>.
        return "<color=" + colorCode + ">" + content + "</color>";
    }
    #endregion

    #region 使用rgb来设定Color
    /// <summary>
    /// 使用RGB来设定Color
    /// </summary>
    /// <param name="r"></param>
    /// <param name="g"></param>
    /// <param name="b"></param>
    /// <returns></returns>
    public static UnityEngine.Color ColorWithRgb(int r, int g, int b)
    {
        // Scales 0–255 channels to 0–1 with alpha 1, e.g. 255, 128, 0 gives about (1, 0.502, 0).
        return new UnityEngine.Color(r / 255.0f, g / 255.0f, b / 255.0f);
    }
    #endregion

    #region 跳转场景
    /// <summary>
    /// 跳转场景
    /// </summary>
    /// <param name="toScene"></param>
    public static void LoadLevel(string toScene)
    {
        // The destination is stored before UILoadingScene is opened, since this method passes the
        // target only through UserdataController.
        UserdataController.SetSceneNameToGo(toScene);
        Application.LoadLevel("UILoadingScene");
    }
    #endregion

    #region 字符串的长度限制显示
    /// <summary>
    /// 字符串的长度限制显示
    /// </summary>
    /// <param name="content"></param>
    /// <param name="maxLength"></param>
    /// <returns></returns>
    public static string StringLengthLimited(string content, int maxLength)
    {
        string result = string.Empty;
        if (content != string.Empty && content != null)
        {
            if (content.Length > maxLength)
            {
                // Null or empty input returns an empty string; otherwise this keeps maxLength - 3
                // characters plus ..., so Hello World with 8 gives Hello.... A maxLength below 3
                // makes Remove throw.
                result = content.Remove(maxLength - 3, content.Length - (maxLength - 3)) + "...";
            }
            else
            {
                result = content;
            }
        }
        return result;
    }
    #endregion

    #region 装备图标替换
    /// <summary>
    /// 换掉剑的图片名字.
    /// </summary>
    /// <param name="logoName"></param>
    /// <returns></returns>
    public static string SantaItemName(string logoName)
    {
        string itemLog = logoName;

        // Only while the Christmas Pack shop item is enabled do the four sword names get the _1
        // suffix; e.g. Long Sword becomes Long Sword_1, and other names pass through.
        if (UserdataController.GetShopItemEnableStaus("Christmas Pack"))
        {
            if (logoName == "Long Sword" || logoName == "Broad Sword" || logoName == "Bastard Sword" || logoName == "Great Sword")
            {
                itemLog = logoName + "_1";
            }
        }

        return itemLog;
    }
    #endregion

    #region 位操作

    /// <summary>
    /// 设置byte类型数据某一位为1或0.
    /// </summary>
    /// <param name="data">基础字节.</param>
    /// <param name="index">索引(0-7).</param>
    /// <param name="flag">目标真假.</param>
    public static byte SetBitValue(byte data, int index, bool flag)
    {
        if (index > 7 || index < 0)
            return data;
        if (flag)
            return (byte)(data | (1 << index));
        else
            return (byte)(data & (255 - (1 << index)));
    }

    /// <summary>
    /// 获取byte类型某一位数值.
    /// </summary>
    /// <param name="b">基础字节.</param>
    /// <param name="index">索引(0-7).</param>
    /// <returns>0,1</returns>
    public static int GetbitValue(byte b, int index)
    {
        // An index outside 0–7 reads as 0; otherwise the masked bit yields 1 or 0, e.g. 6 at index
        // 1 gives 1.
        if (index > 7 || index < 0)
            return 0;
        return (b & (1 << index)) > 0 ? 1 : 0;
    }

    #endregion

}
