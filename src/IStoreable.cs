/// <summary>
/// An empty interface that declares no members, though PlayerData groups its load and save methods
/// under its name.
/// </summary>
public interface IStoreable
{
}
