/// <summary>
/// 皮肤信息
/// </summary>
public class GSkinItemInfo
{
    /// <summary>
    /// The name fields and all three material names start as empty strings rather than null until
    /// assigned.
    /// </summary>
    public string mName = string.Empty;
    public string mNameDisplay = string.Empty;
    public int mId;
    public bool mIsEnabled;
    public string mHeadMaterialName = string.Empty;
    public string mBodyMaterialName = string.Empty;
    public string mHandMaterialName = string.Empty;
}
