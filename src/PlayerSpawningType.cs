/// <summary>
/// Spawning modes numbered 0 to 3. IDLE is 0, the value of an unset field.
/// </summary>
public enum PlayerSpawningType
{
	IDLE = 0,
	FALLING = 1,
	RISING = 2,
	PLAY_CUTSCENE = 3
}
