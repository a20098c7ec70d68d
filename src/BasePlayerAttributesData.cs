using UnityEngine;

/// <summary>
/// 角色属性数据类
/// </summary>
public class BasePlayerAttributesData {
    /// <summary>
    /// 角色所在阵营
    /// </summary>
    public PunTeams.Team team;            // 团队1：方舟,2：监守者
    /// <summary>
    /// 伤害
    /// </summary>
    public int damage;
    /// <summary>
    /// 防御
    /// </summary>
    public int defense;
    /// <summary>
    /// 生命值
    /// </summary>
    public int hp;
    /// <summary>
    /// 饥饿值
    /// </summary>
    public int hunger;
    /// <summary>
    /// 速度
    /// </summary>
    public int speed;
    /// <summary>
    /// 派出图腾最远的距离
    /// </summary>
    public float distance;
}
