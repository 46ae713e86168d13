using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shows one screen at a time out of its screen prefabs. A new screen loads once the current one has
/// exited and gone; asked again meanwhile, the last name asked for is the one that loads.
/// </summary>
public class ScreenManager : MonoBehaviour
{
	public	GameObject[]		_screens;
	public	string				_defaultScreen		=	string.Empty;
	public	GUIItemsManager		mcurGUIItemsManager	=	null;
	public	string				userdata			=	string.Empty;

	// Screen managers made later draw on top of earlier ones.
	private	static	List<ScreenManager>	mScreenManagers	=	new List<ScreenManager>();
	private	string				mNextScreen			=	null;
	private	List<GameObject>	mLoadedScreens		=	new List<GameObject>();

	void Awake()
	{
		mScreenManagers.RemoveAll(manager => manager == null);
		mScreenManagers.Add(this);
	}

	void Start()
	{
		if (_defaultScreen != string.Empty)
			LoadScreen(_defaultScreen);
	}

	void Update()
	{
		if (mNextScreen != null && (mcurGUIItemsManager == null || mcurGUIItemsManager.State == eGUI_ITEMS_MANAGER_STATE.ExitComplete))
			LoadNextScreen();
	}

	public void LoadScreen(string screenName)
	{
		mNextScreen = screenName;
		if (mcurGUIItemsManager == null)
		{
			LoadNextScreen();
		}
		else if (mcurGUIItemsManager.State != eGUI_ITEMS_MANAGER_STATE.Exiting && mcurGUIItemsManager.State != eGUI_ITEMS_MANAGER_STATE.ExitComplete)
		{
			mcurGUIItemsManager.State = eGUI_ITEMS_MANAGER_STATE.Exiting;
		}
	}

	void LoadNextScreen()
	{
		string screenName = mNextScreen;
		mNextScreen = null;
		// A screen that did not destroy itself after its exit goes now.
		if (mcurGUIItemsManager != null)
			Destroy(mcurGUIItemsManager.gameObject);
		mcurGUIItemsManager = null;
		mLoadedScreens.RemoveAll(screen => screen == null);
		foreach (GameObject screen in _screens)
		{
			if (screen.name == screenName)
			{
				GameObject screenObject = Instantiate(screen, screen.transform.position, screen.transform.rotation) as GameObject;
				screenObject.name = screenName;
				mLoadedScreens.Add(screenObject);
				mcurGUIItemsManager = screenObject.GetComponent<GUIItemsManager>();
				mcurGUIItemsManager._screenManager = this;
				return;
			}
		}
		Debug.Log("ScreenManager: no screen named " + screenName);
	}

	public void EnableInput()
	{
		if (mcurGUIItemsManager != null)
			mcurGUIItemsManager.enabled = true;
	}

	public void DisableInput()
	{
		if (mcurGUIItemsManager != null)
			mcurGUIItemsManager.enabled = false;
	}

	/// <summary>
	/// Removes every screen this manager loaded that is still there, apart from the current one.
	/// </summary>
	public void RemoveAllPersistantGameObjects()
	{
		foreach (GameObject screen in mLoadedScreens)
		{
			if (screen != null && (mcurGUIItemsManager == null || screen != mcurGUIItemsManager.gameObject))
				Destroy(screen);
		}
		mLoadedScreens.Clear();
		if (mcurGUIItemsManager != null)
			mLoadedScreens.Add(mcurGUIItemsManager.gameObject);
	}

	/// <summary>
	/// The screen that takes the back key: the top one that is settled and whose input is enabled.
	/// </summary>
	public static GUIItemsManager TopScreen()
	{
		for (int i = mScreenManagers.Count - 1; i >= 0; i--)
		{
			GUIItemsManager screen = (mScreenManagers[i] != null) ? mScreenManagers[i].mcurGUIItemsManager : null;
			if (screen != null && screen.enabled && screen.State == eGUI_ITEMS_MANAGER_STATE.Settled)
				return screen;
		}
		return null;
	}
}
