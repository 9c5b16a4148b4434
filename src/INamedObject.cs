/// <summary>
/// Declares one member, a read-only Name, which IObjectsDatabase requires of its items.
/// </summary>
public interface INamedObject
{
	string Name { get; }
}
