using UnityEngine;
[System.Serializable]
public class GameState
{
	public	GameType	gameType;
	public	GameSubType	gameSubType;
}
