using System;
using System.Collections.Generic;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Boots the example's scenes and waits on the home screen; runs typed commands as a player does,
/// keeps what each report printed (seen, played, platform, sent), and fails the test on any error
/// the engine logged or any command the example could not carry out.
/// </summary>
public abstract class GameTest : IDisposable
{
	public const int Strike = 0, Gutter = 30, ThreePins = 5;   // sideways drag in pixels, then 120 up

	protected Game game;
	readonly List<string> faults = new List<string>();
	readonly Dictionary<string, List<string>> records = new Dictionary<string, List<string>>();
	readonly List<string> tempFiles = new List<string>();
	static readonly string[] Recorded = { "seen", "log", "played", "platform", "sent" };

	protected GameTest() { Boot(); }

	protected void Boot(string prefsFile = null)
	{
		game = Game.Boot(prefsFile, 0);
		Run("wait 5");
	}

	public void Dispose()
	{
		tempFiles.ForEach(System.IO.File.Delete);
		Assert.True(faults.Count == 0, string.Join("\n", faults));
		Assert.Empty(Host.Errors);
	}

	protected static GameManager Gm => GameManager.instance;
	protected static InputControl Control => Gm.GetComponent<InputControl>();

	/// <summary>Runs commands in order and returns the last report.</summary>
	protected string Run(params string[] commands)
	{
		string report = string.Empty;
		foreach (string command in commands)
		{
			report = game.Run(command);
			foreach (string line in report.Split('\n'))
			{
				if (line.StartsWith("! ") && line != "! saved") faults.Add(command + " -> " + line);
				if (line.StartsWith("errors: ")) faults.Add(command + " -> " + line);
				int colon = line.IndexOf(": ");
				string label = colon < 0 ? null : line.Substring(0, colon);
				if (!Recorded.Contains(label)) continue;
				if (!records.ContainsKey(label)) records[label] = new List<string>();
				records[label].AddRange(line.Substring(colon + 2).Split(label == "log" ? " | " : ", ").Select(s => s.Trim()));
			}
		}
		return report;
	}

	/// <summary>What reports printed under a label ("seen", "played", "platform", "sent", "log") since Forget.</summary>
	protected List<string> Got(string label) => records.TryGetValue(label, out var items) ? items : new List<string>();
	protected void Forget() => records.Clear();

	/// <summary>Name the current screen of manager 0 (screen), 1 (sub) or 2 (subsub) was loaded as.</summary>
	protected string Screen(int manager = 0) => game.Current(manager);
	protected static string Text(string item) => Game.Shown(item)?.GetComponent<GUIText>()?.text;
	protected static bool Shown(string item) => Game.Shown(item) != null;

	/// <summary>Buttons a player can press now on the current screen of that manager.</summary>
	protected static List<string> Buttons(int manager = 0)
	{
		GUIItemsManager screen = Game.Managers()[manager].mcurGUIItemsManager;
		return screen == null ? new List<string>()
			: screen.GetComponentsInChildren<GUIItemButton>().Where(b => b.enabled).Select(b => b.name).ToList();
	}

	/// <summary>Lets time pass a tenth of a second at a time until the condition holds.</summary>
	protected void WaitFor(Func<bool> condition, string what, float seconds = 20f)
	{
		for (float t = 0; t < seconds && !condition(); t += 0.1f) Run("wait 0.1");
		Assert.True(condition(), "waited " + seconds + " s for " + what);
	}

	protected bool ReadyToThrow() => Screen() == "GamePlayScreen" && Control.enabled && Control.inputState == InputState.Idle;

	/// <summary>Home, mode button, name, Play (or Next Player and Play), tap: the ball waits on the line.</summary>
	protected void StartGame(string mode, params string[] names)
	{
		Run("click " + mode);
		for (int i = 0; i < names.Length; i++)
			Run("type " + names[i], i < names.Length - 1 ? "click 22_NextPlayer Button BG" : "click 23_Play Button BG");
		if (names.Length == 0) Run("click 23_Play Button BG");
		Run("tap");
		WaitFor(ReadyToThrow, "the ball on the line");
	}

	/// <summary>One ball: waits until it can be thrown (saying no to a bonus ball), drags it
	/// forward with the given sideways pixels, and waits for the score card.</summary>
	protected void Throw(int dx)
	{
		WaitFor(() => ReadyToThrow() || Screen() == "BonusBallScreen", "the ball on the line");
		if (Screen() == "BonusBallScreen") { Run("click NoThanksButton"); WaitFor(ReadyToThrow, "the ball after the bonus offer"); }
		Run("drag ball " + dx + " 120", "wait 3");        // the roll, then 1.5 s for the pins to settle
		WaitFor(() => Screen().Contains("ScoreCardScreen"), "the score card");
	}

	/// <summary>Throws each ball and skips the pin setter with the score card's TapButton.</summary>
	protected void Bowl(params int[] balls)
	{
		foreach (int dx in balls)
		{
			Throw(dx);
			Run("click TapButton");
		}
	}

	protected static int[] Repeat(int value, int times) => Enumerable.Repeat(value, times).ToArray();

	/// <summary>Pins upright on their spots.</summary>
	protected static int Standing() => Gm.pinManager.Count(p =>
		Vector3.Distance(p.pin.transform.position, p.defaultPostion) < 0.01f && Vector3.Angle(p.pin.transform.up, Vector3.up) < 1f);

	/// <summary>New players for a game of that kind, and the game started (GameManager takes the first).</summary>
	protected static List<AddPlayer> NewGame(GameSubType kind, params string[] names)
	{
		Gm.Game.gameType = names.Length > 1 ? GameType.MultiPlayer : GameType.SinglePlayer;
		Gm.Game.gameSubType = kind;
		Gm.Players.Clear();
		foreach (string name in names)
		{
			AddPlayer player = new AddPlayer();
			player.init();
			player.playerName = name;
			Gm.Players.Add(player);
		}
		EventManager.instance.GameStartTrigger();
		return Gm.Players;
	}

	/// <summary>Scores balls as InputControl does after each throw: a frame record when the list is
	/// short, the pins, the shot number, then UpdateScore's display pass and its reset pass.</summary>
	protected static void Score(AddPlayer player, params int[] balls)
	{
		foreach (int pins in balls)
		{
			if (player.frames.Count < player.frame)
				player.frames.Add(new FrameManager { state = FrameState.None });
			player.frames[player.frame - 1].shotScore.Add(pins);
			player.shotNumber += 1;
			Gm.UpdateScore(player, false);
			Gm.UpdateScore(player, true);
		}
	}

	/// <summary>A prefs file of this test's own, deleted when it ends.</summary>
	protected string TempPrefs()
	{
		string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "bowling-" + Guid.NewGuid().ToString("N") + ".prefs");
		tempFiles.Add(file);
		return file;
	}
}
