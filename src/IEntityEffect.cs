/// <summary>
/// Defines nothing; a type implementing it gains no obligations.
/// </summary>
public interface IEntityEffect
{
}
