/// <summary>
/// Names the achievements the game can award, each with a fixed integer id from 0 to 20: per-hero
/// stat, spell and special-attack goals, act and ending completions, and damage and kill
/// thresholds.
/// </summary>
public enum AchievementKeys : int
{
	Max_Stats_Cedric = 0,
	Max_Stats_Dessan =1,
	Max_Stats_Istis =2,
	Finnish_Act_One =3,
	Finnish_Act_Two =4,
	Finnish_Act_Three =5,
	Finnish_Game_Girl_Wake_Up =6,
	Finnish_Game_Girl_Stayed =7,
	Deal_Damage_More_Than_300 =8,
	Deal_Damage_More_Than_500 =9,
	Use_All_Special_Attacks_Cedric =10,
	Use_All_Special_Attacks_Dessan =11,
	Use_All_Special_Attacks_Istis =12,
	Use_Most_Powerfull_Spell_Cedric =13,
	Use_Most_Powerfull_Spell_Dessan =14,
	Use_Most_Powerfull_Spell_Istis =15,
	Use_All_Spells_Cedric =16,
	Use_All_Spells_Dessan =17,
	Use_All_Spells_Istis =18,
	Kill_At_Least_1000_Enemy_Units =19,
	Kill_At_Least_2500_Enemy_Units =20
}
