/*
 * Static protobuf-net helpers converting an object to bytes and back; Serialize needs obj to be a
 * T, because it casts.
 */
using System.IO;
using System;
using ProtoBuf;

public class ProtoSerialize
{

    public static byte[] Serialize<T>(object obj)
    {
        using (var stream = new MemoryStream())
        {
            Serializer.Serialize(stream, (T)obj);
            // Position after writing is the byte count; GetBuffer can be longer, so only that many
            // bytes are copied.
            byte[] buffer = new byte[stream.Position];
            Array.Copy(stream.GetBuffer(), buffer, buffer.Length);
            return buffer;
        }
    }

    public static T Deserialize<T>(byte[] serializationBytes)
    {
        using (var ms = new MemoryStream(serializationBytes))
        {
            return Serializer.Deserialize<T>(ms);
        }
    }
}
