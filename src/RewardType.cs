/// <summary>
/// Reward kinds: renting a harvester (0) or a free coin (1).
/// </summary>
public enum RewardType
{
	RentHarvester = 0,
	FreeCoin = 1,
}
