/// <summary>
/// Kinds of battle: campaign, hot-seat or quick match, stored as 0 to 2.
/// </summary>
public enum BattleType : int
{
	CampaignStandard = 0,
	HotSeat = 1,
	QuickMatch = 2 
}
