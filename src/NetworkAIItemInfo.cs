/*
 * Protobuf message carrying the view id of a network AI to destroy.
 */
using UnityEngine;
using ProtoBuf;
[ProtoContract]
public class NetworkAIItemInfo
{
    [ProtoMember(1, IsRequired = true)]
    public int NetworkAIViewID { get; set; }
}
