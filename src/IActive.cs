/// <summary>
/// Exposes a read-only flag that reports whether the implementer is currently active.
/// </summary>
public interface IActive
{
	bool IsActive { get; }
}
