/*
 * Runs the single-player mode menu. Practice and Exhibition go to ball selection, while Tournament
 * opens the tournament screen on the sub-screen manager. Each of these three resets GameManager's
 * player list to one freshly initialised player and sets the game type and subtype. Awake raises
 * the shared UI ball. clickedItemName records whether the exit was a back action, so
 * OnExitAnimationCompleted knows whether to remove persistent objects and lower the ball.
 */
using UnityEngine;

public class SinglePlayerGUIItemsManager : GUIItemsManager
{
	/// <summary>
	/// Set only by the two back paths. Any other exit leaves it empty, so the teardown in
	/// OnExitAnimationCompleted runs.
	/// </summary>
	private string clickedItemName = string.Empty;
	
	void Awake()
	{
		GameManager.instance.UIballMovement.moveBallUp();
	}
	// Use this for initialization
	void Start () {
		Init();
	}
	
	public override void OnSelectedEvent(GUIItem item)
	{
		if (meState == eGUI_ITEMS_MANAGER_STATE.Settled)
		{
			
	  		SoundManager.instatnce.ClickSound();
			
			if (item.name == "Practice")
			{
				_screenManager.LoadScreen("BallSelection");
				GameManager.instance.Game.gameType = GameType.SinglePlayer;
				GameManager.instance.Game.gameSubType = GameSubType.Practice;
				
				GameManager.instance.Players.Clear();
				
				AddPlayer player = new AddPlayer();
				player.init();
				
				GameManager.instance.Players.Add(player);
			}
			if (item.name == "Exhibition")
			{
				_screenManager.LoadScreen("BallSelection");
				GameManager.instance.Game.gameType = GameType.SinglePlayer;
				GameManager.instance.Game.gameSubType = GameSubType.Exhibition;
				
				GameManager.instance.Players.Clear();
				
				AddPlayer player = new AddPlayer();
				player.init();
				
				GameManager.instance.Players.Add(player);
			}
			if (item.name == "Tournament")
			{
				GameManager.instance.subScreenManager.LoadScreen("TournamentScreen");
				GameManager.instance.Game.gameType = GameType.SinglePlayer;
				GameManager.instance.Game.gameSubType = GameSubType.Tournament;
				// The tournament screen runs on top of this one, so the main screen manager's
				// input stays disabled until that screen re-enables it.
				GameManager.instance.screenManager.DisableInput();
				GameManager.instance.Players.Clear();
				
				AddPlayer player = new AddPlayer();
				player.init();
			
				GameManager.instance.Players.Add(player);
			}
			if (item.name == "BackButton")
			{
				clickedItemName = item.name;
				_screenManager.LoadScreen("HomeScreen");
			}
			if (item.name == "ChangeBallButton")
			{
				// Picks a random ball's 3D texture. Random.Range with int arguments excludes the
				// upper bound, so the index stays within the list.
				GameManager.instance.UIballMovement.renderer.material.mainTexture = GameManager.instance.balls[Random.Range(0,GameManager.instance.balls.Count)].ball3DTexture;
			}
		}
	}
	
	public override void OnBackButton(string pString)
	{
		clickedItemName = "BackButton";
		_screenManager.LoadScreen("HomeScreen");
		SoundManager.instatnce.ClickSound();
	}
	
	public override void OnExitAnimationCompleted()
	{
		// Going back home leaves persistent objects and the raised ball in place. Any other exit
		// removes them, and lowers the ball if getStatus returns true.
		if (clickedItemName != "BackButton")
		{
		
		_screenManager.RemoveAllPersistantGameObjects();
		if (GameManager.instance.UIballMovement.getStatus())
		{
			GameManager.instance.UIballMovement.moveBalldown(); 
		}
		}
		
	}
}
