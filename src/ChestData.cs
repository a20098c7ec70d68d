/*
 * Holds the state of all chests as one protobuf message, so the whole set can travel between
 * clients as a single byte array. Twenty item lists take tags 1 to 20. Two further lists are
 * indexed by chest number: one holds each chest's open flag and the other the PhotonView id of its
 * scene object. The RPC handlers read chestStatusList[i] and chestViewIdList[i] with the same
 * index, so both lists need an entry for every chest index in use.
 */
using UnityEngine;
using System.Collections.Generic;
using ProtoBuf;

[ProtoContract]
public class ChestData
{
    /// <summary>
    /// Every list starts empty rather than null. Code that reads a fresh object, or one
    /// deserialized from data that omits a list, can use Count or Add without a null check, because
    /// protobuf-net runs this parameterless constructor before it fills members.
    /// </summary>
    public ChestData()
    {
        chestItemInfoList1 = new List<ChestItemInfo>();
        chestItemInfoList2 = new List<ChestItemInfo>();
        chestItemInfoList3 = new List<ChestItemInfo>();
        chestItemInfoList4 = new List<ChestItemInfo>();
        chestItemInfoList5 = new List<ChestItemInfo>();
        chestItemInfoList6 = new List<ChestItemInfo>();
        chestItemInfoList7 = new List<ChestItemInfo>();
        chestItemInfoList8 = new List<ChestItemInfo>();
        chestItemInfoList9 = new List<ChestItemInfo>();
        chestItemInfoList10 = new List<ChestItemInfo>();
        chestItemInfoList11 = new List<ChestItemInfo>();
        chestItemInfoList12 = new List<ChestItemInfo>();
        chestItemInfoList13 = new List<ChestItemInfo>();
        chestItemInfoList14 = new List<ChestItemInfo>();
        chestItemInfoList15 = new List<ChestItemInfo>();
        chestItemInfoList16 = new List<ChestItemInfo>();
        chestItemInfoList17 = new List<ChestItemInfo>();
        chestItemInfoList18 = new List<ChestItemInfo>();
        chestItemInfoList19 = new List<ChestItemInfo>();
        chestItemInfoList20 = new List<ChestItemInfo>();
        chestStatusList = new List<bool>();
        chestViewIdList = new List<int>();
    }
    /// <summary>
    /// The ProtoMember numbers are the wire tags. Every client must agree on them, so changing or
    /// reusing one breaks the exchange of ChestData between builds.
    /// </summary>
    [ProtoMember(1, IsRequired = true)]
    public List<ChestItemInfo> chestItemInfoList1 { get; set; }
    [ProtoMember(2, IsRequired = true)]
    public List<ChestItemInfo> chestItemInfoList2 { get; set; }
    [ProtoMember(3, IsRequired = true)]
    public List<ChestItemInfo> chestItemInfoList3 { get; set; }
    [ProtoMember(4, IsRequired = true)]
    public List<ChestItemInfo> chestItemInfoList4 { get; set; }
    [ProtoMember(5, IsRequired = true)]
    public List<ChestItemInfo> chestItemInfoList5 { get; set; }
    [ProtoMember(6, IsRequired = true)]
    public List<ChestItemInfo> chestItemInfoList6 { get; set; }
    [ProtoMember(7, IsRequired = true)]
    public List<ChestItemInfo> chestItemInfoList7 { get; set; }
    [ProtoMember(8, IsRequired = true)]
    public List<ChestItemInfo> chestItemInfoList8 { get; set; }
    [ProtoMember(9, IsRequired = true)]
    public List<ChestItemInfo> chestItemInfoList9 { get; set; }
    [ProtoMember(10, IsRequired = true)]
    public List<ChestItemInfo> chestItemInfoList10 { get; set; }
    [ProtoMember(11, IsRequired = true)]
    public List<ChestItemInfo> chestItemInfoList11 { get; set; }
    [ProtoMember(12, IsRequired = true)]
    public List<ChestItemInfo> chestItemInfoList12 { get; set; }
    [ProtoMember(13, IsRequired = true)]
    public List<ChestItemInfo> chestItemInfoList13 { get; set; }
    [ProtoMember(14, IsRequired = true)]
    public List<ChestItemInfo> chestItemInfoList14 { get; set; }
    [ProtoMember(15, IsRequired = true)]
    public List<ChestItemInfo> chestItemInfoList15 { get; set; }
    [ProtoMember(16, IsRequired = true)]
    public List<ChestItemInfo> chestItemInfoList16 { get; set; }
    [ProtoMember(17, IsRequired = true)]
    public List<ChestItemInfo> chestItemInfoList17 { get; set; }
    [ProtoMember(18, IsRequired = true)]
    public List<ChestItemInfo> chestItemInfoList18 { get; set; }
    [ProtoMember(19, IsRequired = true)]
    public List<ChestItemInfo> chestItemInfoList19 { get; set; }
    [ProtoMember(20, IsRequired = true)]
    public List<ChestItemInfo> chestItemInfoList20 { get; set; }

    /// <summary>
    /// Entry i is true while chest i is open. Only the master sets it on open, but every client
    /// clears it on close.
    /// </summary>
    [ProtoMember(21, IsRequired = true)]
    public List<bool> chestStatusList { get; set; }
    /// <summary>
    /// Entry i is the PhotonView id used to find chest i's scene object.
    /// </summary>
    [ProtoMember(22, IsRequired = true)]
    public List<int> chestViewIdList { get; set; }
}
