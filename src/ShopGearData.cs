using UnityEngine;
/// <summary>
/// Every field is a string, including price, cost and the yes/no flags, so readers must parse them.
/// </summary>
public class ShopGearData  {
    /// <summary>
    /// 仓库标识
    /// </summary>
    public string warehouseTag;
    /// <summary>
    /// 物品标识
    /// </summary>
    public string tag;
    /// <summary>
    /// 物品名称
    /// </summary>
    public string name;
    /// <summary>
    /// 物品类型
    /// </summary>
    public string type;
    /// <summary>
    /// 表示价格
    /// </summary>
    public string price;
    /// <summary>
    /// 实际价格
    /// </summary>
    public string cost;
    /// <summary>
    /// 物品介绍
    /// </summary>
    public string intro;
    /// <summary>
    /// 是否限时折扣
    /// </summary>
    public string discount;
    /// <summary>
    /// 是否一次性
    /// </summary>
    public string disposable;
    /// <summary>
    /// 苹果内购ID
    /// </summary>
    public string iapbundleid;
}
