/*
 * Protobuf message pairing a chest index with that chest's item list.
 */
using System;
using System.Collections.Generic;

using ProtoBuf;

[ProtoContract] 
public class ChestInfo : ICloneable
{
    public ChestInfo()
    {
        
    }

    [ProtoMember(1, IsRequired = true)]
    public int index { get; set; }

    [ProtoMember(2, IsRequired = true)]
    public List<ChestItemInfo> infoList { get; set; }

    object ICloneable.Clone()
    {
        return Clone();
    }

    /// <summary>
    /// MemberwiseClone is shallow, so the clone shares the same infoList.
    /// </summary>
    public ChestInfo Clone()
    {
        return (ChestInfo)MemberwiseClone();
    }
}
