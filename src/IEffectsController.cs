/// <summary>
/// Has no members; implementing it needs no code at all.
/// </summary>
public interface IEffectsController
{
}
