using UnityEngine;

/// <summary>
/// Shows the ten-place table of local scores that EventManager keeps; Cancel or the back key closes
/// it and gives input back to the screen beneath.
/// </summary>
public class LocalRecordGUIItemsManager : GUIItemsManager
{
	public GUIItemText[] names;
	public GUIItemText[] scores;

	void Start ()
	{
		Init();
		for (int i = 0; i < names.Length; i++)
		{
			names[i].guiText.text = EventManager.instance.DataStorage("User" + (i + 1), string.Empty, true);
			scores[i].guiText.text = EventManager.instance.DataStorage("User" + (i + 1) + "Score", string.Empty, true);
		}
	}

	public override void OnBackButton(string pString)
	{
		State = eGUI_ITEMS_MANAGER_STATE.Exiting;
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
			}
		}
	}

	public override void OnEntryAnimationCompleted()
	{
		onExitCompleteCallBack = new actionComplete(managerExitCallBack);
	}

	public override void OnExitAnimationCompleted()
	{
		GameManager.instance.screenManager.EnableInput();
	}

	void managerExitCallBack()
	{
		Destroy(gameObject);
	}
}
