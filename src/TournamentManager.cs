/*
 * Holds a tournament's name, description, target score, achieved flag and reward.
 */
using UnityEngine;
[System.Serializable]
public class TournamentManager
{
	public	string	tournamentName;
	public	string	description;
	public	int		targetScore;
	public	bool	isAchived;
	public	int		reward;

	public	int	getReward()
	{
		if(isAchived)
		{
			// Integer division: a reward of 25 gives 2.
			return	(reward/10);
		}
		else
		{
			return	(reward);
		}
	}
}
