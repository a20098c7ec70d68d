using UnityEngine;

/// <summary>
///  盔甲数据类
/// </summary>
public class ArmorData {
    /// <summary>
    /// 名称
    /// </summary>
    public string name = string.Empty;
    /// <summary>
    /// 标识
    /// </summary>
    public string tag = string.Empty;
    /// <summary>
    /// 防御
    /// </summary>
    public int defense;
    /// <summary>
    /// 等级
    /// </summary>
    public int rank;
}
