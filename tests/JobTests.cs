/*
 * Plays each job from the home screen that GameTest's constructor boots and waits on, using the
 * same typed commands a player's clicks, keys, drags and taps would give. The tests assert on
 * three things: what the screens show, values held by GameManager and PlayerPrefs, and the
 * labelled report lines that GameTest records ("platform", "played", "seen", "sent"). GameTest's
 * Dispose then fails any test whose run logged an engine error or met a command the game refused.
 * Some tests set coins, ball locks or prefs directly before playing, to begin from the state that
 * earlier games would leave.
 */
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

/// <summary>One test a job of shared/JOBS.md, each played from the home screen as a player plays it.</summary>
public class JobTests : GameTest
{
	/// <summary>
	/// Read through GameManager.instance on each use, so it follows whichever game is booted.
	/// </summary>
	static Transform Ball => Gm.gamePlayBall.transform;
	/// <summary>
	/// Main-screen input is read as the enabled flag of the manager's current screen; pop-ups on
	/// manager 1 or 2 turn it off. The manager must have a current screen, or the property access
	/// throws a NullReferenceException.
	/// </summary>
	static bool InputOn(int manager = 0) => Game.Managers()[manager].mcurGUIItemsManager.enabled;
	/// <summary>
	/// The item must be shown; Game.Shown gives null otherwise, and the chained calls then throw.
	/// </summary>
	static string Texture(string item) => Game.Shown(item).GetComponent<GUITexture>().texture.name;

	[Fact]
	public void Job01_LoadingBarFillsThenSceneOneLoadsAndHomeScreenShows()
	{
		// Boots again and waits only briefly instead of the constructor's five seconds, so the
		// loading screen can be watched from its start.
		game = Game.Boot();
		Run("wait 0.2");
		float bar = Host.GUICalls.Single(c => c.Text == "LoadingBar").Rect.width;
		Assert.True(GameManager.instance == null, "scene 1 loads at a midpoint past a quarter of the load time");
		Run("wait 0.4");
		// The bar measured at 0.2 s must be wider by 0.6 s, so it fills over time instead of
		// jumping.
		Assert.True(Host.GUICalls.Single(c => c.Text == "LoadingBar").Rect.width > bar);
		Run("wait 5");
		Assert.Equal("HomeScreen", Screen());
		Assert.True(Gm.screenManager.enabled);
		Assert.True(GameObject.Find("LoadingScreen") == null);
		// Single fails on zero as well as on two, so scene 1 must bring exactly one GameManager
		// even after this second boot.
		Assert.Single(Host.SceneObjects, o => o.name == "GameManager");
	}

	[Fact]
	public void Job02_HomeButtonsOpenTheirScreensAskThePlatformAndFollowTheBuildType()
	{
		Run("click Exhibition");
		Assert.Equal("BallSelection", Screen());
		Assert.Equal(GameSubType.Exhibition, Gm.Game.gameSubType);
		Assert.Single(Gm.Players);
		// Escape leaves ball selection for home before each next button, so each click starts from
		// the home screen.
		Run("key escape", "click Pass N Play");
		Assert.Equal(GameSubType.OnDevice, Gm.Game.gameSubType);
		Assert.Equal(2, Gm.Players.Count);
		Assert.Contains("22_NextPlayer Button BG", Buttons());
		Run("key escape", "click MultiPlayer");
		Assert.Equal("MultiPlayerScreen", Screen());
		Run("click BackButton", "click Setting");
		Assert.Equal("SettingScreen", Screen());
		Run("click 5_BackButton", "click ShowLeaderBoard", "click Achievement");
		// These names come from the "platform" lines that GameTest records, not from any screen.
		Assert.Contains("Show_Score", Got("platform"));
		Assert.Contains("Show_Achievement", Got("platform"));

		// The build type is changed and then checked only after home is reloaded through Setting
		// and back. Assert.Equal compares in order, so these four must be the only enabled
		// buttons, in child order.
		ExternalInterfaceHandler.Instance.BuildType = eEXTERNAL_Build_Type.Custom;
		Run("click Setting", "click 5_BackButton");
		Assert.Equal(new[] { "Exhibition", "Pass N Play", "MultiPlayer", "Setting" }, Buttons());
	}

	[Fact]
	public void Job03_BallSelectionShowsABallUnlocksItWithCoinsAndStoresTheName()
	{
		Run("click Exhibition", "click 21_Back Button BG1");
		Assert.Equal("HomeScreen", Screen());
		// Ann is the first of two Pass N Play players; NextPlayer moves on to the second before
		// ball 2 is picked.
		Run("click Pass N Play", "type Ann", "click 22_NextPlayer Button BG", "click 14_BallCover 2");
		Assert.Equal("Ball2", Texture("SelectedBall"));
		Assert.Equal(0.38f, Game.Shown("Stat 1").GetComponent<HorozontalSlider>().slidervalue, 3);
		Assert.Equal("Cost : 50 Coins", Text("SelectedBallCost"));
		Assert.True(Shown("SelectedBallLock"));
		// A locked ball offers no Play button.
		Assert.DoesNotContain("23_Play Button BG", Buttons());

		Gm.Coins = 60;                                   // won in earlier games
		Run("click 11_Selected Ball Unlock Button BG");
		// 60 coins less the 50 shown as the cost leaves 10.
		Assert.Equal(10, Gm.Coins);
		Assert.Equal("10", Text("AvailableCoins"));
		Assert.False(Gm.balls[1].isLocked);
		// Ball cover 2 is index 1 in Gm.balls, so its lock flag is stored under "ballLockflag1".
		Assert.Equal("F", PlayerPrefs.GetString("ballLockflag1"));
		Assert.False(Shown("Lock 2"));
		Assert.Equal("UNLOCKED", Text("SelectedBallCost"));
		Assert.Contains("23_Play Button BG", Buttons());
		// On the second and last player, the unlocked ball offers Play and no longer NextPlayer.
		Assert.DoesNotContain("22_NextPlayer Button BG", Buttons());
		Assert.Equal("14_BallCover 2 Selected", Texture("14_BallCover 2"));
		Run("click 15_BallCover 3");
		Assert.Equal("15_BallCover 3 Locked", Texture("15_BallCover 3"));

		// Picking cover 2 again before typing makes it Ben's ball; the check below reads index 1.
		Run("click 14_BallCover 2", "type Ben", "click 23_Play Button BG");
		Assert.Equal("TapToSkipScreen", Screen());
		Assert.Equal(new[] { "Ann", "Ben" }, Gm.Players.Select(p => p.playerName));
		Assert.Equal(1, Gm.Players[1].selectedBallIndexes[0]);
		Assert.Equal("Ann", PlayerPrefs.GetString("Player1CustomName"));
		Assert.Equal("Ben", PlayerPrefs.GetString("Player2CustomName"));
	}

	[Fact]
	public void Job04_CoinPacksStayUnpaidAndCoinPopUpsCloseAndGiveInputBack()
	{
		Run("click Exhibition", "click 2_AvailCoinBG");
		Assert.Equal("BuyCoinsScreen", Screen(1));
		Assert.False(InputOn());
		Run("click 3_Purchase 1 Button", "click 6_Purchase 4 Button");
		// Each pack click reaches the platform but no purchase completes, so the coins stay at 0.
		Assert.Equal(new[] { "InAppConsumable 1", "InAppConsumable 4" }, Got("platform").Where(r => r.StartsWith("InApp")));
		Assert.Equal(0, Gm.Coins);
		Assert.Equal("0", Text("AvailableCoins"));
		Run("click 7_Cancel Button");
		// The pop-up is gone and manager 1 has no screen; input returns to the main screen.
		Assert.Equal("-", Screen(1));
		Assert.True(InputOn());

		// With 0 coins the unlock opens the not-enough-coins pop-up instead of unlocking.
		Run("click 14_BallCover 2", "click 11_Selected Ball Unlock Button BG");
		Assert.Equal("NotEnoughCoinsScreen", Screen(1));
		Run("click 6_Back Button");
		Assert.Equal("-", Screen(1));
		Assert.True(InputOn());
		Run("click 11_Selected Ball Unlock Button BG", "click 5_Buy More Coins Button");
		Assert.Equal("BuyCoinsScreen", Screen(1));
		// The back key closes only the pop-up; the main screen stays on BallSelection.
		Run("key escape");
		Assert.Equal("-", Screen(1));
		Assert.Equal("BallSelection", Screen());
		Assert.True(InputOn());
	}

	[Fact]
	public void Job05_TapToSkipStartsTheGameGlidesTheCameraAndATapPlacesTheBall()
	{
		Run("click Exhibition", "click 23_Play Button BG");
		Assert.Equal("TapToSkipScreen", Screen());
		Assert.Contains(Text("TipText"), Gm.tips);
		Vector3 throwPoint = Gm.ballThrowPoint.position;
		// The distance is taken before any time passes, so the check after half a second shows the
		// camera gliding toward the throw point.
		float far = Vector3.Distance(Camera.main.transform.position, throwPoint);
		Run("wait 0.5");
		Assert.True(Vector3.Distance(Camera.main.transform.position, throwPoint) < far);
		Run("tap");
		// A tap ends the glide at once: the camera sits on the throw point without further
		// waiting.
		Assert.True(Vector3.Distance(Camera.main.transform.position, throwPoint) < 0.001f);
		Assert.Equal("GamePlayScreen", Screen());
		// No name was typed, so the player's name shows as "Device".
		Assert.Equal("Device", Text("PlayerName"));
		WaitFor(ReadyToThrow, "the ball on the line");
		Assert.True(Vector3.Distance(Ball.position, Scenes.BallStart) < 0.01f);
	}

	[Fact]
	public void Job06_ADragForwardThrowsShortOrSidewaysOnesDoNotASwipeSpinsAndTheGutterSounds()
	{
		StartGame("Exhibition");
		// A short forward drag and a purely sideways drag, each followed by a second of waiting,
		// must not throw. The ball's z still matching its start to three places shows it never
		// left the line.
		Run("drag ball 0 10", "wait 1", "drag ball 100 0", "wait 1");
		Assert.Equal("GamePlayScreen", Screen());
		Assert.Equal(InputState.Idle, Control.inputState);
		Assert.Equal(Scenes.BallStart.z, Ball.position.z, 3);

		// A 120-pixel forward drag is enough to throw, and the main screen changes to EmptyScreen
		// during the roll.
		Run("drag ball 0 120");
		Assert.Equal("EmptyScreen", Screen());
		Vector3 velocity = Gm.gamePlayBall.rigidbody.velocity;
		float cameraZ = Camera.main.transform.position.z;
		Assert.True(velocity.z > 5f);
		// A sideways drag after the throw must raise the rightward velocity over the value saved
		// at release.
		Run("drag ball 100 0");
		Assert.True(Gm.gamePlayBall.rigidbody.velocity.x > velocity.x, "a swipe to the right spins the ball right");
		Assert.True(Camera.main.transform.position.z > cameraZ, "the camera follows the ball");
		WaitFor(() => Screen() == "ScoreCardScreen", "the score card");
		// At least one pin tipped more than 45 degrees shows that the roll reached the pins.
		Assert.Contains(Gm.pinManager, p => Vector3.Angle(p.pin.transform.up, Vector3.up) > 45f);

		Run("click TapButton");
		// Gutter drags 30 pixels sideways, and its roll must play the gutter sound.
		Throw(Gutter);
		Assert.Contains("BallSound: BallGutter", Got("played"));
	}

	[Fact]
	public void Job07_TheScoreCardShowsCountSpareStrikeAndTotalsWithPopUpsAndCrowd()
	{
		StartGame("Exhibition", "Ann");
		// Cells appear to be named player_frame_ball, with "t" for the frame total; a gutter ball
		// puts 0 in the first cell.
		Throw(Gutter);
		Assert.Equal("0", Text("1_1_1"));
		Run("click TapButton");
		// Forget before each throw makes the "seen" and "played" checks below count only that
		// throw.
		Forget();
		Throw(Strike);
		// A straight drag after a gutter knocks all ten down, which the card marks as a spare.
		Assert.Equal("/", Text("1_1_2"));
		Assert.Contains("SparePopUpScreen", Got("seen"));
		Assert.Contains("Audience: CrowdSpare", Got("played"));
		Run("click TapButton");
		Forget();
		Throw(Strike);
		Assert.Equal("X", Text("1_2_1"));
		// Frame 1 is a spare (0 then 10) plus the next ball's 10 pins, so its total is 0 + 10 + 10
		// = 20.
		Assert.Equal("20", Text("1_t_1"));
		Assert.Equal("Ann", Text("PlayerName"));
		Assert.Contains("StrikePopUpScreen", Got("seen"));
		Assert.Contains("Audience: CrowdStrike", Got("played"));
		// The tint is read a tenth of a second after the strike.
		Run("wait 0.1");
		Color tint = Game.Shown("1_2_1").GetComponent<GUIText>().color;
		Assert.Equal(new[] { 0.99609375f, 0.3515625f, 0f }, new[] { tint.r, tint.g, tint.b });
	}

	[Fact]
	public void Job08_ThePinSetterKeepsStandingPinsAfterAFirstBallAndResetsAfterTheFrame()
	{
		StartGame("Exhibition");
		// ThreePins leaves some pins standing, so the first ball's count lies between 1 and 9.
		Throw(ThreePins);
		int down = int.Parse(Text("1_1_1"));
		Assert.InRange(down, 1, 9);
		Assert.Equal(eCleanerType.PickAndClean, CleanerController.instance.ecleanerType);
		// After a first ball the pin setter picks up only the standing pins and puts them back.
		// Waiting until the ball can be thrown lets it finish, so Standing should equal 10 minus
		// the pins knocked down.
		WaitFor(ReadyToThrow, "the pin setter to finish", 15);
		Assert.Equal(10 - down, Standing());

		Throw(Strike);
		Assert.Equal("/", Text("1_1_2"));
		// The second ball ends the frame, so the setter changes to clearing and resetting all
		// pins.
		Assert.Equal(eCleanerType.CleanAndReset, CleanerController.instance.ecleanerType);
		Run("click TapButton");
		// Standing counts only pins within 0.01 of their spot and within 1 degree of upright, so
		// all ten must be back right after TapButton.
		Assert.Equal(10, Standing());
		WaitFor(ReadyToThrow, "the next frame");
		Assert.Equal(2, Gm.Players[0].frame);
	}

	[Fact]
	public void Job09_PassNPlayAlternatesFramesEndsAfterTheLastTenthAndRanksBothPlayers()
	{
		// A stored score of 250 sits between the two players' final scores, so the check at the
		// end shows where each is ranked.
		PlayerPrefs.SetString("User1", "Cat");
		PlayerPrefs.SetString("User1Score", "250");
		Gm.balls[1].isLocked = false;                    // unlocked in an earlier game
		// Ball 2 is picked after typing Bob, so only Bob plays with it.
		Run("click Pass N Play", "type Ann", "click 22_NextPlayer Button BG", "type Bob", "click 14_BallCover 2", "click 23_Play Button BG", "tap");
		for (int frame = 1; frame <= 9; frame++)
		{
			Assert.Equal("Ann", Gm.CurrentPlayer.playerName);
			Bowl(Strike);
			WaitFor(ReadyToThrow, "Bob's turn");
			Assert.Equal("Bob", Gm.CurrentPlayer.playerName);
			Bowl(Strike);
		}
		// Ann ends with nine strikes and two gutters. Frames 1-7 score 30 each (210), frame 8
		// scores 10+10+0 (20), frame 9 scores 10+0+0 (10) and frame 10 scores 0, giving the 240
		// checked below.
		Bowl(Gutter, Gutter);
		WaitFor(ReadyToThrow, "Bob's tenth frame");
		Assert.Equal("Bob", Gm.CurrentPlayer.playerName);
		Assert.Equal(9f, Gm.gamePlayBall.rigidbody.mass);  // his own ball
		// Ann has finished but Bob has not, so the game must not be over yet.
		Assert.False(EventManager.instance.isGameoverHappened);
		// Bob's tenth frame needs three strikes to reach 12 in a row and 300.
		Bowl(Strike, Strike, Strike);
		WaitFor(() => Screen() == "GameOverMultiPlayerScreen", "game over");

		Assert.Equal("240", Text("1_t_10"));
		Assert.Equal("300", Text("2_t_10"));
		Assert.Equal("Ann", Text("PlayerName1"));
		Assert.Equal("Bob", Text("PlayerName2"));
		Assert.True(Shown("Winner 2") && !Shown("Winner 1") && !Shown("Tie"));
		Assert.True(Shown("NewHighScore 2"));
		// The top three stored entries must be ordered by score, with both players placed around
		// the stored 250.
		string[] table = Enumerable.Range(1, 3).Select(i => PlayerPrefs.GetString("User" + i) + " " + PlayerPrefs.GetString("User" + i + "Score")).ToArray();
		Assert.Equal(new[] { "Bob 300", "Cat 250", "Ann 240" }, table);
	}

	[Fact]
	public void Job10_ExhibitionGameOverPaysTheBandRewardReportsTheScoreAndGoesHome()
	{
		StartGame("Exhibition", "Ann");
		// Twelve strikes make a perfect 300, the score the reward and report checks below expect.
		Bowl(Repeat(Strike, 12));
		WaitFor(() => Screen() == "GameOverSinglePlayerScreen", "game over");
		Assert.Equal("300", Text("1_t_10"));
		Assert.Equal("50", Text("RewardedCoins"));
		Assert.Equal(50, Gm.Coins);
		Assert.Equal("50", PlayerPrefs.GetString("AvailCoins"));
		Assert.True(Shown("NewHighScore 1"));
		Assert.Contains("Send_Score 300", Got("platform"));
		Assert.Contains("Send_Achievement 5", Got("platform"));
		Assert.Equal("Ann", PlayerPrefs.GetString("User1"));
		Assert.Equal("300", PlayerPrefs.GetString("User1Score"));
		// The one-second wait comes before the menu click, after the game-over screen appears.
		Run("wait 1", "click MenuButtonBG");
		Assert.Equal("HomeScreen", Screen());

		// The check at the top of each pass covers the games finished so far, up to nine. The
		// check after the loop then expects exactly one RateApplication once the tenth game is
		// scored.
		for (int games = 2; games <= 10; games++)       // nine more games, scored as InputControl scores them
		{
			Assert.DoesNotContain("RateApplication", Got("platform"));
			// Twenty balls of 0 play out a whole game without throwing, through the scoring calls
			// InputControl makes.
			Score(NewGame(GameSubType.Exhibition, "Ann")[0], Repeat(0, 20));
			Run("wait 0.5");
		}
		Assert.Single(Got("platform"), r => r == "RateApplication");
	}

	[Fact]
	public void Job11_PauseShowsTheCardAndResumeRestartSettingAndMenuDoWhatTheySay()
	{
		StartGame("Exhibition", "Ann");
		Bowl(Strike);
		WaitFor(ReadyToThrow, "the second frame");
		// The one-second wait comes between pausing and checking the pause screen.
		Run("click 3_PauseButtonBG", "wait 1");
		Assert.Equal("Pause4SinglePlayerScreen", Screen());
		// The pause screen carries the score card, with frame 1's strike on it.
		Assert.Equal("X", Text("1_1_1"));
		Assert.Equal("Ann", Text("PlayerName1"));
		Run("click ResumeButtonBG");
		WaitFor(ReadyToThrow, "the game again");
		// The back key also pauses the game; the pause screen's SettingButton is then clicked.
		Run("key escape", "wait 1", "click SettingButton");
		Assert.Equal("SettingScreen", Screen());
		Run("click 5_BackButton");

		StartGame("Exhibition", "Ann");
		// Restart returns to ball selection with the player's frames emptied, ready for a new
		// game.
		Run("key escape", "wait 1", "click RestartButtonBG");
		Assert.Equal("BallSelection", Screen());
		Assert.Empty(Gm.Players[0].frames);
		Run("click 23_Play Button BG", "tap");
		WaitFor(ReadyToThrow, "a new game");
		Run("click 3_PauseButtonBG", "wait 1", "click MenuButtonBG");
		Assert.Equal("HomeScreen", Screen());
	}

	[Fact]
	public void Job12_TheBallButtonOpensSelectionFromTheGameAndBackResumesWithTheNewBallAndName()
	{
		StartGame("Exhibition", "Ann");
		Gm.Coins = 60;                                   // won in earlier games
		Run("click 2_BallSelectionBG");
		Assert.Equal("BallSelection", Screen());
		// Opened mid-game, selection offers the BG2 back button instead of Play.
		Assert.Contains("21_Back Button BG2", Buttons());
		Assert.DoesNotContain("23_Play Button BG", Buttons());
		Run("type Zed", "click 14_BallCover 2", "click 11_Selected Ball Unlock Button BG");
		Assert.Contains("21_Back Button BG2", Buttons());
		// Even after the ball is unlocked, Play stays absent, so the only way on is back into the
		// running game.
		Assert.DoesNotContain("23_Play Button BG", Buttons());
		Run("click 21_Back Button BG2");
		WaitFor(ReadyToThrow, "the game again");
		Assert.Equal("Zed", Text("PlayerName"));
		// Ball 2 weighs 9, against the 8 of the first ball checked in Job13, so the mass shows the
		// new ball is in play.
		Assert.Equal(9f, Gm.gamePlayBall.rigidbody.mass);
	}

	[Fact]
	public void Job13_FrameSixOffersALockedBonusBallThatStaysLockedWithoutTheVideo()
	{
		StartGame("Exhibition");
		// Five strikes finish five frames, and the offer comes before the sixth frame's ball.
		Bowl(Repeat(Strike, 5));
		WaitFor(() => Screen() == "BonusBallScreen", "the bonus ball offer");
		// The offered ball's weight text must match a locked ball's weight followed by " lb".
		Assert.Contains(Text("BallWeight"), Gm.balls.Where(b => b.isLocked).Select(b => b.weight + " lb"));
		Run("click WatchVideoButton");
		Assert.Contains("Show_Video_Ads", Got("platform"));
		WaitFor(ReadyToThrow, "the game again");
		// The video is asked for but never completes, so the player keeps ball index 0 and its
		// mass of 8.
		Assert.Equal(0, Gm.CurrentPlayer.selectedBallIndexes[0]);
		Assert.Equal(8f, Gm.gamePlayBall.rigidbody.mass);
	}

	[Fact]
	public void Job14_MusicAndEffectsSlidersSetAndStoreTheVolumes()
	{
		// Each slider is dragged past its end: music left to 0 and effects right to 1.
		Run("click Setting", "drag musicSlider -100 0", "drag fxSlider 100 0");
		Assert.Equal(0f, SoundManager.instatnce.BGVolume);
		Assert.Equal(0f, SoundManager.instatnce.bgMusicController.volume);
		Assert.Equal(0f, PlayerPrefs.GetFloat("MusicVolume"));
		Assert.Equal(1f, SoundManager.instatnce.FXVolume);
		Assert.Equal(1f, PlayerPrefs.GetFloat("FXVolume"));
	}

	[Fact]
	public void Job15_SinglePlayerMenuOpensEachModeGoesBackAndChangesTheMenuBall()
	{
		// The single-player menu is loaded directly, without a home-screen button.
		Run("load SinglePlayerScreen", "click Tournament");
		Assert.Equal("TournamentScreen", Screen(1));
		Assert.False(InputOn());
		Run("click CancelButton");
		Assert.Equal("-", Screen(1));
		Assert.True(InputOn());
		Run("click ChangeBallButton");
		// Changing the menu ball must give it the 3D texture of one of the game's balls.
		Assert.Contains(Gm.UIballMovement.renderer.material.mainTexture.name, Gm.balls.Select(b => b.ball3DTexture.name));
		Run("click Practice");
		Assert.Equal("BallSelection", Screen());
		Assert.Equal(GameSubType.Practice, Gm.Game.gameSubType);
		Run("key escape", "load SinglePlayerScreen", "click Exhibition");
		Assert.Equal(GameSubType.Exhibition, Gm.Game.gameSubType);
		Run("key escape", "load SinglePlayerScreen", "click BackButton");
		Assert.Equal("HomeScreen", Screen());
	}

	[Fact]
	public void Job16_PracticePlaysOneFrameAgainAndAgainWithTheTapScoreCard()
	{
		// The practice game is started by hand instead of through StartGame, because practice
		// shows no name to type.
		Run("load SinglePlayerScreen", "click Practice", "click 23_Play Button BG", "tap");
		Throw(ThreePins);
		// Practice shows the TAP score card instead of the frame-by-frame card.
		Assert.Equal("TAPScoreCardScreen", Screen());
		Assert.Equal("Device", Text("PlayerName"));
		Run("click TapButton");
		Throw(Strike);
		Run("click TapButton");
		WaitFor(ReadyToThrow, "the frame again");
		Assert.Equal(1, Gm.Players[0].frame);
		// After the frame's second ball, practice starts frame 1 again with no frames kept.
		Assert.Empty(Gm.Players[0].frames);
		Throw(Strike);
		Assert.Equal("TAPScoreCardScreen", Screen());
	}

	[Fact]
	public void Job17_AMetTournamentTargetShowsTheTrophyPaysAndStoresIt()
	{
		Run("load SinglePlayerScreen", "click Tournament");
		// The first challenge's heading states the target of 60 and the reward of 50 coins that
		// the checks below expect.
		Assert.Equal("Score More Than 60 Reward 50 Coins.", Text("Challange 1 Heading"));
		Run("click Challange1Button", "type Ann", "click 23_Play Button BG", "tap");
		Assert.Equal(60, Gm.Players[0].targetScore);
		Bowl(Repeat(Strike, 12));
		WaitFor(() => Screen() == "TrophyScreen", "the trophy");
		Assert.True(Shown("Trophy 1") && Shown("Achieved") && !Shown("Failed"));
		Assert.Equal("50 Coins", Text("Reward"));
		Assert.Equal("Score: 300", Text("CurrentScore"));
		Assert.Equal(50, Gm.Coins);
		// Challenge 1 is stored under index 0.
		Assert.Equal("T", PlayerPrefs.GetString("Trophy0"));
		// Celebration particles appear after waiting one and a half seconds on the trophy screen.
		Run("wait 1.5");
		Assert.Contains(Host.SceneObjects, o => o.name.StartsWith("CelebParticle"));
		Run("click TapButton", "wait 1");
		Assert.Equal("GameOverSinglePlayerScreen", Screen());
	}

	[Fact]
	public void Job18_NetworkMatchSendsNamesAndShotsShowsTheOtherAndWaitsForBothCards()
	{
		Run("click MultiPlayer", "click WiFi");
		Assert.Contains("StartMultiPlayerWIFI", Got("sent"));
		// The peer commands play the other device: it accepts the match and sends its name before
		// the tap that starts the game.
		Run("peer accept", "type Ann", "click 23_Play Button BG", "peer name Zed", "tap");
		Assert.Contains("SendCurrentPlayerName Ann", Got("sent"));
		Assert.Equal("Zed", Gm.Players[1].playerName);
		// Within 12 seconds the turn timer's warning pop-up must be seen, while the main screen
		// stays on game play.
		WaitFor(() => Got("seen").Contains("WarningPopUpScreen"), "the turn timer's warning", 12);
		Assert.Equal("GamePlayScreen", Screen());
		for (int frame = 1; frame <= 9; frame++)
		{
			Bowl(Strike);
			// Each frame, Ann strikes and the peer scores 4 and 4, so the peer's frames are 8
			// each.
			Run("peer shot 4", "peer shot 4");
		}
		Assert.Contains("SendShotScore 10", Got("sent"));
		// After nine frames, the peer's last-frame display must appear on manager 2 within three
		// seconds.
		WaitFor(() => Screen(2) == "OtherPlayerLastDisplayScreen", "the other player's last-frame display", 3);
		Bowl(Strike, Strike, Strike);
		WaitFor(() => Screen() == "GameOverMultiPlayerScreen", "game over");
		Run("wait 1");
		// Ann has finished but the peer has not, so the game-over screen offers only the menu
		// button and names no winner yet.
		Assert.Equal(new[] { "MenuButtonBG" }, Buttons());
		Assert.False(Shown("Winner 1") || Shown("Winner 2") || Shown("Tie"));
		Run("peer shot 4", "peer shot 4");
		// Ten frames of 4 + 4 give the peer 80.
		Assert.Equal("80", Text("2_t_10"));
		Assert.True(Shown("Winner 1"));
		Assert.Equal("300", PlayerPrefs.GetString("User1Score"));
		// A second match starts from the menu. A peer shot of 6 must be the only score in the
		// first frame, so nothing is carried over from the first match.
		Run("click MenuButtonBG", "click MultiPlayer", "click WiFi", "peer accept", "peer shot 6");
		Assert.Equal(new[] { 6 }, Gm.Players[1].frames[0].shotScore);
	}

	[Fact]
	public void Job19_RecordsBrowseTrophiesAskForGlobalScoresAndShowTheLocalTable()
	{
		PlayerPrefs.SetString("User1", "Ann");
		PlayerPrefs.SetString("User1Score", "180");
		// Index 1 is the second trophy, so the record screen shows a locked first trophy and an
		// achieved second one.
		Gm.tournaments[1].isAchived = true;
		Run("load RecordScreen");
		Assert.True(Shown("Trophy 1"));
		Assert.Equal("TrophyLocked", Texture("Achieved"));
		Assert.True(Shown("HelpText 1"));
		// On the first trophy there is nothing to the left, so no LeftButton is offered.
		Assert.DoesNotContain("LeftButton", Buttons());
		Run("click RightButton");
		Assert.True(Shown("Trophy 2") && !Shown("Trophy 1"));
		Assert.Equal("TrophyAchieved", Texture("Achieved"));
		Assert.False(Shown("HelpText 1"));
		Assert.Contains("LeftButton", Buttons());
		Run("click GlobalScoreButton", "click LocalScoreButton");
		Assert.Contains("Show_Score", Got("platform"));
		// Local scores open as a pop-up on manager 1, filled from the stored User1 entries.
		Assert.Equal("LocalRecordScreen", Screen(1));
		Assert.Equal("Ann", Text("Name 1"));
		Assert.Equal("180", Text("Score 1"));
		Assert.False(InputOn());
		Run("click CancelButton");
		Assert.True(InputOn());
		Run("click BackButton");
		Assert.Equal("HomeScreen", Screen());
	}

	[Fact]
	public void Job20_ShopUnlocksABallWithCoinsRefusesWhenShortAndBuysCoins()
	{
		Run("load ShopScreen", "click BallCover 2");
		Assert.Equal("50 Coins", Text("SelectedBallCost"));
		Assert.Equal("9 lbs", Text("SelectedBallWeight"));
		Run("click UnlockBallButton");
		// With 0 coins the unlock opens a pop-up on manager 2 and plays the error sound.
		Assert.Equal("InsufficientCoinScreen", Screen(2));
		Assert.Contains("SoundManager: Error", Got("played"));
		Assert.False(InputOn());
		// No click is made, so the shop's input must come back within three seconds with the ball
		// still locked.
		WaitFor(() => InputOn(), "the shop's input back", 3);
		Assert.True(Gm.balls[1].isLocked);

		Gm.Coins = 70;
		Forget();
		Run("click UnlockBallButton");
		// 70 coins less the 50-coin cost leaves 20.
		Assert.Equal(20, Gm.Coins);
		Assert.Equal("20", Text("AvailableCoins"));
		Assert.Equal("F", PlayerPrefs.GetString("ballLockflag1"));
		Assert.False(Shown("Lock 2"));
		Assert.Single(Got("played"), p => p == "SoundManager: Unlock");
		Forget();
		Run("click AvailCurrencyButton", "click 3_Purchase 1 Button", "click 7_Cancel Button");
		// Buying coins plays no unlock sound and, with the purchase never completing, leaves the
		// 20 coins as they were.
		Assert.DoesNotContain("SoundManager: Unlock", Got("played"));
		Assert.Contains("InAppConsumable 1", Got("platform"));
		Assert.Equal(20, Gm.Coins);
		Assert.True(InputOn());
		Run("click BackButton");
		Assert.Equal("HomeScreen", Screen());
	}

	[Fact]
	public void Job21_QuitConfirmationNoAndBackCloseItYesGoesHomeAndEndsTheSession()
	{
		// The confirmation pop-up is loaded straight after a network match is accepted, while the
		// main screen is on ball selection.
		Run("click MultiPlayer", "click WiFi", "peer accept", "load ConfirmationPopUp");
		Assert.Equal("ConfirmationPopUp", Screen(1));
		Assert.False(InputOn());
		Run("click NoButton");
		Assert.Equal("-", Screen(1));
		Assert.True(InputOn());
		// The back key closes only the pop-up and leaves BallSelection on the main screen.
		Run("load ConfirmationPopUp", "key escape");
		Assert.Equal("-", Screen(1));
		Assert.Equal("BallSelection", Screen());
		Assert.True(InputOn());
		Run("load ConfirmationPopUp", "click YesButton", "wait 0.5");
		Assert.Equal("HomeScreen", Screen());
		Assert.Contains("QuitGameSession Session Ended_The other player left the game", Got("sent"));
	}

	[Fact]
	public void Job22_CoinsTrophiesLocksNamesAndVolumesSurviveARestart()
	{
		// Both boots use this prefs file, so the second boot reads what the first one stored.
		string prefs = TempPrefs();
		Boot(prefs);
		Gm.Coins = 120;
		// Ball cover 3 is index 2. Starting from 120 coins, the 20 checked after the restart means
		// the unlock cost 100.
		Run("load ShopScreen", "click BallCover 3", "click UnlockBallButton", "click BackButton");
		Run("click Setting", "drag musicSlider -100 0", "click 5_BackButton");
		Run("click Exhibition", "type Ann", "click 23_Play Button BG");
		// The trophy is stored through EventManager directly instead of by winning a tournament.
		EventManager.instance.DataStorage("Trophy2", "T");   // as TrophyScreen stores a won trophy
		// The quit comes before the second boot, so everything stored above is in the file that
		// boot reads.
		Run("quit");

		Boot(prefs);
		Assert.Equal(20, Gm.Coins);
		Assert.False(Gm.balls[2].isLocked);
		Assert.True(Gm.balls[1].isLocked);
		Assert.True(Gm.tournaments[2].isAchived);
		Assert.Equal(0f, SoundManager.instatnce.BGVolume);
		Run("click Exhibition");
		// The name field on ball selection must be filled with the name typed before the restart.
		Assert.Contains(Host.GUICalls, c => c.Kind == "TextArea" && c.Text == "Ann");
	}

	[Fact]
	public void Job23_MenuAndGameMusicChangeTracksAndEffectsPlay()
	{
		// Records are kept from the constructor's boot, so the menu track started at boot is
		// already there.
		Assert.Contains("BGMusic: MenuMusic", Got("played"));
		StartGame("Exhibition");
		Assert.Contains("SoundManager: Click", Got("played"));
		Assert.Contains("BGMusic: GameMusic1", Got("played"));
		Forget();
		// After 61 seconds of play, the first game track must have given way to the second or
		// third.
		Run("wait 61");
		Assert.Contains(Got("played"), p => p == "BGMusic: GameMusic2" || p == "BGMusic: GameMusic3");
		Forget();
		// The 50-second wait covers the length of either track, so another GameMusic track must
		// have started by its end.
		Run("wait 50");                                  // GameMusic2 lasts 45 s, GameMusic3 50 s
		Assert.Contains(Got("played"), p => p.StartsWith("BGMusic: GameMusic"));
		Throw(Strike);
		Assert.Contains("SoundManager: PinHit", Got("played"));
		Assert.Contains("SoundManager: PinsHit", Got("played"));
		Assert.Contains("Audience: CrowdStrike", Got("played"));
	}

	[Fact]
	public void Job24_TipsFpsSpriteSheetLedAspectAndTheMenuBallAnimate()
	{
		Assert.Contains(Host.GUICalls, c => c.Kind == "LayoutLabel" && c.Text == "30.00");
		// The backdrop's x scale of 1.125 is checked to three places.
		Assert.Equal(1.125f, GameObject.Find("Backdrop").transform.localScale.x, 3);
		Material banner = GameObject.Find("Banner").renderer.material, led = Gm.displayBoard.renderer.material;
		Vector2 frame = banner.GetTextureOffset("_MainTex");
		var ledOffsets = new System.Collections.Generic.HashSet<float>();
		// Sampled every half second for four seconds, the LED offset must take only the two values
		// checked below.
		for (int i = 0; i < 8; i++) { Run("wait 0.5"); ledOffsets.Add(led.GetTextureOffset("_MainTex").y); }
		Assert.NotEqual(frame, banner.GetTextureOffset("_MainTex"));
		for (int i = 0; i < 3; i++)                      // a frame at a time: the sheet steps whole cells
		{
			Run("wait 0.03");
			// A texture-offset x times 24 that stays whole means the banner steps by whole cells,
			// not by fractions.
			float cells = banner.GetTextureOffset("_MainTex").x * 24;
			Assert.Equal(Mathf.Round(cells), cells, 3);
		}
		Assert.Equal(new[] { 0f, 0.25f }, ledOffsets.OrderBy(y => y));

		Run("load SinglePlayerScreen", "wait 1.5", "click Exhibition", "wait 1.5");
		// After Exhibition the menu ball must have stopped, resting at a local y of -0.6.
		Assert.False(Gm.UIballMovement.getStatus());
		Assert.Equal(-0.6f, Gm.UIballMovement.transform.localPosition.y, 2);

		Run("click 23_Play Button BG");
		var tips = new System.Collections.Generic.HashSet<string>();
		// Twelve samples half a second apart must show at least two different tips.
		for (int i = 0; i < 12; i++) { tips.Add(Text("TipText")); Run("wait 0.5"); }
		Assert.True(tips.Count >= 2, "the tip changes each time round");
	}
}
