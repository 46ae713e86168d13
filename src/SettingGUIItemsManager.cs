/*
 * Runs the settings screen. It turns reflection on or off through GameManager, and the back button
 * returns home and clears the screen manager's userdata. Start registers OnEntryAnimationCompleted
 * as the entry callback before calling Init, so the effect and music sliders appear only after the
 * entry animation has finished.
 */
using UnityEngine;

public class SettingGUIItemsManager : GUIItemsManager
{
	
	public 		GUIItemButton 	reflectionButton;
	public 		GUIItemButton 	pushButton;
	public 		Transform 		fxSlider;
	public 		Transform 		musicSlider;
	// Use this for initialization
	void Start ()
	{
		onEnterCompleteCallBack = OnEntryAnimationCompleted;
		Init();
	}
		
	public override void OnSelectedEvent(GUIItem item)
	{
		if (meState == eGUI_ITEMS_MANAGER_STATE.Settled)
		{
			
	  		SoundManager.instatnce.ClickSound();
			
			if (item.name == "5_BackButton")
			{
				_screenManager.LoadScreen("HomeScreen");
				_screenManager.userdata = string.Empty;
			}
			else if (item.name == "Reflection Off")
			{
				GameManager.instance.UpdateReflection(false);
			}
			else if (item.name == "Reflection On")
			{
				GameManager.instance.UpdateReflection(true);
			}
		}
	}
	
	public override void OnBackButton(string pString)
	{
		_screenManager.LoadScreen("HomeScreen");
		_screenManager.userdata = string.Empty;
	}
	
	public override void OnEntryAnimationCompleted()
	{
		// Only fxSlider is null-checked; musicSlider is assumed to be set whenever fxSlider is.
		if (fxSlider != null)
		{
			fxSlider.gameObject.SetActive(true);
			musicSlider.gameObject.SetActive(true);
		}
	}
}
