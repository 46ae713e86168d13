/*
 * Raises game-state events through a static instance and keeps values and a ten-slot leaderboard
 * in PlayerPrefs. Each slot n from 1 to 10 stores a score under "User{n}Score" and a name under
 * "User{n}", best first. updateScoreForWinner inserts the winner and, in multiplayer games, passes
 * the winner's slot to updateScoreForLoser, which places the loser from there down.
 */
using UnityEngine;

public class EventManager : MonoBehaviour
{
	[HideInInspector]
	public	static	EventManager	instance						=	null;
	public	delegate	void	GameState();
	public	event GameState GameStart;
	public	event GameState GameOver;
	public	event GameState GamePause;
	public	event GameState GameResume;
	public	event GameState GameRestart;

	public	bool			isGameoverHappened;

	void	Awake()
	{
		instance	=	this;
	}

	public	void	GameStartTrigger()
	{
		// The game-over flag is reset and all pause and resume subscribers are dropped only when
		// GameStart has subscribers.
		if(GameStart	!=	null)
		{
			isGameoverHappened	=	false;
			GamePause			=	null;
			GameResume			=	null;
			GameStart();
		}
	}

	public	void	GameOverTrigger()
	{
		// The flag is set even when nothing listens to GameOver.
		isGameoverHappened	=	true;
		if(GameOver	!=	null)
		{
			GameOver();
		}
	}

	public	void	GamePauseTrigger()
	{
		if(GamePause	!=	null)
		{
			GamePause();
		}
	}

	public	void	GameResumeTrigger()
	{
		if(GameResume	!=	null)
		{
			GameResume();
		}
	}

	public	void	GameReStartTrigger()
	{
		if(GameRestart	!=	null)
		{
			GameRestart();
		}
	}

	/// <summary>
	/// Reads the key when isFromDevice is true and ignores data; otherwise writes data and returns
	/// 0.
	/// </summary>
	public	int	DataStorage(string key,int data,bool	isFromDevice)
	{
		if(isFromDevice)
		{
			return	PlayerPrefs.GetInt(key);
		}
		else
		{
			PlayerPrefs.SetInt(key,data);
		}
		return	0;
	}

	public	float	DataStorage(string key,float data,bool	isFromDevice)
	{
		if(isFromDevice)
		{
			return	PlayerPrefs.GetFloat(key);
		}
		else
		{
			PlayerPrefs.SetFloat(key,data);
		}
		return	0;
	}

	/// <summary>
	/// Writes, the default when isFromDevice is left out, return string.Empty; a missing key also
	/// reads as string.Empty.
	/// </summary>
	public	string	DataStorage(string key,string data,bool	isFromDevice	=	false)
	{
		if(isFromDevice)
		{
			return	PlayerPrefs.GetString(key);
		}
		else
		{
			PlayerPrefs.SetString(key,data);
		}
		return	string.Empty;
	}

	public	void	updateScoreForWinner(string winnerName,string loserName,int winnerScore,int loseScore)
	{

		int	i=0,j=0,k=0;

		// Walks the slots best first and stops at the first empty slot or the first stored score
		// the winner beats. If all ten are filled and none is beaten, nothing is written, and a
		// stored score that is not an integer makes int.Parse throw.
		for(i=1;i<=10;i++)
		{
			if(PlayerPrefs.GetString("User"+i.ToString("f0")+"Score")	!=	string.Empty)
			{
				if(winnerScore	>	int.Parse(PlayerPrefs.GetString("User"+i.ToString("f0")+"Score")))
				{
					// Moves slots i to 9 down one place and drops slot 10; j==i+1 is the last
					// pass, so the winner and any loser are written only after the shift ends.
					for(j=10;j>i;j--)
					{
						PlayerPrefs.SetString("User"+j.ToString("f0")+"Score",	PlayerPrefs.GetString("User"+(j-1).ToString("f0")+"Score"));
						PlayerPrefs.SetString("User"+j.ToString("f0"),			PlayerPrefs.GetString("User"+(j-1).ToString("f0")));
						if(j==i+1)
						{
							PlayerPrefs.SetString("User"+(j-1).ToString("f0")+"Score",	winnerScore.ToString("f0"));
							PlayerPrefs.SetString("User"+(j-1).ToString("f0"),			winnerName);
							if(GameManager.instance.Game.gameType	==	GameType.MultiPlayer)
							{
								updateScoreForLoser(i,loserName,loseScore);
							}
						}
					}
					break;
				}
				else if(PlayerPrefs.GetString("User"+(i+1).ToString("f0")+"Score")	!=	string.Empty)
				{
					if(winnerScore	>	int.Parse(PlayerPrefs.GetString("User"+(i+1).ToString("f0")+"Score")))
					{
						for(k=10;k>=(i+1);k--)
						{
							PlayerPrefs.SetString("User"+k.ToString("f0")+"Score",	PlayerPrefs.GetString("User"+(k-1).ToString("f0")+"Score"));
							PlayerPrefs.SetString("User"+k.ToString("f0"),			PlayerPrefs.GetString("User"+(k-1).ToString("f0")));
							if(k==i+1)
							{
								PlayerPrefs.SetString("User"+k.ToString("f0")+"Score",	winnerScore.ToString("f0"));
								PlayerPrefs.SetString("User"+k.ToString("f0"),			winnerName);
								if(GameManager.instance.Game.gameType	==	GameType.MultiPlayer)
								{
									updateScoreForLoser(i+1,loserName,loseScore);
								}
							}
						}
						break;
					}
				}
			}
			else
			{
				// An empty slot ends the table, so the winner is added without shifting.
				PlayerPrefs.SetString("User"+i.ToString("f0")+"Score",	winnerScore.ToString("f0"));
				PlayerPrefs.SetString("User"+i.ToString("f0"),			winnerName);
				if(GameManager.instance.Game.gameType	==	GameType.MultiPlayer)
				{
					updateScoreForLoser(i,loserName,loseScore);
				}
				break;
			}
		}
	}

	public	void	updateScoreForLoser(int winnerPlace,string loserName,int loserScore)
	{
		int	i=0,j=0,k=0;

		// The search starts at the winner's own slot, so the loser lands below the winner unless
		// it scores higher.
		for(i=winnerPlace;i<=10;i++)
		{
			if(PlayerPrefs.GetString("User"+i.ToString("f0")+"Score")	!=	string.Empty)
			{
				if(loserScore	>	int.Parse(PlayerPrefs.GetString("User"+i.ToString("f0")+"Score")))
				{
					for(j=10;j>i;j--)
					{
						PlayerPrefs.SetString("User"+j.ToString("f0")+"Score",	PlayerPrefs.GetString("User"+(j-1).ToString("f0")+"Score"));
						PlayerPrefs.SetString("User"+j.ToString("f0"),			PlayerPrefs.GetString("User"+(j-1).ToString("f0")));
						if(j==i+1)
						{
							PlayerPrefs.SetString("User"+(j-1).ToString("f0")+"Score",	loserScore.ToString("f0"));
							PlayerPrefs.SetString("User"+(j-1).ToString("f0"),			loserName);
						}
					}
					break;
				}
				else if(PlayerPrefs.GetString("User"+(i+1).ToString("f0")+"Score")	!=	string.Empty)
				{
					if(loserScore	>	int.Parse(PlayerPrefs.GetString("User"+(i+1).ToString("f0")+"Score")))
					{
						for(k=10;k>=(i+1);k--)
						{
							PlayerPrefs.SetString("User"+k.ToString("f0")+"Score",	PlayerPrefs.GetString("User"+(k-1).ToString("f0")+"Score"));
							PlayerPrefs.SetString("User"+k.ToString("f0"),			PlayerPrefs.GetString("User"+(k-1).ToString("f0")));
							if(k==i+1)
							{
								PlayerPrefs.SetString("User"+k.ToString("f0")+"Score",	loserScore.ToString("f0"));
								PlayerPrefs.SetString("User"+k.ToString("f0"),			loserName);
							}
						}
						break;
					}
				}
			}
			else
			{
				PlayerPrefs.SetString("User"+i.ToString("f0")+"Score",	loserScore.ToString("f0"));
				PlayerPrefs.SetString("User"+i.ToString("f0"),			loserName);
				break;
			}
		}
	}
}
