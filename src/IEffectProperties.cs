/// <summary>
/// Empty interface: it adds no members to a type that implements it.
/// </summary>
public interface IEffectProperties
{
}
