/// <summary>
/// Keeps a value together with an encrypted copy of it (XOR with a key, as text).
/// </summary>
public class GameProtecter
{
    public static readonly GameProtecter GameProtecterRef = new GameProtecter();

    private const byte mKey = 0x5A;

    public void SetEncryptByteVariable(ref byte plain, ref string encrypted, byte value)
    {
        plain = value;
        encrypted = ((byte)(value ^ mKey)).ToString();
    }
}
