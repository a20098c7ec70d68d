/// <summary>
/// Server regions the lobby steps through. An unset saved region reads as (JBServerRegion)255.
/// </summary>
public enum JBServerRegion
{
    ASIA,
    AU,
    EU,
    JP,
    US,
    DEFAULT
}
