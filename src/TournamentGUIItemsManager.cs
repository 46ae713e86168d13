/*
 * Shows the tournament challenge list as a sub-screen. Awake marks each achieved tournament and
 * writes its target score and coin reward into its heading. Choosing a challenge copies that
 * tournament's target score to the first player and starts the exit animation; cancel or the back
 * button also start the exit. When the exit animation ends, cancel re-enables the main screen
 * manager's input and any other choice loads BallSelection. The exit callback, registered once
 * entry has finished, destroys this object.
 */
using UnityEngine;

public class TournamentGUIItemsManager : GUIItemsManager
{
	public GUIItemText[] tournamentSubHeading;
	public GUIItemImage[] status;
	void Awake()
	{
		// Indexes status and tournamentSubHeading by tournament, so both arrays need an entry for
		// each tournament.
		for (int i = 0; i < GameManager.instance.tournaments.Count; i++)
		{
			if (GameManager.instance.tournaments[i].isAchived)
			{
				status[i].gameObject.SetActive(true);
			}
			else
			{status[i].gameObject.SetActive(false);}
			// For example, a target of 150 with a reward of 50 gives Score More Than 150 Reward 50
			// Coins.
			tournamentSubHeading[i].guiText.text = "Score More Than " + GameManager.instance.tournaments[i].targetScore + " Reward " + GameManager.instance.tournaments[i].getReward() +" Coins.";
		}
	}
	void Start () {
		Init();
	}
	
	/// <summary>
	/// Read in OnExitAnimationCompleted to decide between returning to the screen below and moving
	/// on to ball selection. It stays empty unless a handled button sets it.
	/// </summary>
	private string clickedButton = string.Empty;

	public override void OnBackButton(string pString)
	{
		State = eGUI_ITEMS_MANAGER_STATE.Exiting;
		clickedButton = "CancelButton";
	  	SoundManager.instatnce.ClickSound();
	}
	
	public override void OnSelectedEvent(GUIItem item)
	{
		if (meState == eGUI_ITEMS_MANAGER_STATE.Settled)
		{
			
	  		SoundManager.instatnce.ClickSound();
		
			if (item.name == "CancelButton")
			{
				State = eGUI_ITEMS_MANAGER_STATE.Exiting;
				clickedButton = "CancelButton";
			}
			if (item.name == "Challange1Button")
			{
				State = eGUI_ITEMS_MANAGER_STATE.Exiting;
				clickedButton = item.name;
				// Challange1Button to Challange5Button map to tournaments[0] to tournaments[4].
				// The player list must already hold a player at index 0.
				GameManager.instance.Players[0].targetScore = GameManager.instance.tournaments[0].targetScore;
			}
			
			
			
			if (item.name == "Challange2Button")
			{
				State = eGUI_ITEMS_MANAGER_STATE.Exiting;
				clickedButton = item.name;
				GameManager.instance.Players[0].targetScore = GameManager.instance.tournaments[1].targetScore;
				
				
			}
			
			
			
			if (item.name == "Challange3Button")
			{
				State = eGUI_ITEMS_MANAGER_STATE.Exiting;
				clickedButton = item.name;
				GameManager.instance.Players[0].targetScore = GameManager.instance.tournaments[2].targetScore;
			}
			
			
			
			if (item.name == "Challange4Button")
			{
				State = eGUI_ITEMS_MANAGER_STATE.Exiting;
				clickedButton = item.name;
				GameManager.instance.Players[0].targetScore = GameManager.instance.tournaments[3].targetScore;
			}
			
			
			
			if (item.name == "Challange5Button")
			{
				State = eGUI_ITEMS_MANAGER_STATE.Exiting;
				clickedButton = item.name;
				GameManager.instance.Players[0].targetScore = GameManager.instance.tournaments[4].targetScore;
			}
		}
	}
	
	public override void OnEntryAnimationCompleted()
	{
		// managerExitCallBack, which destroys this object, becomes the exit callback only after
		// the entry animation has finished.
		onExitCompleteCallBack = managerExitCallBack;
	}
	
	
	public override void OnExitAnimationCompleted()
	{
		if (clickedButton == "CancelButton")
		{
			// Cancel hands control back to the screen below, whose input was disabled when this
			// screen was opened.
			GameManager.instance.screenManager.EnableInput();
		}
		else
		{
			GameManager.instance.screenManager.LoadScreen("BallSelection");
		}
	}
	
	private void managerExitCallBack()
	{
		Destroy(this.gameObject);
	}
}
