/*
 * Exercises the game's links to in-app purchases and to a second device over WiFi. Both are driven
 * through scripted commands and checked in the platform and log records.
 */
using UnityEngine;
using Xunit;

/// <summary>The outside services and the other device, through their stand-ins.</summary>
public class PlatformTests : GameTest
{
	void Connect()
	{
		// The script opens a WiFi session, accepts the peer, enters Ann as the local name and Zed
		// as the peer's, then taps to begin.
		Run("click MultiPlayer", "click WiFi", "peer accept", "type Ann", "click 23_Play Button BG", "peer name Zed", "tap");
		WaitFor(ReadyToThrow, "the ball on the line");
	}

	[Fact]
	public void AnUnpaidPurchaseAddsNoCoinsAndChangesNothing()
	{
		Run("click RemoveAdsButton");
		Assert.Contains("InAppNonConsumable 1", Got("platform"));
		Assert.Equal(0, Gm.Coins);
		Assert.Equal("0", PlayerPrefs.GetString("AvailCoins"));
		Assert.Equal("1", PlayerPrefs.GetString("isAdsActivated"));
		Assert.Contains("RemoveAdsButton", Buttons());
	}

	[Fact]
	public void AShotFromTheOtherDeviceReachesPlayerTwoAndShowsOnItsDisplay()
	{
		Connect();
		Run("peer shot 7");
		Assert.Equal(new[] { 7 }, Gm.Players[1].frames[0].shotScore);
		Assert.Equal("OtherPlayerDisplayScreen", Screen(2));
		Assert.Equal("Zed", Text("PlayerName"));
		Assert.Equal("7", Text("Shot 1"));
		// Shots 7 and 3 make a spare, and 5 is the next frame's first ball, so the first frame
		// totals 10 + 5 = 15 while Ann's frame list stays empty.
		Run("peer shot 3", "peer shot 5");
		Assert.Equal(new[] { "7", "/" }, Gm.Players[1].frames[0].shotScoreToDisplay);
		Assert.Equal(new[] { "15" }, Gm.Players[1].finalTotalScoreList);
		Assert.Empty(Gm.Players[0].frames);
	}

	[Theory]
	[InlineData("peer leave", "Session Ended_The other player left the game")]
	[InlineData("wait 16", "Time Out_You took too long to throw")]
	public void QuittingASessionReturnsHome(string command, string message)
	{
		Connect();
		Run(command);
		Assert.Equal("HomeScreen", Screen());
		Assert.Contains(message, Got("log"));
	}
}
