/*
 * Runs the ball shop. Twelve ball cover buttons select a ball, and the screen shows that ball's
 * weight, its price or unlocked state, and its picture. The unlock button spends coins to unlock
 * the selected ball. Ball data, lock flags and the coin count live on GameManager.instance. An
 * unlock writes the new coin total and a per-ball lock flag through EventManager.DataStorage, then
 * refreshes the lock icons and the coin label. Start calls UpdateLockStatus before Selectball(0)
 * because UpdateLockStatus can overwrite the cost text, which Selectball then sets for the
 * selected ball.
 */
using UnityEngine;

public class ShopGUIItemsManager : GUIItemsManager
{
	public GUIItemImage selectedUIBallImage;
	public GUIItemText selectedBallWeightText;
	public GUIItemText selectedBallCostText;
	
	public GUIItemText availableCoins;
	
	public GUIItemButton unLockButton;
	public GUIItemButton buyCoinsButton;
	
	public GUIItemButton[] balls;
	public GUIItemImage[] locks;
	/// <summary>
	/// Holds -1 until Start calls Selectball(0). The unlock handler indexes
	/// GameManager.instance.balls with it, so it must hold a valid index by then.
	/// </summary>
	private int mSelectedBallIndex = -1;

	void Awake()
	{

	}
	// Use this for initialization
	void Start ()
	{
		Init();
		UpdateLockStatus();
		Selectball(0);
		availableCoins.guiText.text = GameManager.instance.Coins+string.Empty;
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
			if (item.name == "BackButton")
			{
				// userdata holds the name of the screen to return to. It is cleared after use, so
				// a later back press falls back to HomeScreen.
				if (_screenManager.userdata == string.Empty)
				{
					_screenManager.LoadScreen("HomeScreen");
				}
				else
				{
					_screenManager.LoadScreen(_screenManager.userdata);
					_screenManager.userdata = string.Empty;
				}
				SoundManager.instatnce.ClickSound();
			}
			if (item.name == "UnlockBallButton")
			{
				// For example, with 120 coins and a cost of 100, the ball unlocks and 20 coins
				// remain. With 80 coins, the insufficient-coin screen opens over this one and
				// input here is disabled.
				if (GameManager.instance.Coins >= GameManager.instance.balls[mSelectedBallIndex].cost)
				{
					unLockButton.gameObject.SetActive(false);
					GameManager.instance.Coins -= GameManager.instance.balls[mSelectedBallIndex].cost;
					EventManager.instance.DataStorage("AvailCoins",GameManager.instance.Coins+string.Empty, false);
					GameManager.instance.balls[mSelectedBallIndex].isLocked = false;
					// The storage key appends the ball index to a fixed prefix, so ball 3's flag
					// is stored under ballLockflag3 with value F.
					EventManager.instance.DataStorage("ballLockflag"+mSelectedBallIndex,"F");
					UpdateLockStatus();
					UpdateUICurrency();
					SoundManager.instatnce.UnlockSound();
				}
				else
				{
					GameManager.instance.subSubScreenManager.LoadScreen("InsufficientCoinScreen");
					_screenManager.DisableInput();
					SoundManager.instatnce.ErrorSound();
				}
			}
			if (item.name == "AvailCurrencyButton")
			{
				GameManager.instance.screenManager.DisableInput ();
				GameManager.instance.subScreenManager.LoadScreen("BuyCoinsScreen");
				SoundManager.instatnce.ClickSound();
			}
			// Cover names count from one while ball indices count from zero: BallCover 1 selects
			// index 0 and BallCover 12 selects index 11.
			if (item.name == "BallCover 1")
			{
				SoundManager.instatnce.ClickSound();
				Selectball(0);
			}
			if (item.name == "BallCover 2")
			{
				SoundManager.instatnce.ClickSound();
				Selectball(1);
			}
			if (item.name == "BallCover 3")
			{
				SoundManager.instatnce.ClickSound();
				Selectball(2);
			}
			if (item.name == "BallCover 4")
			{
				SoundManager.instatnce.ClickSound();
				Selectball(3);
			}
			if (item.name == "BallCover 5")
			{
				SoundManager.instatnce.ClickSound();
				Selectball(4);
			}
			if (item.name == "BallCover 6")
			{
				SoundManager.instatnce.ClickSound();
				Selectball(5);
			}
			if (item.name == "BallCover 7")
			{
				SoundManager.instatnce.ClickSound();
				Selectball(6);
			}
			if (item.name == "BallCover 8")
			{
				SoundManager.instatnce.ClickSound();
				Selectball(7);
			}
			if (item.name == "BallCover 9")
			{
				SoundManager.instatnce.ClickSound();
				Selectball(8);
			}
			if (item.name == "BallCover 10")
			{
				SoundManager.instatnce.ClickSound();
				Selectball(9);
			}
			if (item.name == "BallCover 11")
			{
				SoundManager.instatnce.ClickSound();
				Selectball(10);
			}
			if (item.name == "BallCover 12")
			{
				SoundManager.instatnce.ClickSound();
				Selectball(11);
			}
		}
	}
	
	void UpdateLockStatus()
	{
		// Loops over GameManager's ball list and indexes locks with the same i, so locks needs at
		// least that many entries.
		for (int i = 0; i < GameManager.instance.balls.Count; i++)
		{
			if (GameManager.instance.balls[i].isLocked)
			{
				locks[i].gameObject.SetActive(true);
			}
			else
			{
				locks[i].gameObject.SetActive(false);	
				selectedBallCostText.guiText.text = "Unlocked";
			}
		}
	}
	
	void Selectball(int selectedBallIndex)
	{
		mSelectedBallIndex =  selectedBallIndex;
		// The selected ball gets its button's selected texture and fills the detail panel. Every
		// other ball button is reset to its normal texture.
		for (int i = 0; i < GameManager.instance.balls.Count; i++)
		{
			if (i == selectedBallIndex)
			{
				balls[i].guiTexture.texture  = balls[i]._texSelectedState;
				if (GameManager.instance.balls[i].isLocked)
				{
					// A locked ball shows its price, for example 250 Coins, along with the unlock
					// button. An unlocked ball shows Unlocked and hides the button.
					selectedBallCostText.guiText.text = GameManager.instance.balls[i].cost + " Coins";
					unLockButton.gameObject.SetActive(true);
				}
				else
				{	
					selectedBallCostText.guiText.text = "Unlocked";
					unLockButton.gameObject.SetActive(false);
				}
				selectedBallWeightText.guiText.text = GameManager.instance.balls[i].weight + " lbs";
				selectedUIBallImage.guiTexture.texture = GameManager.instance.balls[i].ball;
			}
			else
			{
				balls[i].guiTexture.texture  = balls[i]._texNormalState;
			}
		
		}
	}
	
	public void UpdateUICurrency()
	{
		availableCoins.guiText.text = GameManager.instance.Coins+string.Empty;
	}
}
