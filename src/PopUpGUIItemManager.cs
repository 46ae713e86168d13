/*
 * Drives short pop-up screens whose behaviour depends on screenType. Start fills in content: a
 * random tip for AlwaysAnimate, or the second player's latest frame for OtherPlayerScore. When the
 * entry animation finishes, the pop-up always switches to Exiting. AlwaysAnimate then sets State
 * back to Enter with a new tip after each exit, so it cycles. OneTime, OtherPlayerScore,
 * purchaseSuccessful and InsufficientCoins register a callback that destroys the pop-up, and the
 * last two also re-enable input on their screen managers when the exit completes.
 */
using UnityEngine;

public class PopUpGUIItemManager : GUIItemsManager {

	public ScreenType screenType;

	public GUIItemText displayText;

	public GUIItemText frameNumber;
	public GUIItemText[] shots;
	public GUIItemText TotalScore;

	void Start ()
	{
		Init();

		int i=0;
		switch(screenType)
		{
		case ScreenType.AlwaysAnimate:
			if (displayText != null) 
			{
				displayText.guiText.text = GameManager.instance.tips[Random.Range(0, GameManager.instance.tips.Count)];
			}
			break;
		case ScreenType.OtherPlayerScore:
			// Reads Players[1], so this case needs at least two players.
			string playerName = GameManager.instance.Players[1].playerName;
			int framenum = GameManager.instance.Players[1].frame;

			if(playerName.Length > 0)
			{
				// Shows at most the first three characters, so "ABCDE" becomes "ABC". An empty
				// name leaves the text unchanged.
				displayText.guiText.text = GameManager.instance.Players[1].playerName.Substring(0,(playerName.Length >= 3)? 3 : playerName.Length);
			}
			
			// A shotNumber of 0 shows frame minus one, so frame 5 displays "4". Values 1 and 2
			// show the frame as is, and any other value leaves the text unchanged.
			switch(GameManager.instance.Players[1].shotNumber)
			{
			case 0:
				frameNumber.guiText.text = (framenum-1) + "";
				break;
			case 1:
				frameNumber.guiText.text = framenum + "";
				break;
			case 2:
				frameNumber.guiText.text = framenum + "";
				break;
			}
			
			
			if(shots.Length > 0)
			{
				// Copies the marks of the player's last frame into shots in order, so shots needs
				// at least as many entries as that frame has marks.
				for(i = 0; i < GameManager.instance.Players[1].frames[GameManager.instance.Players[1].frames.Count-1].shotScoreToDisplay.Count; i++)
				shots[i].guiText.text = GameManager.instance.Players[1].frames[GameManager.instance.Players[1].frames.Count-1].shotScoreToDisplay[i];
				
			}
			
			if(GameManager.instance.Players[1].finalTotalScoreList.Count > 0)
			{
				i = GameManager.instance.Players[1].finalTotalScoreList.Count-1;
				TotalScore.guiText.text = GameManager.instance.Players[1].finalTotalScoreList[i];
			}
			break;
		case ScreenType.OneTime:
			
			break;
		}

		// Regardless of screenType, an object named NextPlayerScreen overwrites every child text
		// with the current player's name plus " Turn".
		if(name == "NextPlayerScreen")
		{
			GUIItemText[] array = GetComponentsInChildren<GUIItemText>();
			foreach(GUIItemText item in array)
			{
				item.guiText.text = GameManager.instance.CurrentPlayer.playerName+" Turn";
			}
		}
	}

	public override void OnEntryAnimationCompleted ()
	{
		switch(screenType)
		{
		case ScreenType.AlwaysAnimate:
			
			break;
		case ScreenType.OneTime:
			onExitCompleteCallBack = managerExitCallBack;
			break;
		case ScreenType.OtherPlayerScore:
			onExitCompleteCallBack = managerExitCallBack;
			break;
		case ScreenType.purchaseSuccessful:
			onExitCompleteCallBack = managerExitCallBack;
			break;
		case ScreenType.InsufficientCoins:
			onExitCompleteCallBack = managerExitCallBack;
			break;
		}
		State = eGUI_ITEMS_MANAGER_STATE.Exiting;
	}
	
	public override void OnExitAnimationCompleted ()
	{
		switch(screenType)
		{
		case ScreenType.AlwaysAnimate:
			State = eGUI_ITEMS_MANAGER_STATE.Enter;
			if (displayText != null) 
			{
				displayText.guiText.text = GameManager.instance.tips[Random.Range(0, GameManager.instance.tips.Count)];
			}
			break;
		case ScreenType.OneTime:
			
			break;

		case ScreenType.purchaseSuccessful:
			GameManager.instance.subScreenManager.EnableInput();
			break;
		case ScreenType.InsufficientCoins:
			GameManager.instance.screenManager.EnableInput();
			break;
		}
	}

	void managerExitCallBack()
	{
		Destroy(gameObject);
	}

	public enum ScreenType
	{
		AlwaysAnimate,
		OneTime,
		OtherPlayerScore,
		purchaseSuccessful,
		InsufficientCoins
	}
}
