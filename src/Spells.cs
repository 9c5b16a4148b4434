/// <summary>
/// Spell object names, as EffectsDatabase.getSpell looks them up (SpellPerkButton passes ToString()):
/// Teleport (MageAction), Puppet (EffectsDatabase.PUPPET_SPELL) and RiseTheDead (the spell class's name).
/// </summary>
public enum Spells
{
	Teleport = 0,
	Puppet = 1,
	RiseTheDead = 2
}
