/// <summary>
/// The kind of ground under the local player.
/// </summary>
public enum GroundType
{
    Default
}
