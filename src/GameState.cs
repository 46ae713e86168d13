/*
 * Records a game's player mode and subtype, with enums naming the allowed values.
 */
using UnityEngine;
[System.Serializable]
public class GameState
{
	public	GameType	gameType;
	public	GameSubType	gameSubType;
}
public enum GameType
{
	SinglePlayer,
	MultiPlayer
}
public enum GameSubType
{
	Practice,
	Exhibition,
	Tournament,
	OnDevice,
	WiFi,
	BlueTooth,
	CashPlay
}
