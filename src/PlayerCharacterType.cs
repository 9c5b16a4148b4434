/// <summary>
/// Hero kinds with explicit values. PlayerData and SpellAchievements treat any value but Mage or
/// Elf, Empty included, as Paladin.
/// </summary>
public enum PlayerCharacterType
{
	Empty = 0,
	Paladin = 1,
	Mage = 2,
	Elf = 3
}
