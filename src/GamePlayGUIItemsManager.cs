/*
 * Drives the in-game overlay: the player name, a turn timer for networked multiplayer, the pause
 * button and a shortcut to ball selection. Awake hooks UpdateScoreInSession into GameManager so
 * score updates open the other player's display, and Update refreshes the timer text each frame.
 * Pause and ball selection both fire the game-pause event; ball selection also puts this object's
 * name in userdata, which the ball-selection screen compares with "GamePlayScreen" to return here.
 */
using UnityEngine;
using System.Collections.Generic;

public class GamePlayGUIItemsManager : GUIItemsManager 
{
	#region DECLARATIONS

#region REFERENCE
	InputControl inputControl;
	Camera pinViewCamera;
#endregion

#region GameObjectReferences
	public List<UIScoreManager> uiScore;
	public GUIItemImage timerBG;
	public GUIItemText timer;
	public GUIItemText playerName;
#endregion

	#endregion DECLARATIONS
	#region METHODS

	#region UNITY_FUNCTIONS

	void Awake()
	{
		// Caches InputControl for the timer, then sets UpdateScoreInSession as GameManager's
		// score-update handler.
		inputControl = GameManager.instance.GetComponent<InputControl>();
		//UPDATE SCORE FOR OWN SYSTEM OR OTHER SYSTEM
		GameManager.instance.OnreceiveUpdateScore = UpdateScoreInSession;
		timer.gameObject.SetActive(false);
		timerBG.gameObject.SetActive(false);
		// Only multiplayer games not played on one device show the timer.
		if (GameManager.instance.Game.gameType == GameType.MultiPlayer && GameManager.instance.Game.gameSubType != GameSubType.OnDevice)
		{
			timer.gameObject.SetActive(true);
			timerBG.gameObject.SetActive(true);
		}
		playerName.guiText.text = GameManager.instance.CurrentPlayer.playerName;
		ExternalInterfaceHandler.Instance.ExternalBackGroundAds = eEXTERNAL_BackGround_FullAds.Deactivate;
		ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Show_Banner_Top_Ads, string.Empty, null);
	}

	void Start()
	{
		Init();
	}

	void Update()
	{
		if (GameManager.instance.Game.gameType == GameType.MultiPlayer && GameManager.instance.Game.gameSubType != GameSubType.OnDevice)
		{
			// Example: a controlTimer of 12.7 shows "12".
			timer.guiText.text = Mathf.Floor(inputControl.controlTimer) + string.Empty;
		}
		checkUserButtonInput();
	}

	#endregion

	#region BUTTON_CALLBACKS
	public override void OnBackButton(string pString)
	{
        SoundManager.instatnce.ClickSound();
		// Chooses the pause screen by mode; CashPlay uses the single-player pause. A sub-type not
		// listed loads no screen, but the pause event still fires.
		switch (GameManager.instance.Game.gameType)
		{
		case GameType.SinglePlayer:
			switch (GameManager.instance.Game.gameSubType)
			{
			case GameSubType.Practice:
				_screenManager.LoadScreen("Pause4SinglePlayerScreen");
				break;
			case GameSubType.Exhibition:
				_screenManager.LoadScreen("Pause4SinglePlayerScreen");
				break;
			case GameSubType.Tournament:
				_screenManager.LoadScreen("Pause4SinglePlayerScreen");
				break;
			}
			break;
		case GameType.MultiPlayer:
			switch (GameManager.instance.Game.gameSubType)
			{
			case GameSubType.OnDevice:
				_screenManager.LoadScreen("Pause4MultiplayerScreen");
				break;
			case GameSubType.WiFi:
				_screenManager.LoadScreen("Pause4MultiplayerScreen");
				break;
			case GameSubType.BlueTooth:
				_screenManager.LoadScreen("Pause4MultiplayerScreen");
				break;
			case GameSubType.CashPlay:
				_screenManager.LoadScreen ("Pause4SinglePlayerScreen");
				break;
			}
			break;
		}
		EventManager.instance.GamePauseTrigger();
	}

	public override void OnSelectedEvent(GUIItem item)
	{
		if (meState != eGUI_ITEMS_MANAGER_STATE.Exiting)
		{
            SoundManager.instatnce.ClickSound();
			if (item.name == "3_PauseButtonBG")                         //PAUSE BUTTON 
			{
				switch (GameManager.instance.Game.gameType)
				{
				case GameType.SinglePlayer:
					switch (GameManager.instance.Game.gameSubType)
					{
					case GameSubType.Practice:
						_screenManager.LoadScreen("Pause4SinglePlayerScreen");
						break;
					case GameSubType.Exhibition:
						_screenManager.LoadScreen("Pause4SinglePlayerScreen");
						break;
					case GameSubType.Tournament:
						_screenManager.LoadScreen("Pause4SinglePlayerScreen");
						break;
					}
					break;
				case GameType.MultiPlayer:
					switch (GameManager.instance.Game.gameSubType)
					{
					case GameSubType.OnDevice:
						_screenManager.LoadScreen("Pause4MultiplayerScreen");
						break;
					case GameSubType.WiFi:
						_screenManager.LoadScreen("Pause4MultiplayerScreen");
						break;
					case GameSubType.BlueTooth:
						_screenManager.LoadScreen("Pause4MultiplayerScreen");
						break;
					case GameSubType.CashPlay:
						_screenManager.LoadScreen ("Pause4SinglePlayerScreen");
						break;
					}
					break;
				}
				EventManager.instance.GamePauseTrigger();
			}
			if (item.name == "2_BallSelectionBG")                        //BALL SELECTION
			{
				EventManager.instance.GamePauseTrigger();
				// The ball-selection screen checks this value to come back here and resume instead
				// of ending the session.
				_screenManager.userdata = this.name;
				_screenManager.LoadScreen("BallSelection");
			}
		}
	}
	#endregion

	#region UPDATE_SCORE_IN_SESSION
	void UpdateScoreInSession()
	{
		// Example: with maxFrames 10, the second player reaching frame 10 shows the final display
		// screen; at frame 9 the regular one.
		if (GameManager.instance.Players[1].frame >= GameManager.instance.Players [0].maxFrames)
		{
			GameManager.instance.subSubScreenManager.LoadScreen("OtherPlayerLastDisplayScreen");
		}
        else
		{
			GameManager.instance.subSubScreenManager.LoadScreen("OtherPlayerDisplayScreen");
		}
	}
	#endregion 
	#endregion
}
