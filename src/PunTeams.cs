/// <summary>
/// The game's teams. Their order is the row order of the character table that JBXmlReader reads.
/// </summary>
public class PunTeams
{
    public enum Team
    {
        none,
        cop,
        robber,
        spy
    }
}
