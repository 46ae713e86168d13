/*
 * Shows the current player's in-progress scorecard and highlights the most recently filled shot
 * cell. A tap or the back button skips the cleaner process. Awake sets the player name, then
 * returns early for Practice games. Otherwise it builds a single row of cells from child objects
 * named like "1_3_2" and "1_t_3", fills them from CurrentPlayer's frames, and attaches a UIFade to
 * the latest shot cell.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScoreCardGUIItemsManager : GUIItemsManager
{
    /// <summary>
    /// Holds one entry here, so uiScore.Count - 1 always refers to that single row.
    /// </summary>
    public List<UIScoreManager> uiScore;
    public GUIItemText playerName;

    void Awake()
    {
        // The name is set before the Practice check, so it is shown in every subtype.
        playerName.guiText.text = GameManager.instance.CurrentPlayer.playerName;
        if (GameManager.instance.Game.gameSubType == GameSubType.Practice)
        {
            return;
        }
        Transform sprite = null;
        uiScore = new List<UIScoreManager>();
        GUIItemText guiItemText;
        int frameNumber = 0, playerNumber = 0;
    
        // Only one row is created, so the loop's player number is always 1 and only "1_…" cells
        // are collected.
        UIScoreManager uiscoremanager = new UIScoreManager();
        uiScore.Add(uiscoremanager);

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
        // Counts cells across all frames, because shotScores is a flat list in frame-then-shot
        // order.
        int shotCellCount = 0;

        for (frameNumber = 0; frameNumber < GameManager.instance.CurrentPlayer.frames.Count; frameNumber++)
        {
            if (frameNumber < GameManager.instance.CurrentPlayer.finalTotalScoreList.Count)
            {
                uiScore[uiScore.Count - 1].totalScores[frameNumber].guiText.text = GameManager.instance.CurrentPlayer.finalTotalScoreList[frameNumber];
            }

            for (int k = 0; k < GameManager.instance.CurrentPlayer.frames[frameNumber].shotScoreToDisplay.Count; k++)
            {
                uiScore[uiScore.Count - 1].shotScores[shotCellCount].guiText.text = GameManager.instance.CurrentPlayer.frames[frameNumber].shotScoreToDisplay[k];
                shotCellCount++;

            }
        }
        // Highlights the latest shot. If the last filled cell's text is empty, the one before it
        // is used instead. For example, with shotCellCount 5, cell 4 is chosen, or cell 3 if cell
        // 4 is empty. That fallback needs at least two filled cells.
        if (shotCellCount - 1 >= 0)
        {
            if (uiScore[uiScore.Count - 1].shotScores[shotCellCount - 1].guiText.text != string.Empty)
            {
                uiScore[uiScore.Count - 1].shotScores[shotCellCount - 1].gameObject.AddComponent<UIFade>();
                // The fade component is added and then initialised with 2.0, the text item type
                // and a fixed colour.
                uiScore[uiScore.Count - 1].shotScores[shotCellCount - 1].gameObject.GetComponent<UIFade>().Init(2.0f, UIFade.ItemType.TextType, new Color(0.99609375f, 0.3515625f, 0f, 1f));
            }
            else
            {
                uiScore[uiScore.Count - 1].shotScores[shotCellCount - 2].gameObject.AddComponent<UIFade>();
                uiScore[uiScore.Count - 1].shotScores[shotCellCount - 2].gameObject.GetComponent<UIFade>().Init(2.0f, UIFade.ItemType.TextType, new Color(0.99609375f, 0.3515625f, 0f, 1f));
            }

        }




    }



    void Start()
    {
        Init();
    }

    public override void OnSelectedEvent(GUIItem item)
    {
        // Taps are ignored until the manager has reached the Settled state.
        if (meState == eGUI_ITEMS_MANAGER_STATE.Settled)
        {
            SoundManager.instatnce.ClickSound();
            if (item.name == "TapButton")
            {
                CleanerController.instance.SkipCleanerProcess();
            }
        }
    }

    public override void OnBackButton(string pString)
    {
        // Unlike a tap, the back button skips the cleaner without checking the manager state.
        CleanerController.instance.SkipCleanerProcess();
    }
}
