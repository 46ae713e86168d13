using UnityEngine;
using System.Collections;

public enum eGUI_ITEMS_MANAGER_STATE
{
	Enter,
	Settled,
	Exiting,
	ExitComplete
}

/// <summary>
/// Base of every screen. Init collects the screen's own child items and enters; setting State to
/// Exiting runs every item's MenuItemExitAnim and reports the end on a later frame. Button presses
/// and the back key are forwarded to the screen by checkUserButtonInput.
/// </summary>
public class GUIItemsManager : MonoBehaviour
{
	public	delegate	void	actionComplete();
	public	actionComplete		onEnterCompleteCallBack;
	public	actionComplete		onExitCompleteCallBack;
	public	ScreenManager		_screenManager;

	protected	eGUI_ITEMS_MANAGER_STATE	meState;

	private	GUIItemButton[]		mButtons		=	new GUIItemButton[0];
	private	MenuItemExitAnim[]	mExitAnims		=	new MenuItemExitAnim[0];
	private	GUIItemButton		mPressedButton;
	private	int					mExitCount;
	// The back key goes to one screen a frame, even when that screen gives input back to another.
	private	static	GUIItemsManager	mBackKeyScreen	=	null;
	private	static	int				mBackKeyFrame	=	-1;

	public eGUI_ITEMS_MANAGER_STATE State
	{
		get { return meState; }
		set
		{
			meState = value;
			if (value == eGUI_ITEMS_MANAGER_STATE.Enter)
			{
				Enter();
			}
			else if (value == eGUI_ITEMS_MANAGER_STATE.Exiting)
			{
				StartCoroutine(Exit(++mExitCount));
			}
		}
	}

	public void Init()
	{
		mButtons = System.Array.FindAll(GetComponentsInChildren<GUIItemButton>(true), IsOwnItem);
		mExitAnims = System.Array.FindAll(GetComponentsInChildren<MenuItemExitAnim>(true), IsOwnItem);
		State = eGUI_ITEMS_MANAGER_STATE.Enter;
	}

	/// <summary>
	/// An item belongs to the nearest screen above it, so a pop-up inside a screen keeps its own items.
	/// </summary>
	bool IsOwnItem(Component item)
	{
		for (Transform t = item.transform; t != null; t = t.parent)
		{
			GUIItemsManager manager = t.GetComponent<GUIItemsManager>();
			if (manager != null)
				return manager == this;
		}
		return false;
	}

	/// <summary>
	/// No entry animation is used: the items go back to where they stood before an exit and the
	/// screen settles at once, before OnEntryAnimationCompleted, which may start the exit.
	/// </summary>
	void Enter()
	{
		foreach (MenuItemExitAnim anim in mExitAnims)
		{
			anim.ResetPosition();
		}
		meState = eGUI_ITEMS_MANAGER_STATE.Settled;
		OnEntryAnimationCompleted();
		if (onEnterCompleteCallBack != null)
			onEnterCompleteCallBack();
	}

	IEnumerator Exit(int exitNumber)
	{
		foreach (MenuItemExitAnim anim in mExitAnims)
		{
			anim.StartExit();
		}
		bool isDone;
		do
		{
			yield return null;
			isDone = true;
			foreach (MenuItemExitAnim anim in mExitAnims)
			{
				isDone &= anim.UpdateExit(Time.deltaTime);
			}
		} while (!isDone);

		// A later exit, or an entry from inside OnExitAnimationCompleted, takes over from this one.
		if (exitNumber != mExitCount || meState != eGUI_ITEMS_MANAGER_STATE.Exiting)
			yield break;
		OnExitAnimationCompleted();
		if (exitNumber != mExitCount || meState != eGUI_ITEMS_MANAGER_STATE.Exiting)
			yield break;
		meState = eGUI_ITEMS_MANAGER_STATE.ExitComplete;
		if (onExitCompleteCallBack != null)
			onExitCompleteCallBack();
	}

	void Update()
	{
		checkUserButtonInput();
	}

	/// <summary>
	/// Runs while the screen's input is enabled (this component enabled). A button fires when it is
	/// pressed and released over its texture; the back key goes to the top settled screen.
	/// </summary>
	public void checkUserButtonInput()
	{
		if (Input.GetKeyDown(KeyCode.Escape) && (mBackKeyFrame != Time.frameCount || mBackKeyScreen == null) && ScreenManager.TopScreen() == this)
		{
			mBackKeyScreen = this;
			mBackKeyFrame = Time.frameCount;
			OnBackButton(name);
		}
		if (Input.GetMouseButtonDown(0))
		{
			mPressedButton = ButtonAt(Input.mousePosition);
			if (mPressedButton != null && mPressedButton._texHoverState != null)
				mPressedButton.guiTexture.texture = mPressedButton._texHoverState;
		}
		if (Input.GetMouseButtonUp(0) && mPressedButton != null)
		{
			GUIItemButton button = mPressedButton;
			mPressedButton = null;
			if (button._texNormalState != null)
				button.guiTexture.texture = button._texNormalState;
			if (button == ButtonAt(Input.mousePosition))
				OnSelectedEvent(button);
		}
	}

	GUIItemButton ButtonAt(Vector3 screenPoint)
	{
		foreach (GUIItemButton button in mButtons)
		{
			if (button != null && button.enabled && button.gameObject.activeInHierarchy && button.guiTexture.HitTest(screenPoint))
				return button;
		}
		return null;
	}

	public virtual void OnSelectedEvent(GUIItem item)
	{
	}

	public virtual void OnBackButton(string pString)
	{
	}

	public virtual void OnEntryAnimationCompleted()
	{
	}

	public virtual void OnExitAnimationCompleted()
	{
	}
}
