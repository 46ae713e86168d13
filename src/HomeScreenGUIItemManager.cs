/*
 * Runs the home menu. On wake it requests a top banner ad, sets the leaderboard button's textures
 * and starts menu music. After 0.2 seconds it decides which optional buttons show for the build
 * type. Mode buttons rebuild GameManager's player list with one or two freshly initialised players
 * and load the next screen. Other buttons forward leaderboard, achievement or remove-ads requests
 * to ExternalInterfaceHandler. The remove-ads result arrives in RemoveAds, which records it, hides
 * the button and grants 150 coins.
 */
using UnityEngine;

public class HomeScreenGUIItemManager : GUIItemsManager
{
    public GUIItemButton removeAdsButton;
    public GUIItemButton ldButton;
    public GUIItemButton achievementButton;
    public Texture2D ldAndroidUnpress;
    public Texture2D ldAndroidPress;
    float mfCutOffTimer;

    void Awake()
    {
        ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Show_Banner_Top_Ads, string.Empty);

        // The normal, hover and selected textures are all assigned, so the button shows the
        // unpressed texture at rest and the pressed one when hovered or selected.
        ldButton.guiTexture.texture = ldAndroidUnpress;
        ldButton._texNormalState = ldAndroidUnpress;
        ldButton._texHoverState = ldAndroidPress;
        ldButton._texSelectedState = ldAndroidPress;
        SoundManager.instatnce.UIBGMusicSound();
        // Invoke delays the build-type check by 0.2 seconds instead of running it inside Awake.
        Invoke("CheckCustomCondition", 0.2f);
        ExternalInterfaceHandler.Instance.ExternalBackGroundAds = eEXTERNAL_BackGround_FullAds.Activate;
    }
    void CheckCustomCondition()
    {
        switch (ExternalInterfaceHandler.Instance.BuildType)
        {
            // Free and Premium behave alike: the button is shown, then hidden again when
            // isAdsActivated reads 1. Custom hides the remove-ads, leaderboard and achievement
            // buttons. Any other build type leaves visibility unchanged.
            case eEXTERNAL_Build_Type.Free:
                removeAdsButton.gameObject.SetActive(true);
                if (EventManager.instance.DataStorage("isAdsActivated", 1, true) == 1)
                {
                    removeAdsButton.gameObject.SetActive(false);
                }
                break;
            case eEXTERNAL_Build_Type.Premium:
                removeAdsButton.gameObject.SetActive(true);
                if (EventManager.instance.DataStorage("isAdsActivated", 1, true) == 1)
                {
                    removeAdsButton.gameObject.SetActive(false);
                }
                break;
            case eEXTERNAL_Build_Type.Custom:
                removeAdsButton.gameObject.SetActive(false);
                ldButton.gameObject.SetActive(false);
                achievementButton.gameObject.SetActive(false);
                break;
        }
    }

    // Use this for initialization
    void Start()
    {
        Init();

    }
    public override void OnSelectedEvent(GUIItem item)
    {
        // Only the Exiting state blocks taps, so buttons already respond during the entry
        // animation, unlike the other menus.
        if (meState != eGUI_ITEMS_MANAGER_STATE.Exiting)
        {
            if (item.name == "Exhibition")
            {
                SoundManager.instatnce.ClickSound();
                GameManager.instance.Game.gameType = GameType.SinglePlayer;
                GameManager.instance.Game.gameSubType = GameSubType.Exhibition;
                // Clearing first leaves exactly one player for Exhibition, and two for
                // pass-and-play and Wi-Fi.
                GameManager.instance.Players.Clear();
                AddPlayer _player1 = new AddPlayer();
                _player1.init();
                GameManager.instance.Players.Add(_player1);
                _screenManager.LoadScreen("BallSelection");
            }
            if (item.name == "Pass N Play")
            {
                SoundManager.instatnce.ClickSound();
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
            if (item.name == "MultiPlayer")
            {
                SoundManager.instatnce.ClickSound();
                GameManager.instance.Game.gameType = GameType.MultiPlayer;
                GameManager.instance.Game.gameSubType = GameSubType.WiFi;
                GameManager.instance.Players.Clear();
                AddPlayer _player1 = new AddPlayer();
                _player1.init();
                GameManager.instance.Players.Add(_player1);
                AddPlayer _player2 = new AddPlayer();
                _player2.init();
                GameManager.instance.Players.Add(_player2);
                // Wi-Fi is chosen here with two players already added, then the multiplayer screen
                // opens rather than ball selection.
                _screenManager.LoadScreen("MultiPlayerScreen");
            }
            if (item.name == "Setting")
            {
                SoundManager.instatnce.ClickSound();
                _screenManager.LoadScreen("SettingScreen");
            }
            if (item.name == "ShowLeaderBoard")
            {
                SoundManager.instatnce.ClickSound();
                ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Show_Score, string.Empty);
            }
            if(item.name == "RemoveAdsButton")
            {
                SoundManager.instatnce.ClickSound();
                // Non-consumable request with id "1"; RemoveAds acts only when that same id comes
                // back.
                ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.InAppNonConsumable,"1",RemoveAds);
            }

            if (item.name == "Achievement")
            {
                // This branch plays no click sound, unlike the other buttons.
                ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Show_Achievement, string.Empty);
            }
        }


    }


    /// <summary>
    /// Left empty, so nothing happens here when the exit animation ends.
    /// </summary>
    public override void OnExitAnimationCompleted()
    {

    }

    void RemoveAds(eEXTERNAL_REQ_TYPE reqType, string requestedId, string receivedStatus)
    {

        // Input is re-enabled before the result is examined, for every outcome.
        GameManager.instance.subScreenManager.EnableInput();
        switch (reqType)
        {
            case eEXTERNAL_REQ_TYPE.InAppNonConsumable:

                if (receivedStatus == "true")
                {
                    if (requestedId == "1")
                    {
                        // Writes 1 for isAdsActivated, the value that CheckCustomCondition and the
                        // coin screen test to hide their remove-ads items.
                        EventManager.instance.DataStorage("isAdsActivated", 1, false);
                        removeAdsButton.gameObject.SetActive(false);
                        GameManager.instance.Coins += 150;
                        // The new total is stored as a string under AvailCoins. Example: 200 coins
                        // becomes 350, stored as "350".
                        EventManager.instance.DataStorage("AvailCoins", GameManager.instance.Coins + string.Empty, false);
                    }
                    else
                    {
                        Debug.Log("RemoveAds()....Invalid received Data as strData");
                    }


                }
                else
                {
                    Debug.Log("InApp Process has been canceled by User.");
                }
               
                break;

            default:
                break;
            
        }


    }

}
