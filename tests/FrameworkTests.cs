using UnityEngine;
using Xunit;

/// <summary>The screen framework the screens rest on.</summary>
public class FrameworkTests : GameTest
{
	[Fact]
	public void AScreensExitEndsOnALaterFrameThanTheCallThatStartsIt()
	{
		ScreenManager main = Gm.screenManager;
		GUIItemsManager home = main.mcurGUIItemsManager;
		// Zero-length exit animations leave only the manager's own frame steps to measure.
		foreach (MenuItemExitAnim anim in home.GetComponentsInChildren<MenuItemExitAnim>()) anim._Duration = 0f;
		main.LoadScreen("SettingScreen");
		// The load call only starts the exit. The old screen stays current until later frames.
		Assert.Equal(eGUI_ITEMS_MANAGER_STATE.Exiting, home.State);
		Assert.Same(home, main.mcurGUIItemsManager);
		// The exit completes one frame after the call, and the new screen becomes current one
		// frame after that.
		Host.Frame();
		Assert.Equal(eGUI_ITEMS_MANAGER_STATE.ExitComplete, home.State);
		Host.Frame();
		Assert.Equal("SettingScreen", main.mcurGUIItemsManager.name);
	}

	[Fact]
	public void ALoadAskedForWhileAPopUpDestroysItselfStillHappens()
	{
		ScreenManager sub = Gm.subScreenManager;
		// Sweeps the second request across the frames around the pop-up's self-destruction, so a
		// request landing on that very frame is covered.
		for (int frames = 40; frames <= 50; frames++)       // the pop-up's exit takes 45 frames
		{
			sub.LoadScreen("StrikePopUpScreen");
			Host.Frames(frames);
			sub.LoadScreen("SparePopUpScreen");
			bool loaded = false;
			for (int i = 0; i < 10 && !loaded; i++)
			{
				Host.Frame();
				loaded = sub.mcurGUIItemsManager != null && sub.mcurGUIItemsManager.name == "SparePopUpScreen";
			}
			Assert.True(loaded, "asked for after " + frames + " frames");
			Host.Frames(60);
			// Each round must leave the sub manager empty, or the next round would start over a
			// stale pop-up.
			Assert.True(sub.mcurGUIItemsManager == null);
		}
	}

	[Fact]
	public void DisabledInputIgnoresClicksAndTheBackKey()
	{
		Run("click Setting");
		Gm.screenManager.DisableInput();
		Run("click 5_BackButton", "key escape");
		Assert.Equal("SettingScreen", Screen());
		Gm.screenManager.EnableInput();
		Run("key escape");
		Assert.Equal("HomeScreen", Screen());
	}
}
