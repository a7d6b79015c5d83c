/*
 * Plain public fields describing one reward entry; Log has an empty body.
 */
using UnityEngine;

public class PlayerLevelUpRewardNormal
{
	public int 	rewardId;
	public int 	softAmmount;
	public int 	hardAmmount;
	public int 	carId;
	public string 	grafId;
	public int 	forPlayerLevel;

	private string LogTag = "[PlayerLevelUpRewardNormal] ";

	public void Log(){
	}
}
