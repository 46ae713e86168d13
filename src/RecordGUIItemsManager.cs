/*
 * Runs the records screen. It shows one trophy at a time, and the left and right arrow buttons
 * page through them. Each trophy's lock texture and help text follow the achieved flag of the
 * matching tournament. Button presses are handled in OnSelectedEvent, but only while the manager
 * is Settled. The achievement and global score buttons send requests to the external interface.
 * The local score button opens a sub-screen and disables this screen's input.
 */
using UnityEngine;

public class RecordGUIItemsManager : GUIItemsManager
{
	public GUIItemImage achievedImage;
	public GUIItemImage[] trophies;
	public GUIItemButton rightArrowButton;
	public GUIItemButton leftArrowButton;
	public GUIItemButton acheimentButton;
	public GUIItemImage acheimentBG;
	public GUIItemButton globalScoreButton;
	public GUIItemImage globalScoreBG;
	public Texture2D[] lockState;
	
	/// <summary>
	/// Index, into both trophies and GameManager.instance.tournaments, of the one trophy on show.
	/// The arrow handlers keep it between 0 and trophies.Length-1.
	/// </summary>
	private int displayTophyIndex = 0;
	public GUIItemImage helpTextBGImage;
	public GUIItemText[] helpText;
	void Awake()
	{
		displayTophyIndex = 0;
		// Runs before Init in Start, so the first trophy is already shown and the others hidden
		// when the screen begins.
		ShowTrophy();
	}
	
	// Use this for initialization
	void Start () {
		Init();

		if (displayTophyIndex <= 0)
		{
			displayTophyIndex = 0;
			leftArrowButton.gameObject.SetActive(false);
		}
		acheimentButton.gameObject.SetActive(false);
		acheimentBG.gameObject.SetActive(false);
	}
	public override void OnBackButton(string pString)
	{
		_screenManager.LoadScreen("HomeScreen");
		SoundManager.instatnce.ClickSound();
	}
	
	public override void OnSelectedEvent(GUIItem item)
	{
		if (meState == eGUI_ITEMS_MANAGER_STATE.Settled)
		{
	  		SoundManager.instatnce.ClickSound();
			
			// A null item is treated as a request to return home; the click sound has already
			// played by this point.
			if (item == null)
			{
				_screenManager.LoadScreen("HomeScreen");
				return;
			}
			if (item.name == "AchievementButton")
			{
				ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Show_Achievement, string.Empty);
			}
			if (item.name == "GlobalScoreButton")
			{
				ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Show_Score, string.Empty);
				
			}
			if (item.name == "LocalScoreButton")
			{
				GameManager.instance.subScreenManager.LoadScreen("LocalRecordScreen");
				_screenManager.DisableInput();
			}
			if (item.name == "RightButton")
			{
				displayTophyIndex ++;
				// Clamps at the last index and hides the right arrow there. For example, with 5
				// trophies, moving from 3 to 4 meets 4 >= 4, so the index stays 4 and only the
				// left arrow remains.
				if (displayTophyIndex >= trophies.Length-1)
				{
					displayTophyIndex = trophies.Length-1;
					rightArrowButton.gameObject.SetActive(false);
				}
				leftArrowButton.gameObject.SetActive(true);
				ShowTrophy();
			}
			if (item.name == "LeftButton")
			{
				displayTophyIndex --;
				if (displayTophyIndex <= 0)
				{
					displayTophyIndex = 0;
					leftArrowButton.gameObject.SetActive(false);
				}
				rightArrowButton.gameObject.SetActive(true);
				ShowTrophy();
			}
			if (item.name == "BackButton")
			{
				_screenManager.LoadScreen("HomeScreen");
			}
		}
	}
	
	void ShowTrophy()
	{
		for (int i = 0; i < trophies.Length; i++)
		{
			if (i == displayTophyIndex)
			{
				trophies[i].gameObject.SetActive(true);
				// Uses the same index for tournaments and trophies, so tournaments needs at least
				// as many entries as trophies.
				if (GameManager.instance.tournaments[i].isAchived)
				{
					// lockState[1] marks an achieved trophy and lockState[0] a locked one. The two
					// help texts and their background appear only in the locked case.
					achievedImage.guiTexture.texture = lockState[1];
					helpText[0].gameObject.SetActive(false);
					helpText[1].gameObject.SetActive(false);
					helpTextBGImage.gameObject.SetActive(false);
				}
				else
				{
					achievedImage.guiTexture.texture = lockState[0];
					helpText[0].gameObject.SetActive(true);
					helpText[1].gameObject.SetActive(true);
					helpTextBGImage.gameObject.SetActive(true);
				}
			}
			else
				trophies[i].gameObject.SetActive(false);
		}
	}
}
