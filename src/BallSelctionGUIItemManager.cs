/*
 * Runs the ball-picking screen: a player types a name, browses ball covers, buys locked balls with
 * coins, then confirms, hands over to a second on-device player, or goes back to a game in
 * progress. Awake decides who is choosing from how many players have finished and the game
 * sub-type; Start then loads the default name, applies lock textures and selects ball 0. The typed
 * name lives in this object's Unity name until a handler copies it to a GameManager player. Screen
 * manager userdata equal to "GamePlayScreen" marks a mid-game visit, changing which buttons show
 * and where choices go.
 */
using UnityEngine;
using System.Collections.Generic;

public class BallSelctionGUIItemManager : GUIItemsManager
{
	#region DECLARATIONS

	/// <summary>
	/// Which player this screen serves: SinglePlayer is the first of two on-device players,
	/// Multiplayer the second, Normal every other case; set in Awake and used for the default name
	/// and the stored-name key.
	/// </summary>
	public SelectionType selectionType = SelectionType.Normal;

	#region SLIDER ITEMS
	/// <summary>
	/// Each slider shows one property of the selected ball; slider i reads ballProperties[i], so
	/// every ball needs at least as many properties as there are sliders.
	/// </summary>
	public List<HorozontalSlider> sliders;
	/// <summary>
	/// Slot 0 holds the chosen ball index and is overwritten by Selectedball, so the list must hold
	/// at least one entry before Start runs. Handlers hand this same list instance to players
	/// rather than a copy.
	/// </summary>
	public List<int> selectedBallIndexes = new List<int>();	
	//DETAILS OF THE BALLS LIST, THE 8 BALLS
	public GUIItemButton[] Balls;
	public GUIItemImage selectedBallImage;          //SELECTED BALL DISPLAY
	public GUIItemImage selectedBallLockImage;      //LOCK IMAGE OF SELECTED BALL
	public GUIItemText selectedBallCostValue;       //COST VALUE OF THE SELECTED BALL
	public GUIItemButton selectedBallUnlockButton;
	public GUIItemText availableCoinsText;
	public GUIItemImage timerImage;
	public GUIText timerText;
	public GUIItemButton NextPlayerButtonBG;
	public GUIItemButton playButtonBG;
	public GUIItemButton backButtonBG1;
	public GUIItemButton backButtonBG2;
	/// <summary>
	/// Lock overlays, indexed in step with Balls and GameManager.instance.balls.
	/// </summary>
	public GUIItemImage[] locks;
	public GUIStyle style;
	/// <summary>
	/// Placeholder and fallback name, loaded in Start from a stored custom name or a per-mode
	/// default.
	/// </summary>
	string defaultName;
	private float width, height;
	public Vector2 startPos;
	/// <summary>
	/// Ratio of the current screen to a 252 by 336 layout, used to scale the name field; see Start.
	/// </summary>
	Vector2 factor;
	public bool isPaused = false;
	int selectedBallIndex = 0;
	/// <summary>
	/// Players already marked isBallSelectionDone when the screen woke; zero in an on-device game
	/// means the first player is choosing.
	/// </summary>
	int ballSelectionCount = 0;
	Color tempColor;
	#endregion

	#endregion
	#region ENUMS
	public enum SelectionType
	{
		Normal = 0,
		SinglePlayer,
		Multiplayer
	}
	#endregion

	#region UNITY_METHODS
	/// <summary>
	/// Picks the selection mode before Start reads it. Example: on-device game with no player done
	/// gives SinglePlayer with Next Player shown; after the first player presses Next Player and
	/// the screen reloads, the count is 1, giving Multiplayer with Play shown. Games not on-device
	/// give Normal.
	/// </summary>
	void Awake()
	{
		// Without a GameManager nothing is set here and the Inspector defaults remain.
		if (GameManager.instance == null)
			return;
        foreach(AddPlayer player in GameManager.instance.Players)
        {
            if (player.isBallSelectionDone)
                ballSelectionCount++;
        }

		if (ballSelectionCount == 0 && GameManager.instance.Game.gameSubType == GameSubType.OnDevice)
		{
			selectionType = SelectionType.SinglePlayer;
			playButtonBG.gameObject.SetActive(false);
			NextPlayerButtonBG.gameObject.SetActive(true);
				
		}
		else
		{
			if (GameManager.instance.Game.gameSubType == GameSubType.OnDevice)
			{
				selectionType = SelectionType.Multiplayer;
			}
			else
			{
				selectionType = SelectionType.Normal;
			}
			playButtonBG.gameObject.SetActive(true);
			NextPlayerButtonBG.gameObject.SetActive(false);
		}	
	}

	void Start()
	{
		Init();
		switch (selectionType) {

        case SelectionType.Normal:
            {
			// Normal mode uses the stored first-player name, else the device name; an empty stored
			// value counts as unset.
			if (EventManager.instance.DataStorage ("Player1CustomName", string.Empty, true) != string.Empty )
			{
				defaultName = EventManager.instance.DataStorage ("Player1CustomName", string.Empty, true);
			}
			else 
			{
				defaultName = SystemInfo.deviceName;
			}					
			}
			break;
        case SelectionType.SinglePlayer:
            {
			if (EventManager.instance.DataStorage ("Player1CustomName", string.Empty, true) != string.Empty) {
				defaultName = EventManager.instance.DataStorage ("Player1CustomName", string.Empty, true);
			} else {
				defaultName = "P1";
			}		
			}					
			break;
        case SelectionType.Multiplayer:
            {
			// The second on-device player reads its own stored key, so both players keep separate
			// names.
			if (EventManager.instance.DataStorage ("Player2CustomName", string.Empty, true) != string.Empty ){
				defaultName = EventManager.instance.DataStorage ("Player2CustomName", string.Empty, true);
			}else {
				defaultName = "P2";
			}	
			}
			break;
		}
		// The editable name is kept in this object's Unity name, which OnGUI binds to the text
		// field.
		name = defaultName;
		// Coming from gameplay shows the second back-button variant; otherwise the first.
		if (_screenManager.userdata == "GamePlayScreen")
		{
			backButtonBG2.gameObject.SetActive(true);
			backButtonBG1.gameObject.SetActive(false);
		}
		else 
		{
			backButtonBG1.gameObject.SetActive(true);
			backButtonBG2.gameObject.SetActive(false);
		}
		availableCoinsText.guiText.text =  string.Empty + GameManager.instance.Coins;
		// Must run before Selectedball: it swaps the selected and locked textures of each locked
		// ball, so that selecting one shows its locked art.
		UpdateLockStatus();

		if (_screenManager.userdata == "GamePlayScreen")
		{
			// Mid-game, the current player's existing name replaces the default and both Play and
			// Next Player stay hidden; Selectedball only re-shows them when userdata is empty.
			name = GameManager.instance.CurrentPlayer.playerName;
			playButtonBG.gameObject.SetActive(false);
			NextPlayerButtonBG.gameObject.SetActive(false);
		}
		Selectedball(0, Balls[0]);
		width = Screen.width;
		height = Screen.height;
		// Example: a 504 by 672 screen gives factor (2, 2), so the name field at startPos (75, 80)
		// is drawn at (150, 160), 200 by 40 pixels, with font size 30.
		factor.x = width / 252;
		factor.y = height / 336;

		// The timer is optional; when assigned it is hidden on this screen.
		if (timerImage != null)
		{
			timerImage.gameObject.SetActive(false);
			timerText.gameObject.SetActive(false);
		}
		startPos.x = 75;
		startPos.y = 80;
		style.fontSize = (int)(15 * factor.y);
	}

	void OnGUI()
	{
		// While the screen is live the name is edited in place, capped at 9 characters.
		if (meState != eGUI_ITEMS_MANAGER_STATE.Exiting && !isPaused)
		{
			name = GUI.TextArea(new Rect(startPos.x * factor.x, startPos.y * factor.y, 100 * factor.x, 20 * factor.y), name, 9, style);
			// An empty name shows the default as a faded placeholder at 40 percent alpha in the
			// same rectangle.
			if (name == string.Empty)
			{
				tempColor = GUI.color;
				tempColor.a = 0.4f;
				GUI.color = tempColor;
				switch (selectionType) {
				case SelectionType.Normal: 
					GUI.Label (new Rect (startPos.x * factor.x, startPos.y * factor.y, 100 * factor.x, 20 * factor.y),defaultName, style);
				break;
				case SelectionType.SinglePlayer:
					// In SinglePlayer mode the placeholder is forced to "P1", replacing a stored
					// custom name loaded in Start.
					defaultName = "P1";
					GUI.Label (new Rect (startPos.x * factor.x, startPos.y * factor.y, 100 * factor.x, 20 * factor.y),defaultName, style);
				break;
				case SelectionType.Multiplayer:
					GUI.Label (new Rect (startPos.x * factor.x, startPos.y * factor.y, 100 * factor.x, 20 * factor.y),defaultName, style);
				break;
				}
			}
		}
		else if (meState == eGUI_ITEMS_MANAGER_STATE.Exiting || isPaused)
		{
			// While exiting or paused the name is drawn read-only so it cannot change during
			// transitions.
			GUI.Label(new Rect(startPos.x * factor.x, startPos.y * factor.y, 100 * factor.x, 20 * factor.y), name, style);
		}
	}

	#endregion METHODS

	#region BUTTON CALLBACKS

	public override void OnSelectedEvent(GUIItem item)
	{
		if (meState != eGUI_ITEMS_MANAGER_STATE.Exiting)
		{
			SoundManager.instatnce.ClickSound();
			// The coin display opens the coin shop as a sub-screen, with this screen's input
			// disabled meanwhile.
			if (item.name == "2_AvailCoinBG")
			{
				SoundManager.instatnce.ClickSound();
				GameManager.instance.screenManager.DisableInput();
				GameManager.instance.subScreenManager.LoadScreen("BuyCoinsScreen");
			}
			if (item.name == "11_Selected Ball Unlock Button BG")        //UNLOCK (SELECTED BALL BUTTON)
			{
				SoundManager.instatnce.ClickSound();
				// Example: 500 coins and a cost of 300 unlock the ball, leave 200 shown via
				// UpdateUICurrency, and store "F" under "ballLockflag" plus the index; with 250
				// coins the not-enough-coins sub-screen opens instead.
				if (GameManager.instance.Coins >= GameManager.instance.balls[selectedBallIndex].cost)
				{
					GameManager.instance.Coins -= GameManager.instance.balls[selectedBallIndex].cost;
					GameManager.instance.balls[selectedBallIndex].isLocked = false;
					EventManager.instance.DataStorage("ballLockflag"+selectedBallIndex,"F",false);
					selectedBallLockImage.gameObject.SetActive(false);
					selectedBallUnlockButton.gameObject.SetActive(false);
					// Only the ball just unlocked swaps its textures back and hides its lock; a second
					// UpdateLockStatus would swap back the balls still locked as well.
					locks[selectedBallIndex].gameObject.SetActive(false);
					Texture2D t = Balls[selectedBallIndex]._texSelectedState;
					Balls[selectedBallIndex]._texSelectedState = Balls[selectedBallIndex]._texLockedState;
					Balls[selectedBallIndex]._texLockedState = t;
					UpdateUICurrency();
					// Reselecting refreshes the cover texture, cost text and buttons now that the
					// ball is unlocked.
					Selectedball(selectedBallIndex, Balls[selectedBallIndex]);
				}
				else
				{
					GameManager.instance.screenManager.DisableInput();
					GameManager.instance.subScreenManager.LoadScreen("NotEnoughCoinsScreen");
				}
			}
			if (item.name == "22_NextPlayer Button BG")								//NEXT PLAYER
			{
				SoundManager.instatnce.ClickSound();
				// The loop breaks after the first player, so only that player is marked done and
				// named; reloading this screen then makes Awake count one finished player and
				// switch to the second player.
				foreach(AddPlayer player in GameManager.instance.Players)
				{
					player.isBallSelectionDone = true;
					if (name == string.Empty)
					{
						name = "P1";
					}
					player.playerName = name;
					player.selectedBallIndexes = this.selectedBallIndexes;
					break;
				}
				_screenManager.LoadScreen("BallSelection");
			}
			if (item.name == "23_Play Button BG")
			{
				SoundManager.instatnce.ClickSound();
				SoundManager.instatnce.GamePlayBGMusicSound();
				// Single-player games write to the first player; on-device multiplayer writes to
				// Players[1], since Next Player filled the first; other sub-types write Players[0]
				// and send the name through MultiplayerCommunicator.
				switch (GameManager.instance.Game.gameType)
				{
				case GameType.SinglePlayer:
					foreach (AddPlayer player in GameManager.instance.Players)
					{
						player.isBallSelectionDone = true;
						if (name == string.Empty)
						{
							name = defaultName; 
						}
						player.playerName = name;
						player.selectedBallIndexes = this.selectedBallIndexes;
						break;
					}
					break;
                case GameType.MultiPlayer:
                    {
                        switch (GameManager.instance.Game.gameSubType)
                        {
                        case GameSubType.OnDevice:
                            if (name == string.Empty) {
                                name = defaultName;
                            }
                            GameManager.instance.Players[1].isBallSelectionDone = true;
                            GameManager.instance.Players[1].playerName = name;
                            GameManager.instance.Players[1].selectedBallIndexes = this.selectedBallIndexes;
                            break;
                        default:
                            if (name == string.Empty) {
                                name = defaultName;
                            }
                            GameManager.instance.Players[0].playerName = name;
                            GameManager.instance.Players[0].selectedBallIndexes = this.selectedBallIndexes;
                            MultiplayerCommunicator.Instance.SendRequest(eMULTIPLAYER_REQ_TYPE.SendCurrentPlayerName, name, null);
                            break;
                        }
                    }
                    break;
				}
				_screenManager.LoadScreen("TapToSkipScreen");
			}
			// Cover names map to indexes 0 to 7; Selectedball highlights by comparing the item
			// against Balls.
			if (item.name == "13_BallCover 1") { Selectedball(0, item); }
			if (item.name == "14_BallCover 2") { Selectedball(1, item); }	//BALL SELECTION 
			if (item.name == "15_BallCover 3") { Selectedball(2, item); }
			if (item.name == "16_BallCover 4") { Selectedball(3, item); }
			if (item.name == "17_BallCover 5") { Selectedball(4, item); }
			if (item.name == "18_BallCover 6") { Selectedball(5, item); }
			if (item.name == "19_BallCover 7") { Selectedball(6, item); }
			if (item.name == "20_BallCover 8") { Selectedball(7, item); }
			if (item.name == "21_Back Button BG1" || item.name == "21_Back Button BG2" || item.name == "21_Back Button BG") { 
				// Opened from gameplay: write the choice back to the current player, resume, and
				// clear userdata so later visits count as fresh.
				if (_screenManager.userdata == "GamePlayScreen")
				{
					if (name == string.Empty)
					{
						name = defaultName;
					}
					GameManager.instance.CurrentPlayer.playerName = name;
					GameManager.instance.CurrentPlayer.selectedBallIndexes = selectedBallIndexes;					
					EventManager.instance.GameResumeTrigger();
					_screenManager.LoadScreen("GamePlayScreen");
					_screenManager.userdata = string.Empty;
				}
				else 
				{
					// Otherwise leaving ends the session: WiFi and Bluetooth games send a quit
					// request carrying heading and subheading joined by an underscore and load no
					// screen here; other games go home.
					string removedPlayerMessage = GameManager.instance.sessionForceQuitHeading
												+ "_"
												+ GameManager.instance.sessionForceQuitSubHeading;
					switch (GameManager.instance.Game.gameSubType)
		            {
		            case GameSubType.WiFi:
		                MultiplayerCommunicator.Instance.SendRequest(eMULTIPLAYER_REQ_TYPE.QuitGameSession, removedPlayerMessage, null);
		                break;
		            case GameSubType.BlueTooth:
		                MultiplayerCommunicator.Instance.SendRequest(eMULTIPLAYER_REQ_TYPE.QuitGameSession, removedPlayerMessage, null);
		                break;
		            default:
		                _screenManager.LoadScreen("HomeScreen");
		                break;
		            }
	            }
			}
		}
	}

	/// <summary>
	/// Same handling as the on-screen back buttons, without the exiting-state check; pString is not
	/// used.
	/// </summary>
	public override void OnBackButton(string pString)
	{
		SoundManager.instatnce.ClickSound();
		if (_screenManager.userdata == "GamePlayScreen")
		{
				if (name == string.Empty)
				{
					name = defaultName;
				}
					GameManager.instance.CurrentPlayer.playerName = name;
					GameManager.instance.CurrentPlayer.selectedBallIndexes = selectedBallIndexes;					
					EventManager.instance.GameResumeTrigger();
					_screenManager.LoadScreen("GamePlayScreen");
					_screenManager.userdata = string.Empty;
		}
		else
		{
			string removedPlayerMessage = GameManager.instance.sessionForceQuitHeading
				+ "_"
				+ GameManager.instance.sessionForceQuitSubHeading;
			switch (GameManager.instance.Game.gameSubType) {
			case GameSubType.WiFi:
				MultiplayerCommunicator.Instance.SendRequest (eMULTIPLAYER_REQ_TYPE.QuitGameSession, removedPlayerMessage, null);
				break;
			case GameSubType.BlueTooth:
				MultiplayerCommunicator.Instance.SendRequest (eMULTIPLAYER_REQ_TYPE.QuitGameSession, removedPlayerMessage, null);
				break;
			default:
				_screenManager.LoadScreen ("HomeScreen");
				break;
			}
		}
	}

	#endregion BUTTON CALLBACKS

	#region UIUPDATE
	/// <summary>
	/// Marks each locked ball with its overlay and swaps its selected and locked textures; Balls
	/// and locks must be at least as long as GameManager.instance.balls.
	/// </summary>
	void UpdateLockStatus()     //CHECKS FOR THE LOCK STATUS OF THE BALL.
	{
		for (int i = 0; i < GameManager.instance.balls.Count; i++)
		{
			if (GameManager.instance.balls[i].isLocked)
			{
				locks[i].gameObject.SetActive(true);
				Texture2D t = Balls[i]._texSelectedState;
				Balls[i]._texSelectedState = Balls[i]._texLockedState;
				Balls[i]._texLockedState = t;
			}
			else
			{
				locks[i].gameObject.SetActive(false);
			}
		}
	}
    /// <summary>
    /// Makes ballindex the chosen ball and restyles every cover: the chosen one takes its selected
    /// texture, the rest their disabled texture. ballindex and selectedItem must refer to the same
    /// cover, since the index is stored while styling follows the item.
    /// </summary>
    void Selectedball(int ballindex, GUIItem selectedItem)
	{
		selectedBallIndex = ballindex;
		selectedBallIndexes[0] = ballindex;
        for (int cnt = 0; cnt < Balls.Length; cnt++)
		{
			if (selectedItem == Balls[cnt])
			{
				Balls[cnt]._texNormalState = Balls[cnt]._texSelectedState;
				Balls[cnt].guiTexture.texture = Balls[cnt]._texNormalState;
				// The preview and sliders read GameManager ball cnt, so cover order must match the
				// ball list order.
				selectedBallImage.guiTexture.texture = GameManager.instance.balls[cnt].ball;
                for (int i = 0; i < sliders.Count; i++)
                {
                    sliders[i].UpdateSliderValue(GameManager.instance.balls[cnt].ballProperties[i]);
                }
                // A locked pick hides Play and Next Player, and mid-game the back button too, so a
                // locked ball cannot be confirmed until bought.
                if (GameManager.instance.balls [cnt].isLocked)
				{
					selectedBallLockImage.gameObject.SetActive(true);
					selectedBallUnlockButton.gameObject.SetActive(true);
                    selectedBallCostValue.guiText.text = "Cost : " + GameManager.instance.balls [cnt].cost + " Coins";
					playButtonBG.gameObject.SetActive(false);
					NextPlayerButtonBG.gameObject.SetActive(false);
					if  (_screenManager.userdata == "GamePlayScreen")
					{
						backButtonBG2.gameObject.SetActive(false);
					}
				}
				else
				{
					selectedBallLockImage.gameObject.SetActive(false);
					selectedBallUnlockButton.gameObject.SetActive(false);
					selectedBallCostValue.guiText.text = "UNLOCKED";
					// Only a fresh visit restores Play or Next Player, by the same rule as Awake.
					if (_screenManager.userdata == string.Empty)
					{
						if (ballSelectionCount == 0 && GameManager.instance.Game.gameSubType == GameSubType.OnDevice)
						{
							playButtonBG.gameObject.SetActive(false);
							NextPlayerButtonBG.gameObject.SetActive(true);
							
						}
						else
						{
							playButtonBG.gameObject.SetActive(true);
							NextPlayerButtonBG.gameObject.SetActive(false);
						}
					}
					if  (_screenManager.userdata == "GamePlayScreen")
					{
						backButtonBG2.gameObject.SetActive(true);
					}
					else
					{
						backButtonBG1.gameObject.SetActive(true);
					}
				}
			}
			else
			{
				Balls[cnt]._texNormalState = Balls[cnt]._texDisabledState;
				Balls[cnt].guiTexture.texture = Balls[cnt]._texNormalState;
			}
		}	
	}
	#endregion

	#region EXTERNAL_API
	/// <summary>
	/// Shows the top banner ad once the screen has finished animating in.
	/// </summary>
	public override void OnEntryAnimationCompleted()
    {
        ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Show_Banner_Top_Ads, string.Empty, null);
    }

    /// <summary>
    /// Saves a non-empty typed name under the key Start reads for this mode, so it becomes the next
    /// default.
    /// </summary>
    public override void OnExitAnimationCompleted()
    {
		switch (selectionType)
		{
		case SelectionType.Normal:
			if (name != string.Empty)
			{
				EventManager.instance.DataStorage("Player1CustomName",name,false);
			}
			break;
		case SelectionType.SinglePlayer:
			if (name != string.Empty)
			{
				EventManager.instance.DataStorage("Player1CustomName",name,false);
			}
			break;		
		case SelectionType.Multiplayer:
			if (name != string.Empty)
			{
				EventManager.instance.DataStorage("Player2CustomName",name,false);
			}
			break;
		}	
    }
    #endregion EXTERNAL_API

	#region UICURRENCY
	/// <summary>
	/// Refreshes the coin label after a purchase changes GameManager.instance.Coins.
	/// </summary>
	public void UpdateUICurrency()
	{
		availableCoinsText.guiText.text = GameManager.instance.Coins + string.Empty;
	}	
	#endregion

}
