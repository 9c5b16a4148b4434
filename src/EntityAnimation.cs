/// <summary>
/// Animation states an entity can play, including elf-specific fall and pop-out.
/// </summary>
public enum EntityAnimation : int
{
	IDLE = 0,
	ATTACK = 1,
	HIT = 2,
	DEATH = 3,
	HEAL = 4,
	TALK = 5,
	RISE = 6,
	ELF_FALL = 7,
	ELF_POP_OUT = 8
}
