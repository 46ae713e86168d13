/*
 * Shows a yes/no confirmation over the current screen and acts on the answer after its exit
 * animation. The answer travels through the screen manager's userdata: Yes on a quit sets it to
 * "HomeScreen", No clears it, and managerExitCallBack reads it once exiting is done, then destroys
 * the popup.
 */
using UnityEngine;

public class ConfirmationPopUpGUIItemManager : GUIItemsManager
{
	public enum ConfirmationType
	{
		UnlockBall = 0,
		Quit
	}

	public ConfirmationType confiramtionType = ConfirmationType.UnlockBall;

	void Start()
	{
		Init();
	}

	public override void OnBackButton(string pString)
	{
		GameManager.instance.screenManager.userdata = string.Empty;
		// Back acts like No: cancel, and re-enable the underlying screen's manager.
		onExitCompleteCallBack = managerExitCallBack;
		State = eGUI_ITEMS_MANAGER_STATE.Exiting;
		GameManager.instance.screenManager.mcurGUIItemsManager.enabled = true;
	}

	public override void OnSelectedEvent(GUIItem item)
	{
		if (meState == eGUI_ITEMS_MANAGER_STATE.Settled) {
			SoundManager.instatnce.ClickSound();
			if (item.name == "YesButton") {
				switch (confiramtionType) {
				case ConfirmationType.Quit:
					GameManager.instance.screenManager.userdata = "HomeScreen";
					break;
				}
				// For UnlockBall, Yes keeps whatever userdata the opener set; only a non-empty
				// value leads to the shop.
				onExitCompleteCallBack = managerExitCallBack;
				State = eGUI_ITEMS_MANAGER_STATE.Exiting;
			} else if (item.name == "NoButton") {
				GameManager.instance.screenManager.userdata = string.Empty;
				onExitCompleteCallBack = managerExitCallBack;
				State = eGUI_ITEMS_MANAGER_STATE.Exiting;
				GameManager.instance.screenManager.mcurGUIItemsManager.enabled = true;
			}
		}
	}

	void managerExitCallBack()
	{
		// Empty userdata means cancelled: just give input back to the screen below.
		if (GameManager.instance.screenManager.userdata == string.Empty) {
			GameManager.instance.screenManager.EnableInput ();
		} else {
			switch (confiramtionType) {
			case ConfirmationType.Quit:
				// Quit goes home, resets game data, and for WiFi or Bluetooth sessions sends a
				// quit request to the session.
				GameManager.instance.screenManager.LoadScreen ("HomeScreen");
				GameManager.instance.SetUICamera (CameraMovementType.elliptical, true);
				GameManager.instance.ResetData ();
				switch (GameManager.instance.Game.gameType) {
				case GameType.SinglePlayer:
					break;
				case GameType.MultiPlayer:
					string removedPlayerMessage = GameManager.instance.sessionForceQuitHeading
							+ "_"
							+ GameManager.instance.sessionForceQuitSubHeading;
					switch (GameManager.instance.Game.gameSubType) {
					case GameSubType.OnDevice:
						break;
					case GameSubType.CashPlay:
						break;
					case GameSubType.WiFi:
						MultiplayerCommunicator.Instance.SendRequest (eMULTIPLAYER_REQ_TYPE.QuitGameSession, removedPlayerMessage, null);
						break;
					case GameSubType.BlueTooth:
						MultiplayerCommunicator.Instance.SendRequest (eMULTIPLAYER_REQ_TYPE.QuitGameSession, removedPlayerMessage, null);
						break;
					}
					break;
				}
				GameManager.instance.screenManager.userdata = string.Empty;
				break;
			case ConfirmationType.UnlockBall:
				GameManager.instance.screenManager.LoadScreen ("ShopScreen");
				break;
			}			
		}
		Destroy(gameObject);
	}
}
