// The character card on the world map: opened from the HUD (the game pauses), the hero
// tab's numbers and stat spending with the unlock popup, the army, spells, cards and quests tabs, and
// closing it.
using Host;
using UnityEngine;
using Xunit;

public class CharacterCardTest : HostTest
{
	[Fact]
	public void HeroSpendsPointsBrowsesTheTabsAndClosesTheCard()
	{
		// Five spells (a page holds four) and a card.
		var prefs = new System.Text.StringBuilder("i\tPaladin_Player_StatPoints\t3\ni\tPaladin_Player_Level\t2\ni\tPaladin_Player_XP\t150\n");
		prefs.Append("i\tPaladin_PlayerSpells_AvailableSpells\t5\n");
		// Writes the keys Spell_01 to Spell_05 from GameData.Spells[0..4]. The "0" prefix only
		// gives two-digit keys while i + 1 stays below 10.
		for (int i = 0; i < 5; i++)
			prefs.Append("s\tPaladin_PlayerSpells_Spell_0" + (i + 1) + "\t" + GameData.Spells[i].Name + "\n");
		prefs.Append("i\tPaladin_PlayerCards_Total\t1\ns\tPaladin_PlayerCards_01\t" + GameData.Cards[0].Name + "_1\n");
		// The file must be complete before Start, because the host reads it when the level loads.
		System.IO.File.WriteAllText(PrefsFile, prefs.ToString());
		Start("Level_05_Act1_chapter_1");
		Run("wait 1\nclick CharacterCardButton");
		Assert.True(GameMaster.Instance.IsPaused);
		Assert.Equal("2", Label("HeroTab/Level"));
		// The XP label is the current XP over the table entry for the current level: at level 2
		// with 150 XP it reads "150/" followed by GameData.XpPerLevel[2].
		Assert.Equal("150/" + GameData.XpPerLevel[2], Label("HeroTab/XP"));
		Assert.Equal("3", Label("HeroTab/StatPoints"));
		Assert.Equal("Cedric", Label("HeroTab/HeroName"));
		Assert.Equal("Teleport", Label("HeroTab/HeroSpellName"));   // CharacterDependentText: Cedric's spell

		// One click on each plus button spends all 3 points, so the points label drops to 0 and
		// the plus buttons go inactive.
		Run("click MagicPlus\nclick AttackPlus\nclick DefensePlus");
		Assert.Equal("0", Label("HeroTab/StatPoints"));
		Assert.Null(Runner.FindActiveOrNull("HeroTab/MagicPlus"));
		// Magic level 1 shows only the first of the magic point markers.
		Assert.NotNull(Runner.FindActiveOrNull("HeroTab/MagicPoints/magicPoint_01"));
		Assert.Null(Runner.FindActiveOrNull("HeroTab/MagicPoints/magicPoint_02"));
		// Spending a point is written to PlayerPrefs at once, not only when the card closes.
		Assert.Equal(1, PlayerPrefs.GetInt("Paladin_Player_MagicLevel"));
		Assert.Equal(0, PlayerPrefs.GetInt("Paladin_Player_StatPoints"));
		// Attack level 1 unlocks the crossbowmen's special attack.
		Assert.Contains("Crossbowman", Label("UnlockedPopup/Header"));

		// Switching tabs hides the hero tab. The second army slot holds the crossbowmen, so its
		// stack label matches the second-level stack and the parameters panel shows the
		// crossbowman's settings.
		Run("click ArmyTabButton\nclick ArmyUnit2");
		Assert.Null(Runner.FindActiveOrNull("HeroTab"));
		UnitProperties crossbowman = UnitSettings.Instance.getUnitProperties(BoardEntityType.Crossbowman);
		Assert.Equal(PlayerData.Instance.getStackForUnitOfLevel(ElementValue.SECOND).ToString(), Label("ArmyUnit2/Stack"));
		Assert.Equal(crossbowman.HP.ToString(), Label("Parameters/UnitHP"));
		Assert.Equal(crossbowman.AttackPoints.ToString(), Label("Parameters/UnitAttack"));

		// The first page shows spells 1 to 4 in SpellSlot1 to SpellSlot4, and the first page has
		// no previous button.
		Run("click SpellsTabButton");
		Assert.NotNull(Runner.FindActiveOrNull("SpellSlot4/" + GameData.Spells[3].Name + "Spell"));
		Assert.Null(Runner.FindActiveOrNull("SpellPrev"));
		// The second page holds only the fifth spell, so SpellSlot2 is inactive and the previous
		// button appears.
		Run("click SpellNext");
		Assert.NotNull(Runner.FindActiveOrNull("SpellSlot1/" + GameData.Spells[4].Name + "Spell"));
		Assert.Null(Runner.FindActiveOrNull("SpellSlot2"));
		Assert.NotNull(Runner.FindActiveOrNull("SpellPrev"));
		Run("click ShowCards");
		Assert.NotNull(Runner.FindActiveOrNull("CardSlot1/" + GameData.Cards[0].Name + "Card"));
		Run("click CardsTabButton");
		Assert.Null(Runner.FindActiveOrNull("SpellsCard"));
		Run("click QuestsTabButton");
		Assert.Equal("Quests", Label("QuestsCard/QuestsTitle"));

		// Closing the card ends the pause and brings back the HUD button that opened it.
		Run("click CloseCharacterCard");
		Assert.False(GameMaster.Instance.IsPaused);
		Assert.Null(Runner.FindActiveOrNull("CharacterCard"));
		Assert.NotNull(Runner.FindActiveOrNull("HUD/CharacterCardButton"));
	}
}
