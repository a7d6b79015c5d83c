/// <summary>
/// Normal level-up reward with an added public chance; Log does nothing.
/// </summary>
public class PlayerLevelUpRewardPremium : PlayerLevelUpRewardNormal
{

	public float	 rewardChance;
	private string LogTag = "[PlayerLevelUpRewardPremium] ";

	public void Log(){
	}
}
