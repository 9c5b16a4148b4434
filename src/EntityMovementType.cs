/// <summary>
/// Whether an entity moves along the ground or flies.
/// </summary>
public enum EntityMovementType : int
{
	 GROUND = 0,
	 FLYING = 1
}
