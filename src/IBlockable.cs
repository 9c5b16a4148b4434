/// <summary>
/// Something active that can also report whether it is blocked.
/// </summary>
public interface IBlockable : IActive
{
	bool IsBlocked( );
}
