/*
 * Tests the game rules other behaviour depends on by calling the scoring, pin-counting, reward and
 * table methods directly. It checks both the resulting objects and what is written to preferences.
 * Ball sequences are padded with zero frames so that cases can target the last frames. The restart
 * tests reuse one preference store across two boots to show which values are seeded and which are
 * read back.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules the jobs rest on: ten-pin totals and marks, pin counting, the pin setter's
/// choice, turns and game end, rewards, the ten-place table, and first run against saved values.</summary>
public class ScoringTests : GameTest
{
	/// <summary>
	/// Builds a ball list from two zero balls per padding frame followed by the given pins, so
	/// Balls(7, "10 10 4 5") yields fourteen zeros then 10, 10, 4, 5, which puts the strikes in
	/// frames eight and nine.
	/// </summary>
	static int[] Balls(int zeroFrames, string balls) =>
		Repeat(0, 2 * zeroFrames).Concat(balls.Split(' ').Select(int.Parse)).ToArray();

	/// <summary>
	/// In the row with seven padding frames, frame eight is 10 + 10 + 4 = 24, frame nine adds 10 +
	/// 4 + 5 = 19 for 43, and the open tenth adds 9 for 52. The fourth row shows a 0-then-10 spare
	/// scoring 10 + 10 = 20.
	/// </summary>
	[Theory]
	[InlineData(0, "10 10 10 10 10 10 10 10 10 10 10 10", "30 60 90 120 150 180 210 240 270 300")]
	[InlineData(0, "5 5 5 5 5 5 5 5 5 5 5 5 5 5 5 5 5 5 5 5 5", "15 30 45 60 75 90 105 120 135 150")]
	[InlineData(0, "10 7 3 9 0", "20 39 48")]
	[InlineData(0, "0 10 10 2 3", "20 35 40")]
	[InlineData(7, "10 10 4 5", "24 43 52")]
	[InlineData(8, "10 3 7 2", "20 32")]
	[InlineData(9, "3 4", "7")]
	public void RunningTotalsFollowTenPinRules(int zeroFrames, string balls, string lastTotals)
	{
		AddPlayer ann = NewGame(GameSubType.Exhibition, "Ann")[0];
		Score(ann, Balls(zeroFrames, balls));
		// Each padding frame shows a running total of zero ahead of the checked totals.
		string[] expected = Repeat(0, zeroFrames).Select(z => "0").Concat(lastTotals.Split(' ')).ToArray();
		Assert.Equal(expected, ann.finalTotalScoreList);
	}

	[Theory]
	[InlineData(0, "10", "X,")]
	[InlineData(0, "7 3", "7,/")]
	[InlineData(0, "0 0", "0,0")]
	[InlineData(9, "10 10 10", "X,X,X")]
	[InlineData(9, "10 0 10", "X,0,/")]
	[InlineData(9, "10 10 0", "X,X,0")]
	[InlineData(9, "10 3 4", "X,3,4")]
	[InlineData(9, "7 3 10", "7,/,X")]
	[InlineData(9, "0 10 0", "0,/,0")]
	[InlineData(9, "3 4", "3,4")]
	public void FramesShowXSpareAndCountMarks(int zeroFrames, string balls, string lastFrameMarks)
	{
		AddPlayer ann = NewGame(GameSubType.Exhibition, "Ann")[0];
		Score(ann, Balls(zeroFrames, balls));
		Assert.Equal(lastFrameMarks, string.Join(",", ann.frames.Last().shotScoreToDisplay));
		Run("wait 0.1");
		// The crowd spare clip must play exactly when a spare mark appears in the frame.
		Assert.Equal(lastFrameMarks.Contains("/"), Got("played").Contains("Audience: CrowdSpare"));
	}

	[Fact]
	public void PinsDownAreCountedOnceAcrossTheTwoBallsOfAFrame()
	{
		Transform[] pins = Gm.pinManager.Select(p => p.pin.transform).ToArray();
		pins[0].rotation = Quaternion.Euler(90f, 0f, 0f);
		pins[1].rotation = Quaternion.Euler(0f, 0f, 90f);
		pins[2].rotation = Quaternion.Euler(40f, 0f, 0f);     // past 35 degrees: down
		pins[3].rotation = Quaternion.Euler(30f, 0f, 0f);     // still standing
		pins[4].position += new Vector3(0f, 0.3f, 0f);       // thrown off the deck
		// Pins 0 to 2, tilted 40 degrees or more, and the lifted pin 4 count as down, while pin 3
		// at 30 degrees does not.
		Assert.Equal(4, Gm.GetAvailablePins());
		pins[5].rotation = Quaternion.Euler(90f, 0f, 0f);
		pins[6].position += new Vector3(0.5f, -0.05f, 0.5f);  // knocked aside, lying
		// Only the two newly downed pins are reported, so pins already counted on the first ball
		// are not counted again.
		Assert.Equal(2, Gm.GetAvailablePins());
		Assert.Equal(4, Gm.AvailablePins.Count(p => p.isActive));
	}

	[Fact]
	public void PinSetterCleansPicksOrResetsAsTheShotNeeds()
	{
		StartGame("Exhibition");
		Throw(ThreePins);
		// A partial knockdown leaves standing pins to pick up, while a strike needs a full reset.
		Assert.Equal(eCleanerType.PickAndClean, CleanerController.instance.ecleanerType);
		Run("click TapButton");
		Throw(Strike);
		Assert.Equal(eCleanerType.CleanAndReset, CleanerController.instance.ecleanerType);
		Run("click TapButton");
		WaitFor(ReadyToThrow, "frame two");
		Score(Gm.CurrentPlayer, Repeat(0, 16));          // frames 2 to 9 open
		Throw(Strike);
		Assert.Equal(eCleanerType.CleanAndReset, CleanerController.instance.ecleanerType);
		Run("click TapButton");
		// After a tenth-frame strike a new rack is set, so a three-pin second ball again leaves
		// pins to pick up.
		Throw(ThreePins);
		Assert.Equal(eCleanerType.PickAndClean, CleanerController.instance.ecleanerType);
	}

	[Fact]
	public void PassNPlayTurnPassesWhenAFrameClosesAndTheGameEndsAfterTheSecondPlayersTenth()
	{
		var players = NewGame(GameSubType.OnDevice, "Ann", "Bob");
		AddPlayer ann = players[0], bob = players[1];
		Score(ann, 3);
		Assert.Same(ann, Gm.CurrentPlayer);
		Score(ann, 4);
		// Two balls close an open frame and the turn passes, while Bob's strike closes his frame
		// in one ball.
		Assert.Same(bob, Gm.CurrentPlayer);
		Score(bob, 10);
		Assert.Same(ann, Gm.CurrentPlayer);
		for (int frame = 2; frame <= 9; frame++)
		{
			Score(ann, 0, 0);
			Score(bob, 0, 0);
		}
		// Strikes in the tenth give Ann extra balls, so the turn stays with her until her third
		// ball.
		Score(ann, 10, 10);
		Assert.Same(ann, Gm.CurrentPlayer);
		Score(ann, 10);
		Assert.Same(bob, Gm.CurrentPlayer);
		Assert.False(EventManager.instance.isGameoverHappened);
		Score(bob, 3);
		Assert.False(EventManager.instance.isGameoverHappened);
		Score(bob, 4);
		// Game over comes only when the second player's open tenth frame closes.
		Assert.True(EventManager.instance.isGameoverHappened);
		Run("wait 0.5");
		Assert.Equal("GameOverMultiPlayerScreen", Screen());
	}

	[Theory]
	[InlineData(50, 0)]
	[InlineData(100, 10)]
	[InlineData(150, 20)]
	[InlineData(200, 30)]
	[InlineData(250, 40)]
	[InlineData(300, 50)]
	[InlineData(301, 0)]
	public void RewardCoinsFollowTheScoreBandAndAreStored(int score, int reward)
	{
		// Coins start at 5 so the test shows the reward is added to the existing balance and
		// written to AvailCoins as a string. Each 50 points earns 10 coins up to 300, and 301 pays
		// nothing.
		Gm.Coins = 5;
		Assert.Equal(reward, Gm.GetRewardedCoins(score));
		Assert.Equal(5 + reward, Gm.Coins);
		Assert.Equal((5 + reward).ToString(), PlayerPrefs.GetString("AvailCoins"));
	}

	/// <summary>
	/// A full ten-row table, descending from 100 to 10.
	/// </summary>
	const string Full = "A 100,B 90,C 80,D 70,E 60,F 50,G 40,H 30,I 20,J 10";

	/// <summary>
	/// A new score goes below any equal score already listed, and a score under a full table's
	/// tenth row leaves the table unchanged. When Ann 55 enters above F 50, the old tenth row drops
	/// off.
	/// </summary>
	[Theory]
	[InlineData("", false, "Ann 150", "", "Ann 150")]
	[InlineData("A 200,B 100", false, "Ann 250", "", "Ann 250,A 200,B 100")]
	[InlineData("A 200", false, "Ann 200", "", "A 200,Ann 200")]
	[InlineData(Full, false, "Ann 55", "", "A 100,B 90,C 80,D 70,E 60,Ann 55,F 50,G 40,H 30,I 20")]
	[InlineData(Full, false, "Ann 5", "", Full)]
	[InlineData("A 200", true, "Ann 150", "Bob 120", "A 200,Ann 150,Bob 120")]
	[InlineData("A 200", true, "Ann 250", "Bob 100", "Ann 250,A 200,Bob 100")]
	[InlineData("", true, "Ann 90", "Bob 90", "Ann 90,Bob 90")]
	public void TheTenPlaceTableKeepsScoresInOrder(string table, bool twoPlayers, string winner, string loser, string expected)
	{
		// Rows are written as User1 to User10, each with its own score key, and an empty table
		// writes nothing.
		string[] rows = table.Split(',', System.StringSplitOptions.RemoveEmptyEntries);
		for (int i = 0; i < rows.Length; i++)
		{
			PlayerPrefs.SetString("User" + (i + 1), rows[i].Split(' ')[0]);
			PlayerPrefs.SetString("User" + (i + 1) + "Score", rows[i].Split(' ')[1]);
		}
		Gm.Game.gameType = twoPlayers ? GameType.MultiPlayer : GameType.SinglePlayer;
		// For one player the loser string is empty, so appending " 0" yields an empty name with
		// score 0.
		string[] w = winner.Split(' '), l = (loser + " 0").Split(' ');
		EventManager.instance.updateScoreForWinner(w[0], l[0], int.Parse(w[1]), int.Parse(l[1]));
		// Unset keys read back as empty strings, so empty slots join to a lone space and are
		// filtered out.
		string[] now = Enumerable.Range(1, 10).Select(i => PlayerPrefs.GetString("User" + i) + " " + PlayerPrefs.GetString("User" + i + "Score"))
			.Where(r => r != " ").ToArray();
		Assert.Equal(expected.Split(','), now);
	}

	[Theory]
	[InlineData(50, false, 50)]
	[InlineData(50, true, 5)]
	public void ATournamentPaysItsRewardThenATenthOnceAchieved(int reward, bool achievedBefore, int paid)
	{
		AddPlayer ann = NewGame(GameSubType.Tournament, "Ann")[0];
		ann.targetScore = Gm.tournaments[0].targetScore;
		Gm.tournaments[0].reward = reward;
		Gm.tournaments[0].isAchived = achievedBefore;
		// Twelve strikes score a perfect 300 against the target copied from the first tournament.
		Score(ann, Repeat(10, 12));
		WaitFor(() => Screen() == "TrophyScreen", "the trophy screen", 2);
		// A first win pays the full reward, and a repeat pays a tenth, so 50 becomes 5.
		Assert.Equal(paid + " Coins", Text("Reward"));
		Assert.Equal(paid, Gm.Coins);
		Assert.True(Gm.tournaments[0].isAchived);
	}

	[Fact]
	public void AFirstRunSeedsTheDefaultsAndKeepsThem()
	{
		string prefs = TempPrefs();
		Boot(prefs);
		Run("quit");
		// Booting twice on the same store checks that the defaults were saved and not only applied
		// in memory.
		Boot(prefs);
		Assert.Equal("0", PlayerPrefs.GetString("AvailCoins"));
		Assert.Equal("1", PlayerPrefs.GetString("isAdsActivated"));
		Assert.Equal(1, PlayerPrefs.GetInt("Reflection"));
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("MusicVolume"));
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("FXVolume"));
		Assert.Equal("FFFFF", string.Concat(Enumerable.Range(0, 5).Select(i => PlayerPrefs.GetString("Trophy" + i))));
		// Each ball flag maps to isLocked, with F meaning unlocked, so only the first ball starts
		// free.
		Assert.Equal("FTTTTTTT", string.Concat(Enumerable.Range(0, 8).Select(i => PlayerPrefs.GetString("ballLockflag" + i))));
		Assert.Equal(0, Gm.Coins);
		Assert.Equal(new[] { false, true, true, true, true, true, true, true }, Gm.balls.Select(b => b.isLocked));
		Assert.True(Gm.mRef.enabled);
		Assert.Equal(0.5f, SoundManager.instatnce.FXVolume);
	}

	[Fact]
	public void SavedValuesOverTheSceneValuesAfterARestart()
	{
		string prefs = TempPrefs();
		Boot(prefs);
		// Each stored value is the opposite of its default, so a restart that kept the scene
		// values would fail every check below.
		EventManager.instance.DataStorage("AvailCoins", "120");
		EventManager.instance.DataStorage("ballLockflag3", "F");
		EventManager.instance.DataStorage("ballLockflag0", "T");
		EventManager.instance.DataStorage("Trophy2", "T");
		EventManager.instance.DataStorage("Reflection", 0, false);
		EventManager.instance.DataStorage("FXVolume", 0.25f, false);
		Run("quit");
		Boot(prefs);
		Assert.Equal(120, Gm.Coins);
		Assert.Equal(new[] { true, true, true, false, true, true, true, true }, Gm.balls.Select(b => b.isLocked));
		Assert.Equal(new[] { false, false, true, false, false }, Gm.tournaments.Select(t => t.isAchived));
		Assert.False(Gm.mRef.enabled);
		Assert.Equal(0.25f, SoundManager.instatnce.FXVolume);
	}
}
