/*
 * Fills the game-over scorecard from GameManager's player data, decides which high-score and
 * winner badges to show, reports the result and achievement bands, and controls when the buttons
 * can be used. Awake does most of the work. It registers UpdateScoreInSession as GameManager's
 * score-update callback and picks the online or local button layout. It then builds per-player
 * lists of text cells from child objects named like "1_3_2" (player, frame, shot) and "1_t_3"
 * (player, total, frame), writes the stored scores into them, and disables the buttons.
 * OnEntryAnimationCompleted later requests a full-screen ad and re-enables the buttons through a
 * coroutine. The uiScore lists built in Awake are reused by UpdateScoreInSession when later score
 * updates arrive.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameOverGUIItemsManager : GUIItemsManager
{
    public GUIItemButton mainMenuButton;
    public GUIItemButton middleMenuButton;
    public GUIItemButton mainRestartButton;
    /// <summary>
    /// Indexed in step with GameManager.instance.Players, so it must not hold more entries than
    /// there are players.
    /// </summary>
    public List<GUIItemText> playerNames = new List<GUIItemText>();

    /// <summary>
    /// Index 0 is player 1's badge and index 1 is player 2's.
    /// </summary>
    public GUIItemImage[] newHighScore;
    /// <summary>
    /// Index 0 marks a player 1 win, index 1 a player 2 win, and the last entry is used for a tie.
    /// </summary>
    public GUIItemImage[] winnerImages;
    /// <summary>
    /// The coin reward is hidden at the start of Awake and shown only on the non-local, non-WiFi,
    /// non-Bluetooth path.
    /// </summary>
    public GUIItemImage rewardedCoinsBG;
    public GUIItemText rewardedCoinsText;
    /// <summary>
    /// One UIScoreManager per player, in Players order, built in Awake and read again by
    /// UpdateScoreInSession.
    /// </summary>
    List<UIScoreManager> uiScore;

    #region Initializaiton function

    void Awake()
    {
        // This is set before the null check, so it takes effect even when no GameManager exists.
        ExternalInterfaceHandler.Instance.ExternalBackGroundAds = eEXTERNAL_BackGround_FullAds.Activate;
        // Without a GameManager nothing below runs, so the scorecard stays empty, uiScore stays
        // null and the buttons keep their scene state.
        if (GameManager.instance == null)
        {
            return;
        }

        // Plain assignment replaces any handler already registered, so only this screen receives
        // score updates.
        GameManager.instance.OnreceiveUpdateScore = UpdateScoreInSession;

        rewardedCoinsBG.gameObject.SetActive(false);
        rewardedCoinsText.gameObject.SetActive(false);
        // The online layout, with only the middle button, is used just for multiplayer games that
        // are not played on one device.
        if (GameManager.instance.Game.gameType == GameType.MultiPlayer)
        {
            if (GameManager.instance.Game.gameSubType != GameSubType.OnDevice)
            {
                UpdateButton(true);
            }
            else
            {
                UpdateButton(false);
            }
        }
        else
        {
            UpdateButton(false);
        }


        Transform sprite = null;
        GUIItemText guiItemText;
        uiScore = new List<UIScoreManager>();
        int frameNumber = 0, playerNumber = 0;

        for (int j = 0; j < GameManager.instance.Players.Count; j++)
        {
            UIScoreManager uiscoremanager = new UIScoreManager();
            uiScore.Add(uiscoremanager);
        }

        // Rows and frames are 1-based in object names, and every player uses CurrentPlayer's frame
        // count. Missing cells are skipped, so shotScores is a flat list in frame-then-shot order.
        // For example, a frame with only "_1" and "_2" cells is followed directly by the next
        // frame's "_1".
        for (frameNumber = 1; frameNumber <= GameManager.instance.CurrentPlayer.maxFrames; frameNumber++)
        {
            for (playerNumber = 1; playerNumber <= uiScore.Count; playerNumber++)
            {
                sprite = this.transform.Find(playerNumber + "_" + frameNumber + "_1");
                if (sprite != null)
                {
                    guiItemText = sprite.GetComponent<GUIItemText>();
                    if (guiItemText != null)
                    {
                        uiScore[playerNumber - 1].shotScores.Add(guiItemText);
                    }
                }
                sprite = this.transform.Find(playerNumber + "_" + frameNumber + "_2");
                if (sprite != null)
                {
                    guiItemText = sprite.GetComponent<GUIItemText>();
                    if (guiItemText != null)
                    {
                        uiScore[playerNumber - 1].shotScores.Add(guiItemText);
                    }
                }
                sprite = this.transform.Find(playerNumber + "_" + frameNumber + "_3");
                if (sprite != null)
                {
                    guiItemText = sprite.GetComponent<GUIItemText>();
                    if (guiItemText != null)
                    {
                        uiScore[playerNumber - 1].shotScores.Add(guiItemText);
                    }
                }
                sprite = this.transform.Find(playerNumber + "_t_" + frameNumber);
                if (sprite != null)
                {
                    guiItemText = sprite.GetComponent<GUIItemText>();
                    if (guiItemText != null)
                    {
                        uiScore[playerNumber - 1].totalScores.Add(guiItemText);
                    }
                }
            }
        }
        // Shot cells are numbered across all frames, because shotScores is one flat list per
        // player rather than per frame.
        int shotCellCount = 0;


        for (playerNumber = 0; playerNumber < uiScore.Count; playerNumber++)
        {
            shotCellCount = 0;
            for (frameNumber = 0; frameNumber < GameManager.instance.Players[playerNumber].frames.Count; frameNumber++)
            {
                // Totals are written only for frames that already have a final total, so later
                // total cells keep their existing text.
                if (frameNumber < GameManager.instance.Players[playerNumber].finalTotalScoreList.Count)
                {
                    uiScore[playerNumber].totalScores[frameNumber].guiText.text = GameManager.instance.Players[playerNumber].finalTotalScoreList[frameNumber];
                }
                // Each displayed shot fills the next free cell. If frame 1 shows two shots, it
                // fills cells 0 and 1, and frame 2 starts at cell 2. The hierarchy must provide at
                // least as many cells as there are displayed shots.
                for (int k = 0; k < GameManager.instance.Players[playerNumber].frames[frameNumber].shotScoreToDisplay.Count; k++)
                {
                    uiScore[playerNumber].shotScores[shotCellCount].guiText.text = GameManager.instance.Players[playerNumber].frames[frameNumber].shotScoreToDisplay[k];
                    shotCellCount++;

                }
            }
        }

        // An empty player name leaves the cell's existing text in place.
        for (int i = 0; i < playerNames.Count; i++)
        {
            int length = GameManager.instance.Players[i].playerName.Length;
            if (length > 0)
            {
                playerNames[i].guiText.text = GameManager.instance.Players[i].playerName;
            }
        }

        // All badges are hidden first, so only the ones chosen below end up visible.
        foreach (var item in newHighScore)
        {
            item.gameObject.SetActive(false);
        }
        foreach (var item in winnerImages)
        {
            item.gameObject.SetActive(false);
        }
        int score1 = 0;
        int score2 = 0;

        // Local and networked two-player games both read Players[0] and Players[1].
        if (GameManager.instance.Game.gameSubType == GameSubType.OnDevice ||
            GameManager.instance.Game.gameSubType == GameSubType.WiFi ||
            GameManager.instance.Game.gameSubType == GameSubType.BlueTooth)
        {
            // The game counts as over only when every player has at least as many final totals as
            // Players[0].maxFrames.
            bool isGameOver = true;
            foreach (var item in GameManager.instance.Players)
            {
                if (item.finalTotalScoreList.Count < GameManager.instance.Players[0].maxFrames)
                {
                    isGameOver = false;
                    break;
                }
            }

            if (isGameOver)
            {
                // A player's final score is the last entry in finalTotalScoreList, parsed as an
                // integer.
                score1 = int.Parse(GameManager.instance.Players[0].finalTotalScoreList[GameManager.instance.Players[0].
                    finalTotalScoreList.Count - 1]);
                score2 = int.Parse(GameManager.instance.Players[1].finalTotalScoreList[GameManager.instance.Players[1].
                    finalTotalScoreList.Count - 1]);

                // When DataStorage returns an empty string for "User1Score", any finished game
                // earns a badge. On one device it goes to the higher scorer, with none on a tie.
                // Over a network it always goes to player 1.
                if (EventManager.instance.DataStorage("User1Score", string.Empty, true) == string.Empty)
                {
                    if (GameManager.instance.Game.gameSubType == GameSubType.OnDevice)
                    {
                        if (score2 > score1)
                        {
                            newHighScore[1].gameObject.SetActive(true);
                        }
                        else if (score2 < score1)
                        {
                            newHighScore[0].gameObject.SetActive(true);
                        }
                    }
                    else
                    {
                        newHighScore[0].gameObject.SetActive(true);
                    }

                }
                else if (score1 > int.Parse(EventManager.instance.DataStorage("User1Score", string.Empty, true)) &&
                         (score2 <= score1 || GameManager.instance.Game.gameSubType != GameSubType.OnDevice))
                {
                    newHighScore[0].gameObject.SetActive(true);
                }

                else if (score2 > int.Parse(EventManager.instance.DataStorage("User1Score", string.Empty, true)))
                {
                    if (GameManager.instance.Game.gameSubType == GameSubType.OnDevice)
                    {
                        newHighScore[1].gameObject.SetActive(true);
                    }

                }

                if (score2 > score1)
                {
                    winnerImages[1].gameObject.SetActive(true);
                }
                else if (score2 < score1)
                {
                    winnerImages[0].gameObject.SetActive(true);
                }
                else
                {
                    winnerImages[winnerImages.Length - 1].gameObject.SetActive(true);
                }

                // A tie credits player 0, because winner becomes 1 only on a strictly higher
                // score. The higher score is always passed before the lower one.
                if (GameManager.instance.Game.gameSubType == GameSubType.OnDevice)
                {
                    int winner = (score2 > score1) ? 1 : 0;
                    EventManager.instance.updateScoreForWinner(GameManager.instance.Players[winner].playerName,
                                                               GameManager.instance.Players[1 - winner].playerName, Mathf.Max(score1, score2), Mathf.Min(score1, score2));
                }
                else
                {
                    // Networked games report only player 1's name and score, with an empty
                    // opponent name and 0.
                    EventManager.instance.updateScoreForWinner(GameManager.instance.Players[0].playerName, string.Empty, score1,
                                                               0);
                }

                // Only player 1's score is checked against the achievement bands.
                SubmitAchievement(score1);
            }
        }
        else
        {
            bool isGameOver = true;
            foreach (var item in GameManager.instance.Players)
            {
                // Same completion test as the two-player path, applied to every player in the
                // list.
                if (item.finalTotalScoreList.Count < GameManager.instance.Players[0].maxFrames)
                {
                    isGameOver = false;
                    break;
                }
            }

            if (isGameOver)
            {
                score1 = int.Parse(GameManager.instance.Players[0].finalTotalScoreList[GameManager.instance.Players[0].
                    finalTotalScoreList.Count - 1]);

                // With nothing stored, a score of 0 does not count as a high score.
                if (EventManager.instance.DataStorage("User1Score", string.Empty, true) == string.Empty && score1 != 0)
                {
                    newHighScore[0].gameObject.SetActive(true);
                }
                else if (EventManager.instance.DataStorage("User1Score", string.Empty, true) != string.Empty && score1 > int.Parse(EventManager.instance.DataStorage("User1Score", string.Empty, true)))
                {
                    newHighScore[0].gameObject.SetActive(true);
                }

                EventManager.instance.updateScoreForWinner(GameManager.instance.Players[0].playerName, string.Empty, score1,
                                                           0);

            }

            // The coin reward is shown even when the game is not over. In that case score1 stays 0
            // and GetRewardedCoins receives 0.
            rewardedCoinsBG.gameObject.SetActive(true);
            rewardedCoinsText.gameObject.SetActive(true);

            rewardedCoinsText.guiText.text = GameManager.instance.GetRewardedCoins(score1) + string.Empty;
            // When the game is not over, score1 is 0, which falls below every band, so nothing is
            // sent.
            SubmitAchievement(score1);
        }
        // The buttons stay unusable until EnableButtons runs after the entry animation.
        DisableButtons();
    }

    /// <summary>
    /// Maps a score to an achievement id: 50–99 sends "1", 100–149 "2", 150–169 "3", 170–199 "4",
    /// and 200 or more "5". Below 50 nothing is sent. For example, 165 sends "3".
    /// </summary>
    void SubmitAchievement(int pvScoreValue)
    {

        if (pvScoreValue >= 50 && pvScoreValue < 100)
        {
            ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Send_Achievement, "1", null);
        }
        else if (pvScoreValue >= 100 && pvScoreValue < 150)
        {
            ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Send_Achievement, "2", null);
        }
        else if (pvScoreValue >= 150 && pvScoreValue < 170)
        {
            ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Send_Achievement, "3", null);
        }
        else if (pvScoreValue >= 170 && pvScoreValue < 200)
        {
            ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Send_Achievement, "4", null);
        }
        else if (pvScoreValue >= 200)
        {
            ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Send_Achievement, "5", null);
        }
    }

    void Start()
    {
        // Runs after Awake has filled the scorecard and disabled the buttons.
        Init();
    }
    #endregion

    #region Overrided methods of GUIItemsManager class

    public override void OnEntryAnimationCompleted()
    {
        // The buttons are re-enabled only from here, once the entry animation is over.
        ShowFullads();
    }

    /// <summary>
    /// Resets game state, then leaves according to the game subtype. CashPlay does nothing further.
    /// Bluetooth and WiFi send a quit request instead of loading a screen. Every other subtype
    /// loads HomeScreen.
    /// </summary>
    public override void OnBackButton(string pString)
    {
        SoundManager.instatnce.ClickSound();
        GameManager.instance.ResetData();
        GameManager.instance.ResetPins();
        EventManager.instance.GamePauseTrigger();
        GameManager.instance.SetUICamera(CameraMovementType.elliptical, true);

        // The quit message joins the heading and subheading with an underscore.
        string text = GameManager.instance.sessionForceQuitHeading + "_" + GameManager.instance.sessionForceQuitSubHeading;

        switch (GameManager.instance.Game.gameSubType)
        {

            case GameSubType.CashPlay:

                break;
            case GameSubType.BlueTooth:
                MultiplayerCommunicator.Instance.SendRequest(eMULTIPLAYER_REQ_TYPE.QuitGameSession, text, null);
                break;
            case GameSubType.WiFi:
                MultiplayerCommunicator.Instance.SendRequest(eMULTIPLAYER_REQ_TYPE.QuitGameSession, text, null);
                break;
            default:
                _screenManager.LoadScreen("HomeScreen");
                break;

        }
    }

    public override void OnSelectedEvent(GUIItem item)
    {
        // Taps are ignored until the manager has reached the Settled state.
        if (meState == eGUI_ITEMS_MANAGER_STATE.Settled)
        {
            SoundManager.instatnce.ClickSound();
            // The menu button does the same as OnBackButton.
            if (item.name == "MenuButtonBG")
            {
                GameManager.instance.ResetData();
                GameManager.instance.ResetPins();
                EventManager.instance.GamePauseTrigger();
                GameManager.instance.SetUICamera(CameraMovementType.elliptical, true);

                string text = GameManager.instance.sessionForceQuitHeading + "_" + GameManager.instance.sessionForceQuitSubHeading;

                switch (GameManager.instance.Game.gameSubType)
                {

                    case GameSubType.CashPlay:

                        break;
                    case GameSubType.BlueTooth:
                        MultiplayerCommunicator.Instance.SendRequest(eMULTIPLAYER_REQ_TYPE.QuitGameSession, text, null);
                        break;
                    case GameSubType.WiFi:
                        MultiplayerCommunicator.Instance.SendRequest(eMULTIPLAYER_REQ_TYPE.QuitGameSession, text, null);
                        break;
                    default:
                        _screenManager.LoadScreen("HomeScreen");
                        break;

                }
            }
            if (item.name == "RestartButtonBG")
            {
                GameManager.instance.ResetData();
                GameManager.instance.ResetPins();
                EventManager.instance.GamePauseTrigger();
                GameManager.instance.SetUICamera(CameraMovementType.elliptical, true);

                string text = GameManager.instance.sessionForceQuitHeading + "_" + GameManager.instance.sessionForceQuitSubHeading;

                // Unlike the menu button, CashPlay has no case here, so it falls to default and
                // loads BallSelection.
                switch (GameManager.instance.Game.gameSubType)
                {

                    case GameSubType.BlueTooth:
                        MultiplayerCommunicator.Instance.SendRequest(eMULTIPLAYER_REQ_TYPE.QuitGameSession, text, null);
                        break;
                    case GameSubType.WiFi:
                        MultiplayerCommunicator.Instance.SendRequest(eMULTIPLAYER_REQ_TYPE.QuitGameSession, text, null);
                        break;
                    default:
                        _screenManager.LoadScreen("BallSelection");
                        break;

                }
            }
        }
    }
    #endregion

    #region Public Function
    /// <summary>
    /// The online layout shows only the middle button, and the local layout shows only the main
    /// menu and restart buttons. Any button not assigned is skipped.
    /// </summary>
    public void UpdateButton(bool isOnline)
    {
        if (mainMenuButton != null)
        {
            mainMenuButton.gameObject.SetActive(!isOnline);
        }
        if (mainRestartButton != null)
        {
            mainRestartButton.gameObject.SetActive(!isOnline);
        }
        if (middleMenuButton != null)
        {
            middleMenuButton.gameObject.SetActive(isOnline);
        }
    }
    #endregion

    #region Private Function

    /// <summary>
    /// Networked games never request the ad. If the ad request returns true, the buttons wait 0.5
    /// seconds before they are enabled.
    /// </summary>
    void ShowFullads()
    {
        if (GameManager.instance.Game.gameSubType != GameSubType.WiFi &&
            GameManager.instance.Game.gameSubType != GameSubType.BlueTooth)
        {
            if (ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Show_FullScreen_Ads, "3", null))
            {
                StartCoroutine(EnableButtons(0.5f));
            }
            else
            {
                StartCoroutine(EnableButtons(0));
            }
        }
        else
        {
            StartCoroutine(EnableButtons(0));
        }
    }

    /// <summary>
    /// Clearing the texture hides each button, and disabling the component stops taps. The middle
    /// button is optional, but the other two must be assigned.
    /// </summary>
    void DisableButtons()
    {
        mainMenuButton.guiTexture.texture = null;
        mainMenuButton.enabled = false;
        if (middleMenuButton != null)
        {
            middleMenuButton.guiTexture.texture = null;
            middleMenuButton.enabled = false;
        }

        mainRestartButton.guiTexture.texture = null;
        mainRestartButton.enabled = false;
    }

    /// <summary>
    /// Reverses DisableButtons after the delay by restoring each button's normal-state texture and
    /// enabling its component.
    /// </summary>
    IEnumerator EnableButtons(float pDelayTime)
    {
        yield return new WaitForSeconds(pDelayTime);
        mainMenuButton.guiTexture.texture = mainMenuButton._texNormalState;
        mainMenuButton.enabled = true;

        if (middleMenuButton != null)
        {
            middleMenuButton.guiTexture.texture = middleMenuButton._texNormalState;
            middleMenuButton.enabled = true;
        }

        mainRestartButton.guiTexture.texture = mainRestartButton._texNormalState;
        mainRestartButton.enabled = true;
    }

    /// <summary>
    /// Called through GameManager's OnreceiveUpdateScore. It repeats Awake's cell fill using the
    /// same uiScore lists, so Awake must have built them first.
    /// </summary>
    public void UpdateScoreInSession()
    {
        int playerNumber;
        int frameNumber;
        int shotCellCount;


        for (playerNumber = 0; playerNumber < uiScore.Count; playerNumber++)
        {
            shotCellCount = 0;
            for (frameNumber = 0; frameNumber < GameManager.instance.Players[playerNumber].frames.Count; frameNumber++)
            {
                if (frameNumber < GameManager.instance.Players[playerNumber].finalTotalScoreList.Count)
                {
                    uiScore[playerNumber].totalScores[frameNumber].guiText.text = GameManager.instance.Players[playerNumber].finalTotalScoreList[frameNumber];
                }
                for (int k = 0; k < GameManager.instance.Players[playerNumber].frames[frameNumber].shotScoreToDisplay.Count; k++)
                {
                    uiScore[playerNumber].shotScores[shotCellCount].guiText.text = GameManager.instance.Players[playerNumber].frames[frameNumber].shotScoreToDisplay[k];
                    shotCellCount++;

                }
            }
        }

        // Result handling starts only once player 2 has a full set of final totals, and is then
        // checked against every player.
        if (GameManager.instance.Players[1].finalTotalScoreList.Count == GameManager.instance.Players[1].maxFrames)
        {
            int score1 = 0;
            int score2 = 0;
            bool isGameOver = true;
            foreach (var item in GameManager.instance.Players)
            {
                if (item.finalTotalScoreList.Count < GameManager.instance.Players[0].maxFrames)
                {
                    isGameOver = false;
                    break;
                }
            }

            if (isGameOver)
            {
                score1 = int.Parse(GameManager.instance.Players[0].finalTotalScoreList[GameManager.instance.Players[0].
                    finalTotalScoreList.Count - 1]);

                score2 = int.Parse(GameManager.instance.Players[1].finalTotalScoreList[GameManager.instance.Players[1].
                    finalTotalScoreList.Count - 1]);

                // Here only player 1's badge is considered, whether or not the stored score is
                // empty.
                if (EventManager.instance.DataStorage("User1Score", string.Empty, true) == string.Empty)
                {
                    newHighScore[0].gameObject.SetActive(true);
                }
                else if (score1 > int.Parse(EventManager.instance.DataStorage("User1Score", string.Empty, true)))
                {
                    newHighScore[0].gameObject.SetActive(true);
                }

                // A tie shows the last winner image, the same as in Awake.
                if (score2 < score1)
                {
                    winnerImages[0].gameObject.SetActive(true);
                }
                else if (score2 > score1)
                {
                    winnerImages[1].gameObject.SetActive(true);
                }
                else
                {
                    winnerImages[winnerImages.Length - 1].gameObject.SetActive(true);
                }

                // Only player 1's name and score are reported.
                EventManager.instance.updateScoreForWinner(GameManager.instance.Players[0].playerName, string.Empty, score1,
                                                           0);
            }

        }



    }
    #endregion
}
