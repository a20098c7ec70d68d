using UnityEngine;

/// <summary>
/// 武器数据类
/// </summary>
public class WeaponData 
{
    /// <summary>
    /// 名称
    /// </summary>
    public string name = string.Empty;
    /// <summary>
    /// 标识
    /// </summary>
    public string tag = string.Empty;
    /// <summary>
    /// 伤害
    /// </summary>
    public int damage;
    /// <summary>
    /// 防御
    /// </summary>
    public int defense;
    /// <summary>
    /// 攻速
    /// </summary>
    public float rate = 0.4f;
    /// <summary>
    /// 最远使用距离
    /// </summary>
    public float distance = 5f;
    /// <summary>
    /// 等级
    /// </summary>
    public int rank;
    /// <summary>
    /// 弹药数（剩余数/总数）
    /// </summary>
    public int clips = -1;
}
