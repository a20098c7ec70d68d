using UnityEngine;

/// <summary>
/// 基本物品数据类
/// </summary>
public class ItemData  {
    /// <summary>
    /// 名称
    /// </summary>
    public string name = string.Empty;
    /// <summary>
    /// 标识
    /// </summary>
    public string tag = string.Empty;
    /// <summary>
    /// 是否需要背包
    /// </summary>
    public bool needBg;
    /// <summary>
    /// 介绍
    /// </summary>
    public string intro = string.Empty;
    /// <summary>
    /// 数量
    /// </summary>
    public int num;
    /// <summary>
    /// 是否默认显示在手册界面
    /// </summary>
    public bool isHandbook;
}

/// <summary>
/// 图腾手册数据类
/// </summary>
public class HandbookData:ItemData {
    /// <summary>
    /// 合成数量
    /// </summary>
    public int synthesizeNum;
    /// <summary>
    /// 成分权重
    /// </summary>
    public string type = "Weapon";//默认值
    /// <summary>
    /// 开启权重
    /// </summary>
    public bool isEnabled = false;
}

/// <summary>
/// 宝箱物品类
/// </summary>
public class ChestItemData{
    /// <summary>
    /// 物品标识
    /// </summary>
    public string tag = string.Empty;
    /// <summary>
    /// 物品名称
    /// </summary>
    public string name = string.Empty;
    /// <summary>
    /// 物品数量下限
    /// </summary>
    public int min;
    /// <summary>
    /// 最大值
    /// </summary>
    public int max;
    /// <summary>
    /// 系数min
    /// </summary>
    public int perMin;
    /// <summary>
    /// 系数max
    /// </summary>
    public int perMax;
}
