/// <summary>
/// Occupancy of a board node: free, holding a unit, or inaccessible.
/// </summary>
public enum BoardNodeState : int {
		FREE = 0,
		UNIT = 1,
	   INACCESSIBLE = 2
}
