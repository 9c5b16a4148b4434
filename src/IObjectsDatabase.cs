/// <summary>
/// An empty generic interface whose type argument must implement INamedObject.
/// </summary>
public interface IObjectsDatabase<T> where T : INamedObject
{
}
