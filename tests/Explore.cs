using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class Explore : GameTest
{
	readonly ITestOutputHelper o;
	public Explore(ITestOutputHelper o) { this.o = o; }
	void P(string c) { o.WriteLine("> " + c); o.WriteLine(Run(c)); }

	[Fact]
	public void Tour()
	{
		P("load SinglePlayerScreen");
		P("click Tournament");
		P("click Challange1Button");
		P("type Ann");
		P("click 23_Play Button BG");
		P("tap");
		WaitFor(ReadyToThrow, "ready");
		Bowl(Repeat(Strike, 12));
		P("wait 2");
		P("wait 2");
		P("tap");
		P("wait 6");
		o.WriteLine(Gm.Coins + " " + PlayerPrefs.GetString("Trophy0") + " " + PlayerPrefs.GetString("AvailCoins"));
		P("load SinglePlayerScreen");
		P("click Tournament");
	}
	[Fact]
	public void Misc()
	{
		P("click Setting");
		P("click Reflection Off");
		P("drag musicSlider -100 0");
		P("key escape");
		P("load RecordScreen");
		P("click RightButton");
		P("click LocalScoreButton");
		P("key escape");
		P("load ShopScreen");
		P("click BallCover 2");
		P("click UnlockBallButton");
		P("wait 2");
		P("load ConfirmationPopUp");
		P("click NoButton");
		P("wait 1");
	}
}
