/*
 * Runs one bowling match in a Unity scene. Awake loads saved coins, trophies, ball locks and the
 * reflection setting, or writes defaults when none are stored; it then registers for the game
 * start and game over events and records where the ball and each pin begin. GameStart picks the
 * first player and stands the pins; UpdateScore then works in two phases. With isResetRequired
 * false it records a shot's display marks and advances the frame; with it true, as SetGamePlayBall
 * calls it, it resets pins, switches player and may raise game over. GameOver picks the result
 * screen, reports the score and sometimes asks for a rating.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;

/// <summary>
/// Serializable holder pairing a name with two lists of text items, one list for per-shot scores
/// and one for running totals.
/// </summary>
[Serializable]
public class UIScoreManager
{
	public string name = string.Empty;
	public List<GUIItemText> shotScores = new List<GUIItemText>();
	public List<GUIItemText> totalScores = new List<GUIItemText>();
}
/// <summary>
/// Scene-wide match controller, reachable through the static instance that Awake assigns; the pin
/// list, current player and isFrameChanged are shared by the scoring, pin and camera methods below.
/// </summary>
public class GameManager : MonoBehaviour
{

	public delegate void UpdateScoreInSession();
	/// <summary>
	/// Delegate slot with no invocation in this class; other code may assign or call it.
	/// </summary>
	public UpdateScoreInSession OnreceiveUpdateScore;
	public List<BallsManager> balls = new List<BallsManager>();
	public List<TournamentManager> tournaments = new List<TournamentManager>();
	/// <summary>
	/// Rebuilt from scratch by GetAvailablePins and DeactivatePinPhysic; FreezeAvailablePins only
	/// touches entries marked active.
	/// </summary>
	private List<AvailablePins> availablePins = new List<AvailablePins>();
	private GameState gameState = new GameState();
	public List<AddPlayer> addPlayer = new List<AddPlayer>();
	public GameObject mainCamera = null;
	public Transform ballSelectionPoint = null;
	public Transform ballThrowPoint = null;
	public GameObject gamePlayBall = null;
	public GameObject[] availBalls = null;
	public List<PinManager> pinManager = null;
	public ScreenManager screenManager = null;
	public ScreenManager subScreenManager = null;
	public ScreenManager subSubScreenManager = null;
	public GUIBallMovement UIballMovement = null;
	public List<string> tips = new List<string>();
	public LedController displayBoard = null;
	public MirrorReflection mRef = null;
	public string timeOutHeading = string.Empty;
	public string timeOutSubHeading = string.Empty;
	public string sessionForceQuitHeading = string.Empty;
	public string sessionForceQuitSubHeading = string.Empty;
	/// <summary>
	/// Number of finished games between rating requests; Awake sets it to 10.
	/// </summary>
	private int maxGameCountForRateApp = 0;
	/// <summary>
	/// Held only in memory, so the count toward a rating request starts again at 0 each time the
	/// app is launched.
	/// </summary>
	private int gameCount = 0;
	public AddPlayer currentPlayer = null;
	private int availableCoins = 0;
	public List<AddPlayer> Players
	{

		get { return addPlayer; }
	}
	public AddPlayer CurrentPlayer
	{

		get { return currentPlayer; }
	}
	public List<AvailablePins> AvailablePins
	{

		get { return availablePins; }
	}
	public GameState Game
	{

		get { return gameState; }
	}
	/// <summary>
	/// Setting Coins also writes the value to storage under "AvailCoins", so every change,
	/// including the reward added in GetRewardedCoins, is saved at once.
	/// </summary>
	public int Coins {
		get {
			return availableCoins;
		}
		set {
			availableCoins = value;
			EventManager.instance.DataStorage("AvailCoins",availableCoins+string.Empty,false);
		}
	}

	/// <summary>
	/// Scene position of the play ball captured in Awake; ballDefaultPos is derived from it.
	/// </summary>
	private Vector3 ballRequiredPos = Vector3.zero;
	private Vector3 ballDefaultPos = Vector3.zero;



	void Awake()
	{
		maxGameCountForRateApp = 10;

		PlayerPrefs.Save();
		int index = 0;
		// DataStorage reads when its third argument is true and writes when it is false; an empty
		// coin read is taken as the first launch, so defaults are written instead of read.
		if (EventManager.instance.DataStorage("AvailCoins", string.Empty, true) == string.Empty)
		{

			Coins = 0;
			EventManager.instance.DataStorage("Reflection", 1, false);
			EventManager.instance.DataStorage ("AvailCoins", Coins + string.Empty, false);
			EventManager.instance.DataStorage ("isAdsActivated", "1",false);
			EventManager.instance.DataStorage ("MusicVolume", 0.5f, false);
			EventManager.instance.DataStorage ("FXVolume", 0.5f, false);
			// Seeds one "Trophy<i>" key per tournament from its inspector flag, "T" for achieved
			// and "F" otherwise, so later launches can restore it.
			for (index = 0; index < tournaments.Count; index++)
			{
				if (tournaments[index].isAchived)
					EventManager.instance.DataStorage("Trophy" + index, "T", false);
				else
					EventManager.instance.DataStorage ("Trophy" + index, "F", false);
			}
			for (index = 0; index < balls.Count; index++)
			{
				if (balls[index].isLocked)
					EventManager.instance.DataStorage("ballLockflag" + index, "T", false);
				else
					EventManager.instance.DataStorage ("ballLockflag" + index, "F", false);
			}
		}
		else
		{
			// int.Parse throws if the stored coin text is not a whole number.
			Coins = int.Parse(EventManager.instance.DataStorage("AvailCoins",string.Empty,true));
			for (index = 0; index < tournaments.Count; index++)
			{
				// Any stored value other than "T" restores the trophy as not achieved; ball locks
				// below follow the same rule.
				if (EventManager.instance.DataStorage("Trophy" + index, "T", true) == "T")
					tournaments[index].isAchived = true;
				else
					tournaments[index].isAchived = false;
			}
			for (index = 0; index < balls.Count; index++)
			{
				if (EventManager.instance.DataStorage("ballLockflag" + index, "T", true) == "T")
					balls[index].isLocked = true;
				else
					balls[index].isLocked = false;
			}
		}
		// Reflection is stored as 1 or 0 by UpdateReflection; anything but 1 turns it off.
		if (EventManager.instance.DataStorage("Reflection",0, true) == 1)
			UpdateReflection (true);
		else
			UpdateReflection (false);
		ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Initialize, string.Empty, null);
		// Assigned only after the storage and external calls above, so those steps cannot go
		// through instance.
		instance = this;
		EventManager.instance.GameStart += new EventManager.GameState(GameStart);
		EventManager.instance.GameOver += new EventManager.GameState(GameOver);
		// Disabling the component stops Unity's per-frame callbacks on it; the event handlers
		// registered above still run.
		enabled = false;
		ballRequiredPos = gamePlayBall.transform.position;
		// The waiting spot is two units back along world z from the scene spot: a ball at (0, 0.1,
		// 5) gives (0, 0.1, 3).
		ballDefaultPos = ballRequiredPos - 2 * Vector3.forward;

		for (index = 0; index < pinManager.Count; index++)
		{

			// Captures each pin's standing spot from the scene; ResetPins, GetAvailablePins and
			// DeactivatePinPhysic all return pins to or compare with it.
			pinManager[index].defaultPostion = pinManager[index].pin.transform.position;
			pinManager[index].isActive = true;
		}

		gamePlayBall.renderer.enabled = false;
	}

	public void ResetData()
	{
		// Switches to the menu music and reinitialises every player in the list.
		SoundManager.instatnce.UIBGMusicSound();
		foreach (AddPlayer player in addPlayer)
		{
			player.init();
		}
	}

	/// <summary>
	/// Handler for the game start event; pause and resume handlers are added here on each start,
	/// and both are empty.
	/// </summary>
	void GameStart()
	{
		EventManager.instance.GamePause += new EventManager.GameState(GamePause);
		EventManager.instance.GameResume += new EventManager.GameState(GameResume);
		gamePlayBall.renderer.enabled = false;



		isFrameChanged = false;
		// Outside tournaments the first player's target score is cleared.
		if (gameState.gameSubType != GameSubType.Tournament && Players.Count >0)
		{
			Players[0].targetScore=0;
		}
		if (addPlayer.Count > 0)
		{

			currentPlayer = addPlayer[0];
		}
		else
			Debug.Log("Players are not added");
		ResetPins();
		SetUICamera(CameraMovementType.targetbased,true);
	}

	void GamePause()
	{
	}

	void GameResume()
	{
	}

	/// <summary>
	/// Handler for the game over event. The reported score is the last entry of the current
	/// player's final totals list, or 0 when that list is empty. Practice and CashPlay load no
	/// result screen.
	/// </summary>
	void GameOver()
	{
		int score = 0;
		if (currentPlayer.finalTotalScoreList.Count > 0)
			score = int.Parse(currentPlayer.finalTotalScoreList[currentPlayer.finalTotalScoreList.Count - 1]);
		SetUICamera(CameraMovementType.elliptical,true);
		switch (gameState.gameType)
		{

			case GameType.SinglePlayer:
				switch (gameState.gameSubType)
				{
					case GameSubType.Practice:
						break;
					case GameSubType.Exhibition:

						screenManager.LoadScreen("GameOverSinglePlayerScreen");
						break;
					case GameSubType.Tournament:

						screenManager.LoadScreen("TrophyScreen");
						break;
				}
				break;
			case GameType.MultiPlayer:
				switch (gameState.gameSubType)
				{
					case GameSubType.OnDevice:
						
									screenManager.LoadScreen ("GameOverMultiPlayerScreen");
						break;
					case GameSubType.WiFi:

						screenManager.LoadScreen ("GameOverMultiPlayerScreen");
						break;
					case GameSubType.BlueTooth:

						screenManager.LoadScreen ("GameOverMultiPlayerScreen");
						break;
					case GameSubType.CashPlay:

						break;
				}
				break;
		}

		instance.gamePlayBall.renderer.enabled = false;
		ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Send_Score, score + string.Empty, null);
		gameCount++;
		// With the limit of 10, the tenth finished game sends a rating request and the count
		// restarts, so the next one comes after ten more.
		if(gameCount >= maxGameCountForRateApp)
		{
			ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.RateApplication, string.Empty, null);
			gameCount = 0;
		}
	}

	/// <summary>
	/// Input is stopped before every camera change. Elliptical mode ignores isSmoothRequired;
	/// target mode moves the camera toward the throw point's pose.
	/// </summary>
	public void SetUICamera(CameraMovementType type,bool isSmoothRequired)
	{
		GetComponent<InputControl>().StopControl();

		switch (type)
		{

			case CameraMovementType.elliptical:
				mainCamera.GetComponent<CameraController>().
					Init(type);
				break;
			case CameraMovementType.targetbased:
				mainCamera.GetComponent<CameraController>().
					Init(CameraMovementType.targetbased,
					ballThrowPoint.position, ballThrowPoint.rotation, isSmoothRequired);
				break;
		}

	}
	/// <summary>
	/// Coroutine that adopts the given camera as mainCamera and waits 0.1 seconds before ball
	/// selection input starts using its transform.
	/// </summary>
	public IEnumerator ActivateBallSelection(Camera cam)
	{
		mainCamera = cam.gameObject;
		yield return new WaitForSeconds(0.1f);
		GetComponent<InputControl>().ActivateBallSelection(mainCamera.transform);
	}
	/// <summary>
	/// Snaps the camera to the throw point and puts the ball at its waiting spot under input
	/// control. The texture comes from the argument, but mass and bounciness come from the current
	/// player's first selected ball index, not from ballIndex. sharedMaterial is the physic
	/// material asset shared by every collider using it, so bounciness changes for all of them.
	/// </summary>
	public void SelectBall(Texture texture,int ballIndex)
	{
		mainCamera.transform.position = ballThrowPoint.transform.position;
		mainCamera.transform.rotation = ballThrowPoint.transform.rotation;
		gamePlayBall.transform.position = ballDefaultPos;
		GetComponent<InputControl>().StartControl
			(gamePlayBall, mainCamera.transform);
		if(ballIndex >=0 )
		{
			gamePlayBall.renderer.material.SetTexture ("_MainTex", texture);
			gamePlayBall.rigidbody.mass = balls[CurrentPlayer.selectedBallIndexes[0]].weight;
			gamePlayBall.collider.sharedMaterial.bounciness = balls[CurrentPlayer.selectedBallIndexes[0]].bounciness;
			UpdateScore (CurrentPlayer, true);
		}
		// SetGamePlayBall runs whether or not a ball index was given, and it calls UpdateScore in
		// reset mode again.
		SetGamePlayBall ();
	}

	/// <summary>
	/// Puts the ball back at its waiting spot, kinematic and without gravity so it stays put until
	/// thrown. It calls UpdateScore in reset mode, which is where a finished frame turns into a
	/// player change or game over, then sets a 40 degree field of view and shows the ball.
	/// </summary>
	public void SetGamePlayBall()
	{
		instance.gamePlayBall.renderer.enabled = false;
		gamePlayBall.rigidbody.useGravity = false;
		gamePlayBall.rigidbody.isKinematic = true;
		gamePlayBall.transform.position = ballDefaultPos;
		UpdateScore (CurrentPlayer, true);
		mainCamera.camera.fieldOfView = 40;
		gamePlayBall.renderer.enabled = true;
		if (displayBoard != null)
			displayBoard.Initialize(FrameState.Normal);
	}

	/// <summary>
	/// Stands every pin at its captured spot, upright and kinematic without gravity, so none move
	/// until ActivatePins gives them physics again.
	/// </summary>
	public void ResetPins()
	{

		for (int index = 0; index < pinManager.Count; index++)
		{
			pinManager[index].isActive = true;
			pinManager[index].pin.transform.position = pinManager[index].defaultPostion;
			pinManager[index].pin.transform.rotation = Quaternion.identity;
			pinManager[index].pin.rigidbody.isKinematic = true;

			pinManager[index].pin.rigidbody.useGravity = false;
			pinManager[index].pin.collider.enabled = true;
			pinManager[index].pin.renderer.enabled = true;
		}
	}
	/// <summary>
	/// Straightens only the rotation of pins marked standing and makes them kinematic; their
	/// positions are left as they are.
	/// </summary>
	public void FreezeAvailablePins()
	{
		foreach (AvailablePins avp in AvailablePins)
		{
			if (avp.isActive)
			{
				
				avp.availPin.rotation = Quaternion.identity;
				avp.availPin.rigidbody.isKinematic = true;
			}
		}
	}

	/// <summary>
	/// Counts pins that went down by testing each pin's height and tilt. A pin stands when its y is
	/// above 0.09 and at most 0.12 and it tilts 35 degrees or less from up: y 0.10 with a 20 degree
	/// lean stands, while y 0.13 or a 40 degree lean does not.
	/// </summary>
	public int GetAvailablePins()
	{
		availablePins = new List<AvailablePins>();
		int fallenPins = 0;
		for (int index = 0; index < pinManager.Count; index++)
		{
			if (pinManager[index].pin.transform.position.y > 0.09f && pinManager[index].pin.transform.position.y <= 0.12f)
			{
				if (Vector3.Angle(pinManager[index].pin.transform.up, Vector3.up) <= 35f)
				{
					pinManager[index].isActive = true;
					AvailablePins availablePin = new AvailablePins();
					availablePin.availPin = pinManager[index].pin.transform;
					availablePin.isActive = true;
					availablePin.defaultPos = pinManager[index].defaultPostion;
					availablePins.Add(availablePin);
				}
				else
				{
					// A down pin flips isActive instead of clearing it, and only pins left
					// inactive are counted. A pin knocked over on shot one goes from active to
					// inactive and counts 1; still down at the next call, it flips back to active
					// and adds nothing.
					if (pinManager[index].isActive)
						pinManager[index].isActive = false;
					else
						pinManager[index].isActive = true;
					AvailablePins availablePin = new AvailablePins();
					availablePin.availPin = pinManager[index].pin.transform;
					availablePin.isActive = false;
					availablePins.Add(availablePin);
				}
				
			}
			else
			{
				if (pinManager[index].isActive)
					pinManager[index].isActive = false;
				else
					pinManager[index].isActive = true;
				// Entries for down pins are marked inactive and get no default position.
				AvailablePins availablePin = new AvailablePins();
				availablePin.availPin = pinManager[index].pin.transform;
				availablePin.isActive = false;
				availablePins.Add(availablePin);
			}
			if (!pinManager[index].isActive)
				fallenPins++;
		}
		return fallenPins;
	}

	/// <summary>
	/// Reads player.shotNumber, the shot just taken, and player.frame, which is 1-based, so
	/// frames[frame - 1] is the frame in play. A frame's sum() adds its shot scores. Strike and
	/// spare pop-ups show for the first player, or for any player outside BlueTooth and WiFi play,
	/// since &amp;&amp; binds tighter than ||.
	/// </summary>
	public void UpdateScore(AddPlayer player, bool isResetRequired)
	{
		switch (player.shotNumber)
		{
			case 1:
				if (player.frames[player.frame - 1].sum() == 10)
				{
					if (!isResetRequired)
					{
						
						player.frames[player.frame - 1].state = FrameState.Strike;
						if (player == Players[0] || instance.Game.gameSubType != GameSubType.BlueTooth && instance.Game.gameSubType != GameSubType.WiFi)
						{
							subScreenManager.LoadScreen("StrikePopUpScreen");
							SoundManager.instatnce.AudienceEffectSound(FrameState.Strike);
						}
						// Before the last frame a strike ends the frame: "X" plus an empty mark
						// fills both boxes, and shotNumber is set to 0. In the last frame only "X"
						// is added, so a second shot follows.
						if (player.frame != player.maxFrames)
						{
							player.frames[player.frame - 1].shotScoreToDisplay.Add("X");
							player.frames[player.frame - 1].shotScoreToDisplay.Add(string.Empty);
							player.shotNumber = 0;
							player.frame++;
							isFrameChanged = true;
						}
						else
							player.frames[player.frame - 1].shotScoreToDisplay.Add("X");
					}
				}
				else
				{
					if (!isResetRequired)
						player.frames[player.frame - 1].shotScoreToDisplay.Add(player.frames[player.frame - 1].shotScore[0] + string.Empty);
				}
				break;
			case 2:
				// Last frame, second shot. Under 10 the frame is open and ends here. 3 then 7 is a
				// spare shown as "/". 10 then 0 also sums to 10, but its zero second shot leaves
				// it to the final branch, which shows "0". 10 then 10 makes 20, shown as "X". 10
				// then 4 shows "4".
				if (player.frame == player.maxFrames)
				{
					int score = player.frames[player.frame - 1].sum();
					if (score < 10)
					{
						if (!isResetRequired)
						{
							player.frames[player.frame - 1].shotScoreToDisplay.Add(player.frames[player.frame - 1].shotScore[1] + string.Empty);
							player.frames[player.frame - 1].state = FrameState.Normal;
							player.shotNumber = 0;
							player.frame++;
							isFrameChanged = true;

						}
						else
							ResetPins();
					}
					else if (score == 10 && player.frames[player.frame - 1].shotScore[player.shotNumber - 1] != 0)
					{
						if (!isResetRequired)
						{
							player.frames[player.frame - 1].shotScoreToDisplay.Add("/");
							player.frames[player.frame - 1].state = FrameState.Spare;
							if (player == Players[0] || instance.Game.gameSubType != GameSubType.BlueTooth && instance.Game.gameSubType != GameSubType.WiFi)
							{
								subScreenManager.LoadScreen("SparePopUpScreen");
								SoundManager.instatnce.AudienceEffectSound(FrameState.Spare);
							}
						}
						else
							ResetPins();
					}
					else if (score == 20)
					{
						if (!isResetRequired)
						{
							player.frames[player.frame - 1].shotScoreToDisplay.Add("X");
							if (player == Players[0] || instance.Game.gameSubType != GameSubType.BlueTooth && instance.Game.gameSubType != GameSubType.WiFi)
							{
								subScreenManager.LoadScreen("StrikePopUpScreen");
								SoundManager.instatnce.AudienceEffectSound(FrameState.Strike);
							}
						}
						else
							ResetPins();
					}
					else
					{
						if (!isResetRequired)
							player.frames[player.frame - 1].shotScoreToDisplay.Add(player.frames[player.frame - 1].shotScore[1] + string.Empty);
					}
				}
				else
				{
					// Before the last frame a second shot always ends the frame, as a spare when
					// both shots make 10 and as an open frame otherwise.
					if (!isResetRequired)
					{

						if (player.frames[player.frame - 1].sum() == 10)
						{
							player.frames[player.frame - 1].state = FrameState.Spare;
							if (player == Players[0] || instance.Game.gameSubType != GameSubType.BlueTooth && instance.Game.gameSubType != GameSubType.WiFi)
							{
								subScreenManager.LoadScreen("SparePopUpScreen");
								SoundManager.instatnce.AudienceEffectSound(FrameState.Spare);
							}
							player.frames[player.frame - 1].shotScoreToDisplay.Add("/");
						}
						else if (!isResetRequired)
						{
							player.frames[player.frame - 1].state = FrameState.Normal;

							player.frames[player.frame - 1].shotScoreToDisplay.Add(player.frames[player.frame - 1].shotScore[1] + string.Empty);
						}
						player.shotNumber = 0;
						player.frame++;
						isFrameChanged = true;
					}
				}
				break;
			case 3:
				// Third shot of the last frame: after an opening strike, shots two and three
				// adding to 10 count as a spare, shown as "/", unless the third shot was 0: then
				// the second was a strike, and "0" shows with no spare pop-up.
				if (player.frames[player.maxFrames - 1].shotScore[0] == 10)
				{
					if (player.frames[player.maxFrames - 1].shotScore[1] + player.frames[player.maxFrames - 1].shotScore[2] == 10)
					{
						if (!isResetRequired)
						{
							if (player.frames[player.maxFrames - 1].shotScore[2] == 0)
								player.frames[player.frame - 1].shotScoreToDisplay.Add("0");
							else
								player.frames[player.frame - 1].shotScoreToDisplay.Add("/");
							if (player.frames[player.maxFrames - 1].shotScore[2] != 0 && (player == Players[0] || instance.Game.gameSubType != GameSubType.BlueTooth && instance.Game.gameSubType != GameSubType.WiFi))
							{
								subScreenManager.LoadScreen("SparePopUpScreen");
								SoundManager.instatnce.AudienceEffectSound(FrameState.Spare);
							}
						}
						else
							ResetPins();
					}
					else if (player.frames[player.maxFrames - 1].shotScore[2] == 10)
					{
						if (!isResetRequired)
						{
							player.frames[player.frame - 1].shotScoreToDisplay.Add("X");
							if (player == Players[0] || instance.Game.gameSubType != GameSubType.BlueTooth && instance.Game.gameSubType != GameSubType.WiFi)
							{
								subScreenManager.LoadScreen("StrikePopUpScreen");
								SoundManager.instatnce.AudienceEffectSound(FrameState.Strike);
							}
						}
						else
							ResetPins();
					}
					else
					{
						if (!isResetRequired)
							player.frames[player.frame - 1].shotScoreToDisplay.Add(player.frames[player.frame - 1].shotScore[2] + string.Empty);
						else
							ResetPins();
					}
				}
				else if (player.frames[player.maxFrames - 1].shotScore[2] == 10)
				{
					if (!isResetRequired)
					{
						player.frames[player.frame - 1].shotScoreToDisplay.Add("X");
						if (player == Players[0] || instance.Game.gameSubType != GameSubType.BlueTooth && instance.Game.gameSubType != GameSubType.WiFi)
						{
							subScreenManager.LoadScreen("StrikePopUpScreen");
							SoundManager.instatnce.AudienceEffectSound(FrameState.Strike);
						}
					}
					else
						ResetPins();
				}
				else
				{
					if (!isResetRequired)
						player.frames[player.frame - 1].shotScoreToDisplay.Add(player.frames[player.frame - 1].shotScore[2] + string.Empty);
					else
						ResetPins();
				}
				// The recording call moves frame to maxFrames + 1, which is the finished state
				// that the game over checks below look for.
				if (!isResetRequired)
				{
					player.shotNumber = 0;
					player.frame++;
					isFrameChanged = true;	
				}
				break;
		}
		// Totals are recalculated on both the recording call and the reset call.
		player.UpdateScore();
		int index = 0;
		// isFrameChanged is set when a recording call ends a frame and is cleared by the next
		// reset call, which is when the turn passes on.
		if (isResetRequired && isFrameChanged) {
			isFrameChanged = false;
			ChangePlayer ();
		}
		for (index = 0; index < addPlayer.Count; index++)
		{

			if (addPlayer[index].Equals(player))
				break;
		}

		// In BlueTooth and WiFi play only the first player's finish raises game over, and Players
		// must hold at least two entries. Otherwise the check uses currentPlayer after any switch
		// above. With two players and 10 frames, the first player's finish switches to the second,
		// who is still on frame 10, so nothing fires; the second player's finish wraps back to the
		// first, already on frame 11, and game over is raised.
		if (gameState.gameSubType == GameSubType.BlueTooth || gameState.gameSubType == GameSubType.WiFi)
		{

			if (player.Equals(Players[1]))
				return;
			if (player.frame == player.maxFrames + 1)
			{
				if (isResetRequired)
					EventManager.instance.GameOverTrigger();
			}
		}
		else
		{

			if (currentPlayer.frame == currentPlayer.maxFrames + 1)
			{
				if (isResetRequired)
				{
					EventManager.instance.GameOverTrigger();
				}
			}
		}
		
	}
	private bool isFrameChanged = false;
	/// <summary>
	/// Practice re-initialises the player once frame 1 is done. OnDevice moves to the next player,
	/// wrapping from the last player to the first, and shows the next player screen unless that
	/// player has finished. Other subtypes keep the same player.
	/// </summary>
	void ChangePlayer()
	{
		switch (gameState.gameSubType)
		{

			case GameSubType.Practice:
				if (currentPlayer.frame == 2)
					currentPlayer.init();
				break;
			case GameSubType.OnDevice:
				int index = 0;
				for (index = 0; index < addPlayer.Count; index++)
				{
					if (currentPlayer.Equals(addPlayer[index]))
					{
						index++;
						index = (index >= addPlayer.Count) ? 0 : index;
						break;
					}
				}
				currentPlayer = addPlayer[index];
				if (!currentPlayer.IsAllFramesDone())
					subScreenManager.LoadScreen("NextPlayerScreen");
				break;
		}
	}
	public void ActivatePins()
	{
		StartCoroutine(ActivateOneByOne());
	}

	/// <summary>
	/// Coroutine that gives one pin per rendered frame gravity and non-kinematic physics, so ten
	/// pins take ten frames. Each body is put to sleep first, so it stays still until something
	/// touches it.
	/// </summary>
	IEnumerator ActivateOneByOne()
	{
		int index = 0;
		while (index < pinManager.Count)
		{
			pinManager[index].pin.rigidbody.Sleep();
			pinManager[index].pin.rigidbody.isKinematic = false;
			pinManager[index].pin.rigidbody.useGravity = true;
			yield return null;
			index++;
		}
	}

	/// <summary>
	/// Makes pins non-kinematic and visible but leaves their gravity setting unchanged.
	/// </summary>
	public void ActivatePinPhysic()
	{
		for (int index = 0; index < pinManager.Count; index++)
		{
			pinManager[index].pin.rigidbody.isKinematic = false;
			pinManager[index].pin.collider.enabled = true;
			pinManager[index].pin.renderer.enabled = true;
		}
	}

	/// <summary>
	/// Lifts every pin to height 0.8 over its standing spot, upright and kinematic, and rebuilds
	/// the list with all pins active. That height is outside GetAvailablePins' standing range of
	/// 0.09 to 0.12, so pins not yet lowered count as down.
	/// </summary>
	public void DeactivatePinPhysic()
	{
		availablePins = new List<AvailablePins>();
		Vector3 pinPos;
		for (int index = 0; index < pinManager.Count; index++)
		{
			pinPos = pinManager[index].defaultPostion;
			pinPos.y = 0.8f;
			pinManager[index].pin.transform.position = pinPos;
			pinManager[index].pin.transform.rotation = Quaternion.identity;
			pinManager[index].pin.rigidbody.isKinematic = true;
			pinManager[index].pin.renderer.enabled = true;
			pinManager[index].isActive = true;
			AvailablePins availablePin = new AvailablePins();
			availablePin.availPin = pinManager[index].pin.transform;
			availablePin.isActive = true;
			availablePins.Add(availablePin);
		}
	}
	/// <summary>
	/// Slot i shows the texture of the player's i-th selected ball, so selectedBallIndexes needs at
	/// least as many entries as availBalls.
	/// </summary>
	public void UpdateSelectionBallTextures()
	{
		for (int index = 0; index < availBalls.Length; index++)
		{
			availBalls[index].renderer.material.mainTexture = balls[CurrentPlayer.selectedBallIndexes[index]].ball3DTexture;
		}
	}

	/// <summary>
	/// Pays 10 coins for each full 50 points above 50, up to 300: 180 gives 30, and 300 gives 50.
	/// Scores of 50 or less, or above 300, give 0. The reward is added to Coins, which saves it.
	/// </summary>
	public int GetRewardedCoins(int currentScore)
	{
		int coins = 0;
		if (currentScore <= 50)
		{
			coins = 0;
		}
		else if (currentScore > 50 && currentScore <= 100)
		{
			coins = 10;
		}
		else if (currentScore > 100 && currentScore <= 150)
		{
			coins = 20;
		}
		else if (currentScore > 150 && currentScore <= 200)
		{
			coins = 30;
		}
		else if (currentScore > 200 && currentScore <= 250)
		{
			coins = 40;
		}
		else if (currentScore > 250 && currentScore <= 300)
		{
			coins = 50;
		}
		Coins += coins;
		return coins;
	}

	public void StartCashPlay()
	{
	}
	/// <summary>
	/// Handles only rating replies; "true" and "false" do nothing and any other reply is logged.
	/// </summary>
	public void Receiver(eEXTERNAL_REQ_TYPE etype, string strData, string Result)
	{

		switch (etype)
		{
			case eEXTERNAL_REQ_TYPE.RateApplication:
				if (Result == "true")
				{

				}
				else if (Result == "false")
				{

				}
				else
					Debug.Log("muliplayer Start: proper confirmation not receieved");
				break;

		}

	}
	/// <summary>
	/// Input is re-enabled whatever the reply. On "true" the player list is replaced with two new,
	/// initialised players and ball selection opens.
	/// </summary>
	public void ConnectionResponse(string Result)
	{

		instance.screenManager.EnableInput();
		if (Result == "true")
		{
			instance.Players.Clear();
			AddPlayer player1 = new AddPlayer();
			player1.init();
			instance.Players.Add(player1);
			AddPlayer player2 = new AddPlayer();
			player2.init();
			instance.Players.Add(player2);
			instance.screenManager.LoadScreen("BallSelection");
		}
		else if (Result == "false")
		{


		}
		else
			Debug.Log("muliplayer Start: proper confirmation not receieved");
	}
	public static GameManager instance = null;

	public void ResetCollisionArray()
	{
		foreach(PinManager pin in pinManager)
		{
			pin.isCollisionHappened = false;
		}
	}
	/// <summary>
	/// Saves 1 or 0 so that Awake restores the same mirror state on the next launch.
	/// </summary>
	public void UpdateReflection(bool status)
	{
		mRef.enabled = status;
		EventManager.instance.DataStorage("Reflection", status ? 1 : 0, false);
	}
}
/// <summary>
/// Serializable pair of vectors for a position and a rotation, each stored as a Vector3.
/// </summary>
[Serializable]
public class CameraTagetTransform{
	
	public Vector3 position;
	public Vector3 rotation;
	
	
}
