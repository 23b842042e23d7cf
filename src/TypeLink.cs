/// <summary>
/// Kinds of outside link; only the game's market link is listed.
/// </summary>
public enum TypeLink
{
    MarketGameLink
}
