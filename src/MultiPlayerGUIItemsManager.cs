/*
 * Runs the multiplayer menu. Pass-and-play sets up two local players and opens ball selection.
 * Wi-Fi and Bluetooth set the game sub-type, ask MultiplayerCommunicator to start a session with
 * GameManager.ConnectionResponse as the callback, and disable input. Back returns to the home
 * screen, and the ball button gives the menu ball a random texture.
 */
using UnityEngine;

public class MultiPlayerGUIItemsManager : GUIItemsManager
{

    public GUIItemButton bluetoothButton;
    void Awake()
    {
         // Hidden on wake; the BlueTooth branch below still runs if an item with that name is
         // selected.
         bluetoothButton.gameObject.SetActive(false);
    }

	// Use this for initialization
	void Start () {
        Init();
	}
	
	public override void OnSelectedEvent(GUIItem item)
    {
        // Taps count only once the screen has settled, so entry or exit animations block them.
        if (meState == eGUI_ITEMS_MANAGER_STATE.Settled)
        {
            SoundManager.instatnce.ClickSound();
            if (item.name == "Pass N Play")
            {
                GameManager.instance.Game.gameType = GameType.MultiPlayer;
                GameManager.instance.Game.gameSubType = GameSubType.OnDevice;
                GameManager.instance.Players.Clear();
                AddPlayer _player1 = new AddPlayer();
                _player1.init();
                GameManager.instance.Players.Add(_player1);
                AddPlayer _player2 = new AddPlayer();
                _player2.init();
                GameManager.instance.Players.Add(_player2);
                _screenManager.LoadScreen("BallSelection");
                
            }
            if (item.name == "WiFi")
            {
                GameManager.instance.Game.gameType = GameType.MultiPlayer;
                GameManager.instance.Game.gameSubType = GameSubType.WiFi;
                MultiplayerCommunicator.Instance.SendRequest(eMULTIPLAYER_REQ_TYPE.StartMultiPlayerWIFI, string.Empty, GameManager.instance.ConnectionResponse);
                // Input stays off while the connection attempt runs. No player list is built on
                // this path, unlike pass-and-play.
                _screenManager.DisableInput();
            }
            if (item.name == "BlueTooth")
            {
                GameManager.instance.Game.gameType = GameType.MultiPlayer;
                GameManager.instance.Game.gameSubType = GameSubType.BlueTooth;
                MultiplayerCommunicator.Instance.SendRequest(eMULTIPLAYER_REQ_TYPE.StartMultiPlayerBT, string.Empty, GameManager.instance.ConnectionResponse);
                _screenManager.DisableInput();
            }

            if (item.name == "BackButton")
            {
                _screenManager.LoadScreen("HomeScreen");
            }

            if (item.name == "ChangeBallButton")
            {
                // Random.Range with int bounds excludes the upper bound, so the index falls
                // between 0 and Count - 1 and may repeat the current ball.
                GameManager.instance.UIballMovement.renderer.material.mainTexture = GameManager.instance.balls[Random.Range(0,GameManager.instance.balls.Count)].ball3DTexture;
            }
        }
    }

    /// <summary>
    /// The hardware back button loads the home screen without the Settled check that on-screen
    /// buttons need.
    /// </summary>
    public override void OnBackButton(string pString)
    {
       
        SoundManager.instatnce.ClickSound();
        _screenManager.LoadScreen("HomeScreen");
    }

    public override void OnExitAnimationCompleted()
    {

    }
}
