/*
 * Declares the protobuf-net message types passed between game components: damage reports, boss
 * damage, player attributes, skin data, door state, dropped props and chest contents. Each
 * serialized member carries a fixed ProtoMember number, which identifies it in the encoded data,
 * so numbers must stay unchanged and unique within a type. IsRequired makes every member be
 * written even when it holds its default value.
 */
using ProtoBuf;
using System;

[ProtoContract]
public class JBDamageEventArgs : EventArgs
{
    [ProtoMember(1, IsRequired = true)]
    public string name { get; set; }

    [ProtoMember(2, IsRequired = true)]
    public int id { get; set; }

    [ProtoMember(3, IsRequired = true)]
    public PunTeams.Team team { get; set; }

    [ProtoMember(4, IsRequired = true)]
    public int damage { get; set; }

    [ProtoMember(5, IsRequired = true)]
    public string weapon { get; set; }
}

[ProtoContract]
public class BossDamageArgs : EventArgs
{
    [ProtoMember(1, IsRequired = true)]
    public int viewID { get; set; }

    [ProtoMember(2, IsRequired = true)]
    public int damage { get; set; }
}

/// <summary>
/// Full stat set of a player, built from GameDataKit presets and passed to JBRPC; field number 11
/// is unused. The hp and hunger getters return the plain _mhp and _mhunger fields, while their
/// setters pass those fields and the _mEncrypt companion strings to GameProtecter. Both the
/// properties (2 and 14) and their backing fields (50 to 53) are serialized.
/// </summary>
[ProtoContract]
public class NetworkPlayerAttributes : EventArgs, ICloneable
{
    [ProtoMember(1, IsRequired = true)]
    public bool inited { get; set; }

    [ProtoMember(2, IsRequired = true)]
    public byte hp { get { return _mhp; } set { GameProtecter.GameProtecterRef.SetEncryptByteVariable(ref _mhp, ref _mEncryptHp, value); } }

    [ProtoMember(3, IsRequired = true)]
    public string skin { get; set; }

    [ProtoMember(4, IsRequired = true)]
    public string weapon;

    [ProtoMember(5, IsRequired = true)]
    public string armor;

    [ProtoMember(6, IsRequired = true)]
    public string name { get; set; }

    [ProtoMember(7, IsRequired = true)]
    public PunTeams.Team team { get; set; }

    [ProtoMember(8, IsRequired = true)]
    public int id { get; set; }

    [ProtoMember(9, IsRequired = true)]
    public byte damage;

    [ProtoMember(10, IsRequired = true)]
    public byte defense;

    [ProtoMember(12, IsRequired = true)]
    public byte speed;

    [ProtoMember(13, IsRequired = true)]
    public float distance;

    [ProtoMember(14, IsRequired = true)]
    public byte hunger { get { return _mhunger; } set { GameProtecter.GameProtecterRef.SetEncryptByteVariable(ref _mhunger, ref _mEncryptHunger, value); } }

    [ProtoMember(50, IsRequired = true)]
    public string _mEncryptHp = String.Empty;

    /// <summary>
    /// Backing values start at 100, so an instance made with the parameterless constructor reports
    /// hp and hunger of 100 before anything is assigned.
    /// </summary>
    [ProtoMember(51, IsRequired = true)]
    public byte _mhp = 100;

    [ProtoMember(52, IsRequired = true)]
    public string _mEncryptHunger = String.Empty;

    [ProtoMember(53, IsRequired = true)]
    public byte _mhunger = 100;

    /// <summary>
    /// The int hp is cast to byte, which is unchecked by default, so values outside 0..255 wrap;
    /// for example, 300 becomes 44. inited starts false in both constructors.
    /// </summary>
    public NetworkPlayerAttributes(int hp, string skin, string weapon, string armor)
    {
        this.hp = (byte) hp;
        this.skin = skin;
        this.weapon = weapon;
        this.armor = armor;
        this.inited = false;
    }

    public NetworkPlayerAttributes()
    {
        this.inited = false;
    }

    object ICloneable.Clone()
    {
        return this.Clone();
    }

    /// <summary>
    /// MemberwiseClone makes a shallow copy. Every field here is a value type or an immutable
    /// string, so changing the copy does not affect the original.
    /// </summary>
    public NetworkPlayerAttributes Clone()
    {
        return (NetworkPlayerAttributes)this.MemberwiseClone();
    }
}

[ProtoContract]
public class PlayerSkinInfo
{
    [ProtoMember(1, IsRequired = true)]
    public int id { get; set; }

    [ProtoMember(2, IsRequired = true)]
    public byte[] skinData { get; set; }
}

[ProtoContract]
public class DoorItemInfo : EventArgs
{
    [ProtoMember(1, IsRequired = true)]
    public int index { get; set; }

    [ProtoMember(2, IsRequired = true)]
    public bool isOpen { get; set; }

    [ProtoMember(3, IsRequired = true)]
    public bool handleActive { get; set; }

    [ProtoMember(4, IsRequired = true)]
    public bool isHandleIn { get; set; }

    [ProtoMember(5, IsRequired = true)]
    public bool isDown { get; set; }
}

[ProtoContract]
public class DropPropItemInfo
{
    [ProtoMember(1, IsRequired = true)]
    public string name { get; set; }

    [ProtoMember(2, IsRequired = true)]
    public int num { get; set; }

    /// <summary>
    /// Position and rotation are stored as "x_y_z" text, in the form AnimalFallProp builds.
    /// </summary>
    [ProtoMember(3, IsRequired = true)]
    public string pos { get; set; }

    [ProtoMember(4, IsRequired = true)]
    public string rotation { get; set; }

    [ProtoMember(5, IsRequired = true)]
    public int propsViewID { get; set; }

    [ProtoMember(6, IsRequired = true)]
    public string tag { get; set; }

    [ProtoMember(7, IsRequired = true)]
    public bool isAi { get; set; }
}

[ProtoContract]
public class ChestItemInfo
{
    [ProtoMember(1, IsRequired = true)]
    public string tag { get; set; }

    [ProtoMember(2, IsRequired = true)]
    public string name { get; set; }

    /// <summary>
    /// Count of this item inside one chest; AllocateChestItem only creates entries with a count
    /// above zero, and the gloves and key entries always hold 1.
    /// </summary>
    [ProtoMember(3, IsRequired = true)]
    public int num { get; set; }
}
