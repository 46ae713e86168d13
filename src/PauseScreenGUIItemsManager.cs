/*
 * Pause overlay that shows each player's bowling scorecard and offers resume, restart, menu and
 * settings. Awake registers UpdateScoreInSession with GameManager, binds the scorecard text items
 * by child name, fills them from the players' frame data and disables the three main buttons. Once
 * the entry animation completes, ShowFullads may request a full-screen ad and then re-enables the
 * buttons. Menu and restart reset data and pins, then either change screen or, in Bluetooth and
 * WiFi sessions, send a quit request to the multiplayer layer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PauseScreenGUIItemsManager : GUIItemsManager {

	public GUIItemButton restartButton;
	public GUIItemButton _MenuButton;
	public GUIItemButton _ResumeButton;

	/// <summary>
	/// Entries are matched to GameManager.instance.Players by index, so this list must not be
	/// longer than Players.
	/// </summary>
	public List<GUIItemText> playerNames = new List<GUIItemText>();
	/// <summary>
	/// Holds one UIScoreManager per player, rebuilt in Awake. Its shotScores and totalScores lists
	/// hold that player's text items in frame order.
	/// </summary>
	public List<UIScoreManager> uiScore = new List<UIScoreManager>();

	void Awake()
	{
		// Assigns the handler rather than adding it, so any handler registered earlier is
		// replaced.
		GameManager.instance.OnreceiveUpdateScore = new GameManager.UpdateScoreInSession(UpdateScoreInSession);

		// Restart stays visible only for single player and on-device multiplayer.
		if(GameManager.instance.Game.gameType == GameType.MultiPlayer && GameManager.instance.Game.gameSubType != GameSubType.OnDevice)
		{
			if(restartButton != null)
				restartButton.gameObject.SetActive(false);
		}

		ExternalInterfaceHandler.Instance.ExternalBackGroundAds = eEXTERNAL_BackGround_FullAds.Activate;

		Transform temp = null;
		uiScore = new List<UIScoreManager>();
		GUIItemText scoreText;
		int i = 0, j = 0;

		for(i = 0; i < GameManager.instance.Players.Count; i++)
		{
			UIScoreManager score = new UIScoreManager();
			uiScore.Add(score);
		}


		// Child objects are found by name: "player_frame_shot" for shot boxes and "player_t_frame"
		// for totals, both 1-based. For example, player 2, frame 3, shot 1 is "2_3_1", and its
		// total is "2_t_3". A missing child is skipped, which shifts later entries down in the
		// flat shotScores list.
		for(i = 1; i <= GameManager.instance.CurrentPlayer.maxFrames; i++) {
			for(j = 1; j <= uiScore.Count; j++) {

				temp = transform.Find(j+"_"+i+"_1");
				if(temp != null)
				{
					scoreText = temp.GetComponent<GUIItemText>();
					if(scoreText != null)
					{
						uiScore[j-1].shotScores.Add(scoreText);
					}
				}

				temp = transform.Find(j+"_"+i+"_2");
				if(temp != null)
				{
					scoreText = temp.GetComponent<GUIItemText>();
					if(scoreText != null)
					{
						uiScore[j-1].shotScores.Add(scoreText);
					}
				}

				temp = transform.Find(j+"_"+i+"_3");
				if(temp != null)
				{
					scoreText = temp.GetComponent<GUIItemText>();
					if(scoreText != null)
					{
						uiScore[j-1].shotScores.Add(scoreText);
					}
				}

				temp = transform.Find(j+"_t_"+i);
				if(temp != null)
				{
					scoreText = temp.GetComponent<GUIItemText>();
					if(scoreText != null)
					{
						uiScore[j-1].totalScores.Add(scoreText);
					}
				}

			}
		}

		int p, s;

		for(p = 0; p < uiScore.Count; p++)
		{
			// s walks the flat shotScores list across frames: if frame 1 shows two marks, frame
			// 2's first mark goes to shotScores[2].
			s = 0;
			for(i = 0; i < GameManager.instance.Players[p].frames.Count; i++)
			{
				// A total is written only for frames that already have one, so an unfinished frame
				// keeps its box unchanged.
				if(i < GameManager.instance.Players[p].finalTotalScoreList.Count)
				{
					uiScore[p].totalScores[i].guiText.text = GameManager.instance.Players[p].finalTotalScoreList[i];
				}

				for(j = 0; j < GameManager.instance.Players[p].frames[i].shotScoreToDisplay.Count; j++)
				{
					uiScore[p].shotScores[s].guiText.text = GameManager.instance.Players[p].frames[i].shotScoreToDisplay[j];
					s++;
				}
			}
		}

		for(p = 0; p < playerNames.Count; p++)
				playerNames[p].guiText.text = GameManager.instance.Players[p].playerName;
		// The buttons start blank and disabled, and come back only through EnableButtons after the
		// entry animation.
		DisableButtons();
	}
	
	public override void OnBackButton (string pString)
	{
		SoundManager.instatnce.ClickSound();
		_screenManager.LoadScreen("GamePlayScreen");
		EventManager.instance.GameResumeTrigger();
	}

	public override void OnSelectedEvent (GUIItem item)
	{
		if(meState != eGUI_ITEMS_MANAGER_STATE.Exiting)
		{
			SoundManager.instatnce.ClickSound();

			if(item.name == "MenuButtonBG")
			{
				GameManager.instance.ResetData();

				EventManager.instance.GamePauseTrigger();

				GameManager.instance.ResetPins();
				GameManager.instance.SetUICamera(CameraMovementType.elliptical, true);

				string str = GameManager.instance.sessionForceQuitHeading+"_"+GameManager.instance.sessionForceQuitSubHeading;

				// CashPlay does nothing further, Bluetooth and WiFi only send the quit request,
				// and the remaining subtypes go straight to HomeScreen.
				switch(GameManager.instance.Game.gameSubType)
				{
				case GameSubType.CashPlay:
					break;
				case GameSubType.BlueTooth:
					MultiplayerCommunicator.Instance.SendRequest(eMULTIPLAYER_REQ_TYPE.QuitGameSession, str);
					break;
				case GameSubType.WiFi:
					MultiplayerCommunicator.Instance.SendRequest(eMULTIPLAYER_REQ_TYPE.QuitGameSession, str);
					break;
				default:
					GameManager.instance.screenManager.LoadScreen("HomeScreen");
					break;
				}


			}
			if(item.name == "RestartButtonBG")
			{
				GameManager.instance.ResetData();
				EventManager.instance.GamePauseTrigger();

				GameManager.instance.ResetPins();
				GameManager.instance.SetUICamera(CameraMovementType.elliptical,true);

				string str = GameManager.instance.sessionForceQuitHeading+"_"+GameManager.instance.sessionForceQuitSubHeading;

				// Mirrors the menu path, but OnDevice and other local subtypes go to BallSelection
				// instead of HomeScreen.
				switch(GameManager.instance.Game.gameSubType)
				{
				case GameSubType.OnDevice:
					GameManager.instance.screenManager.LoadScreen("BallSelection");
					break;
				case GameSubType.CashPlay:
					break;
				case GameSubType.BlueTooth:
					MultiplayerCommunicator.Instance.SendRequest(eMULTIPLAYER_REQ_TYPE.QuitGameSession, str);
					break;
				case GameSubType.WiFi:
					MultiplayerCommunicator.Instance.SendRequest(eMULTIPLAYER_REQ_TYPE.QuitGameSession, str);
					break;
				default:
					GameManager.instance.screenManager.LoadScreen("BallSelection");
					break;
				}


			}
			if(item.name == "ResumeButtonBG")
			{
				_screenManager.LoadScreen("GamePlayScreen");
				EventManager.instance.GameResumeTrigger();
			}
			if (item.name == "SettingButton") 
			{
				_screenManager.userdata = gameObject.name;
				_screenManager.LoadScreen ("SettingScreen");
			}
			
		}
	}
	void Start ()
	{
		Init();
	}

	private void ShowFullads ()
	{
		// Full-screen ads are requested only outside Bluetooth and WiFi sessions. If the request
		// returns true, the buttons wait 0.5 s; otherwise they return at once.
		if(GameManager.instance.Game.gameSubType != GameSubType.WiFi && GameManager.instance.Game.gameSubType != GameSubType.BlueTooth)
		{
			if(ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Show_FullScreen_Ads,"2"))
			{
				StartCoroutine(EnableButtons(0.5f));
			}
			else
			{
				StartCoroutine(EnableButtons(0.0f));
			}
		}
		else
		{
			StartCoroutine(EnableButtons(0.0f));
		}
	}

	IEnumerator EnableButtons(float pDelayTime)
	{
		yield return new WaitForSeconds(pDelayTime);
		// Restores each button's normal texture, which DisableButtons cleared, before re-enabling
		// input.
		restartButton.guiTexture.texture = restartButton._texNormalState;
		_ResumeButton.guiTexture.texture = _ResumeButton._texNormalState;
		_MenuButton.guiTexture.texture = _MenuButton._texNormalState;

		restartButton.enabled = true;
		_ResumeButton.enabled = true;
		_MenuButton.enabled = true;   
	}

	void DisableButtons()
	{
		restartButton.guiTexture.texture = null;
		_ResumeButton.guiTexture.texture = null;
		_MenuButton.guiTexture.texture = null;
		
		restartButton.enabled = false;
		_ResumeButton.enabled = false;
		_MenuButton.enabled = false;
	}

	public override void OnEntryAnimationCompleted ()
	{
		ShowFullads();
	}


	void UpdateScoreInSession()
	{
		// Repeats the fill step from Awake, so the scorecard follows updates delivered through
		// GameManager's delegate.
		int i = 0, j, p, s;

		for(p = 0; p < uiScore.Count; p++)
		{
			j = 0;
			s = 0;
			for(i = 0; i < GameManager.instance.Players[p].frames.Count; i++)
			{
				if(i < GameManager.instance.Players[p].finalTotalScoreList.Count)
				{
					uiScore[p].totalScores[i].guiText.text = GameManager.instance.Players[p].finalTotalScoreList[i];
				}

				for(j = 0; j < GameManager.instance.Players[p].frames[i].shotScoreToDisplay.Count; j++)
				{
					uiScore[p].shotScores[s].guiText.text = GameManager.instance.Players[p].frames[i].shotScoreToDisplay[j];
					s++;
				}
			}
		}
	}
}
