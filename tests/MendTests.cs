/*
 * Checks five gameplay behaviours end to end: the reflection switch and its persistence, the
 * pass-and-play turn message, the single-player menu ball, the throw and sweeper sounds, and a
 * zero-score first game reaching game over. Each test drives the game with scripted commands, then
 * reads back scene state, saved preferences and the recorded sound log.
 */
using UnityEngine;
using Xunit;

/// <summary>One test for each of the five mends.</summary>
public class MendTests : GameTest
{
	[Fact]
	public void ReflectionOnOffSwitchesTheMirrorAndIsStoredAcrossARestart()
	{
		// Every Boot call reuses the same preference store, so each restart reads what the
		// previous session saved.
		string prefs = TempPrefs();
		Boot(prefs);
		Run("click Setting", "click Reflection Off");
		Assert.False(Gm.mRef.enabled);
		Assert.Equal(0, PlayerPrefs.GetInt("Reflection"));
		Run("quit");
		Boot(prefs);
		Assert.False(Gm.mRef.enabled);
		Run("click Setting", "click Reflection On");
		Assert.True(Gm.mRef.enabled);
		Assert.Equal(1, PlayerPrefs.GetInt("Reflection"));
		Run("quit");
		Boot(prefs);
		Assert.True(Gm.mRef.enabled);
	}

	[Fact]
	public void PassNPlayNextPlayerScreenNamesWhoseTurnItIs()
	{
		StartGame("Pass N Play", "Ann", "Bob");
		Bowl(Strike);
		// A strike closes Ann's first frame in one ball, so the turn passes to Bob at once.
		WaitFor(() => Screen(1) == "NextPlayerScreen", "the next player screen", 5);
		Assert.Equal("Bob Turn", Text("Message"));
		WaitFor(ReadyToThrow, "Bob's ball");
		Bowl(Strike);
		WaitFor(() => Screen(1) == "NextPlayerScreen", "the next player screen", 5);
		Assert.Equal("Ann Turn", Text("Message"));
	}

	[Fact]
	public void OpeningTheSinglePlayerMenuRaisesTheMenuBall()
	{
		Run("load SinglePlayerScreen");
		Assert.False(Gm.UIballMovement.getStatus());
		Run("wait 1.5");
		Assert.True(Gm.UIballMovement.getStatus());
		// The height is compared to two decimal places.
		Assert.Equal(0.6f, Gm.UIballMovement.transform.localPosition.y, 2);
	}

	[Fact]
	public void AThrowPlaysTheRollClipAndTheSweeperTheCleanerClip()
	{
		StartGame("Exhibition");
		Forget();
		Throw(Strike);
		Run("wait 1");
		Assert.Contains("BallSound: BallRoll", Got("played"));
		Assert.Contains("Cleaner: Cleaner", Got("played"));
	}

	[Fact]
	public void AFirstSinglePlayerGameScoringZeroReachesGameOverWithRewardAndButtons()
	{
		StartGame("Exhibition", "Ann");
		// Twenty gutter balls fill all ten frames with open zeros, which is the lowest possible
		// complete game.
		Bowl(Repeat(Gutter, 20));
		WaitFor(() => Screen() == "GameOverSinglePlayerScreen", "game over");
		Assert.Equal("0", Text("1_t_10"));
		Assert.Equal("0", Text("RewardedCoins"));
		Assert.False(Shown("NewHighScore 1"));
		Run("wait 1");
		Assert.Equal(new[] { "MenuButtonBG", "RestartButtonBG" }, Buttons());
		Run("click RestartButtonBG");
		Assert.Equal("BallSelection", Screen());
	}
}
