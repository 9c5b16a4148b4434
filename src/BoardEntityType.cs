/// <summary>
/// Identifies each kind of unit or mage that can stand on the board, with 0 meaning undefined.
/// </summary>
public enum BoardEntityType : int
{
	Undefined = 0,
	PlayerMage = 1,
	EnemyMage = 2,
	Undead = 3,
	Ghost = 4,
	DeathAngel = 5,
	PlayerPaladin = 6,
	EnemyPaladin = 7,
	Pesant = 8,
	Crossbowman = 9,
	Templar = 10,
	PlayerElfMage = 11,
	EnemyElfMage = 12,
	ElfCrossbowman = 13,
	ElfAssassin = 14,
	Troll = 15,
	EnemyUndead = 16
}
