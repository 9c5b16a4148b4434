/// <summary>
/// An empty interface that declares no members.
/// </summary>
public interface IMapTrigger
{
}
