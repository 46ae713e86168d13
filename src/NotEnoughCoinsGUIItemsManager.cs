/*
 * Tells the player they lack coins, shows the balance, and offers the coin shop or a way back.
 */
using UnityEngine;

public class NotEnoughCoinsGUIItemsManager : GUIItemsManager
{
	public GUIItemText availableCoins;
	void Start()
	{
		Init();
		availableCoins.guiText.text = GameManager.instance.Coins + string.Empty;
	}

	/// <summary>
	/// Back input is ignored; only the on-screen back button closes this popup.
	/// </summary>
	public override void OnBackButton(string pString)
	{
	}

	public override void OnSelectedEvent(GUIItem item)
	{
		if (meState == eGUI_ITEMS_MANAGER_STATE.Settled)
		{
			SoundManager.instatnce.ClickSound();
			if (item.name == "6_Back Button")
			{
				onExitCompleteCallBack = ExitCallBack;
				State = eGUI_ITEMS_MANAGER_STATE.Exiting;
			}
			if (item.name == "5_Buy More Coins Button")
			{
				_screenManager.LoadScreen("BuyCoinsScreen");
			}
		}
	}

    public override void OnExitAnimationCompleted()
    {
    }

	void ExitCallBack()
	{
		// Gives input back to the screen that disabled it before opening this one.
		GameManager.instance.screenManager.EnableInput();
		Destroy(gameObject);
	}
}
