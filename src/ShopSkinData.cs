using UnityEngine;

/// <summary>
/// 暂时未用：商城皮肤数据类
/// </summary>
public class ShopSkinData {
    /// <summary>
    /// 皮肤ID
    /// </summary>
    public int id;
    /// <summary>
    /// 皮肤名称
    /// </summary>
    public string name;
    /// <summary>
    /// 皮肤价格
    /// </summary>
    public string price;
    /// <summary>
    /// 皮肤介绍
    /// </summary>
    public string intro;
    /// <summary>
    /// 是否是自定义
    /// </summary>
    public bool isCustom;
}
