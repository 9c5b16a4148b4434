/// <summary>
/// Member-less interface, so any type can implement it freely.
/// </summary>
public interface IEntity
{
}
