using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

namespace Example
{
	/// <summary>
	/// The host's part: boots scene 0, runs typed commands as frames of input at the fixed step, and
	/// reports what the screens show and what happened since the last command.
	/// </summary>
	public class Game
	{
		static readonly string[] ManagerLabels = { "screen", "sub", "subsub" };
		const int Settle = 15;                    // frames after a click or key: a screen's exit and the next load

		// Keyed by reference: a destroyed screen compares equal to null.
		readonly Dictionary<GUIItemsManager, string> screenNames = new Dictionary<GUIItemsManager, string>(ReferenceEqualityComparer.Instance);
		readonly List<string> seen = new List<string>();
		string mirror = null;

		/// <summary>Starts the game as Unity does: scene 0 loads, and its LoadingScreen loads scene 1.</summary>
		public static Game Boot(string prefsFile = null, int seed = 0)
		{
			Host.PrefsFile = prefsFile;
			Host.Seed = seed;
			Host.Reset();
			Host.RegisterScene(0, Scenes.Scene0);
			Host.RegisterScene(1, Scenes.Scene1);
			Host.LoadScene(0);
			return new Game();
		}

		/// <summary>Runs one command line as a player types it and returns the report printed after it.</summary>
		public string Run(string command)
		{
			command = command.Trim();
			var notes = new List<string>();
			int space = command.IndexOf(' ');
			string verb = space < 0 ? command : command.Substring(0, space);
			string arg = space < 0 ? string.Empty : command.Substring(space + 1).Trim();
			try
			{
				switch (verb)
				{
					case "": return string.Empty;
					case "click":
						GameObject item = Shown(arg);
						if (item == null) { notes.Add("nothing shown named " + arg); break; }
						Gesture(Centre(item), Vector2.zero, 0, Settle);
						break;
					case "tap":
						Gesture(new Vector2(Host.screenWidth / 2f, Host.screenHeight / 2f), Vector2.zero, 0, 10);
						break;
					case "drag":
						string[] parts = arg.Split(' ');
						if (parts.Length < 3) { notes.Add("drag ITEM|ball DX DY"); break; }
						string target = string.Join(" ", parts, 0, parts.Length - 2);
						Vector2 move = new Vector2(Number(parts[parts.Length - 2]), Number(parts[parts.Length - 1]));
						GameObject dragged = target == "ball" ? null : Shown(target);
						if (target != "ball" && dragged == null) { notes.Add("nothing shown named " + target); break; }
						Gesture(dragged == null ? BallOnScreen() : Centre(dragged), move, 6, 10);
						break;
					case "key":
						if (arg != "escape") { notes.Add("only the escape key is known"); break; }
						Host.KeyDown(KeyCode.Escape);
						Step(1 + Settle);
						break;
					case "type":
						Host.TypeText(arg);
						Step(2);
						break;
					case "wait":
						Step(Mathf.RoundToInt(Number(arg) / Host.deltaTime));
						break;
					case "load":
						ScreenManager holder = Holder(arg);
						if (holder == null) { notes.Add("no screen manager holds " + arg); break; }
						// A pop-up with buttons takes the input from the screen beneath, as the game's own
						// openers do (the quit confirmation's No gives it back).
						if (holder == Managers()[1] && Prefab(holder, arg).GetComponentsInChildren<GUIItemButton>(true).Length > 0)
							Managers()[0].DisableInput();
						holder.LoadScreen(arg);
						Step(Settle);
						break;
					case "peer":
						if (!Peer(arg)) notes.Add("peer accept|refuse|name NAME|shot N|leave");
						else Step(Settle);
						break;
					case "quit":
						Host.Quit();
						notes.Add("saved");
						break;
					default:
						notes.Add("unknown command: " + command);
						break;
				}
			}
			catch (Exception e)
			{
				notes.Add("error: " + e.GetType().Name + ": " + e.Message);
			}
			return Report(notes);
		}

		// ------------------------------------------------------------------ input

		/// <summary>Press, hold a frame, move by `move` over `moves` frames, release, then let `after`
		/// frames pass. A click is a gesture without moves.</summary>
		void Gesture(Vector2 from, Vector2 move, int moves, int after)
		{
			Host.MouseDown(from);
			Step(1);
			if (moves > 0) Step(1);
			for (int i = 1; i <= moves; i++)
			{
				Host.MouseMove(from + move * ((float)i / moves));
				Step(1);
			}
			Host.MouseUp(from + move);
			Step(1 + after);
		}

		bool Peer(string arg)
		{
			OtherDevice other = OtherDevice.instance;
			string[] parts = arg.Split(new[] { ' ' }, 2);
			if (other == null || parts.Length == 0) return false;
			string rest = parts.Length > 1 ? parts[1].Trim() : string.Empty;
			switch (parts[0])
			{
				case "accept": other.Answer(true); return true;
				case "refuse": other.Answer(false); return true;
				case "name": other.SendName(rest); return true;
				case "shot": other.SendShot(int.Parse(rest)); return true;
				case "leave": other.Leave(); return true;
			}
			return false;
		}

		void Step(int frames)
		{
			for (int i = 0; i < frames; i++)
			{
				Host.Frame();
				Observe();
			}
		}

		/// <summary>Notes each screen the moment it appears, under the name it was loaded as
		/// (BallSelection renames its object to the player's name).</summary>
		void Observe()
		{
			ScreenManager[] managers = Managers();
			if (managers == null) return;
			if (screenNames.Count > 100)
				foreach (GUIItemsManager gone in new List<GUIItemsManager>(screenNames.Keys))
					if (gone == null) screenNames.Remove(gone);
			foreach (ScreenManager m in managers)
			{
				GUIItemsManager current = m != null ? m.mcurGUIItemsManager : null;
				if (current != null && !screenNames.ContainsKey(current))
				{
					screenNames[current] = current.gameObject.name;
					seen.Add(current.gameObject.name);
				}
			}
		}

		static float Number(string text)
		{
			return float.Parse(text, CultureInfo.InvariantCulture);
		}

		// ------------------------------------------------------------------ finding things

		/// <summary>screenManager, subScreenManager, subSubScreenManager once scene 1 is there, else null.</summary>
		public static ScreenManager[] Managers()
		{
			GameManager gm = GameManager.instance;
			if (gm == null) return null;
			return new[] { gm.screenManager, gm.subScreenManager, gm.subSubScreenManager };
		}

		/// <summary>The screen manager whose prefabs include the named screen.</summary>
		public static ScreenManager Holder(string screen)
		{
			ScreenManager[] managers = Managers();
			if (managers == null) return null;
			return Array.Find(managers, m => Prefab(m, screen) != null);
		}

		static GameObject Prefab(ScreenManager holder, string screen)
		{
			return Array.Find(holder._screens, prefab => prefab.name == screen);
		}

		/// <summary>The active item of that name on a current screen, top screen manager first.</summary>
		public static GameObject Shown(string itemName)
		{
			ScreenManager[] managers = Managers();
			if (managers == null) return null;
			for (int i = managers.Length - 1; i >= 0; i--)
			{
				GUIItemsManager screen = managers[i].mcurGUIItemsManager;
				if (screen == null) continue;
				foreach (GUITexture face in screen.GetComponentsInChildren<GUITexture>())
					if (face.gameObject.name == itemName && face.enabled) return face.gameObject;
				foreach (GUIText text in screen.GetComponentsInChildren<GUIText>())
					if (text.gameObject.name == itemName) return text.gameObject;
			}
			return null;
		}

		/// <summary>Centre of the item's rectangle on screen (y up).</summary>
		public static Vector2 Centre(GameObject item)
		{
			GUITexture face = item.GetComponent<GUITexture>();
			if (face != null)
			{
				Rect r = face.GetScreenRect();
				return new Vector2(r.x + r.width / 2f, r.y + r.height / 2f);
			}
			Vector3 p = item.transform.position;
			return new Vector2(p.x * Host.screenWidth, p.y * Host.screenHeight);
		}

		/// <summary>Where the game ball is on screen, seen from the main camera.</summary>
		public static Vector2 BallOnScreen()
		{
			Vector3 p = Camera.main.WorldToScreenPoint(GameManager.instance.gamePlayBall.transform.position);
			return new Vector2(p.x, p.y);
		}

		/// <summary>The name the current screen of screen manager 0, 1 or 2 was loaded as, or "-".</summary>
		public string Current(int manager)
		{
			ScreenManager[] managers = Managers();
			GUIItemsManager screen = managers != null ? managers[manager].mcurGUIItemsManager : null;
			if (screen == null) return "-";
			string name;
			return screenNames.TryGetValue(screen, out name) ? name : screen.gameObject.name;
		}

		// ------------------------------------------------------------------ report

		string Report(List<string> notes)
		{
			var sb = new StringBuilder();
			foreach (string note in notes) sb.AppendLine("! " + note);
			ScreenManager[] managers = Managers();
			if (managers == null) sb.AppendLine("screen: (loading)");
			else
				for (int i = 0; i < managers.Length; i++)
					sb.AppendLine(ManagerLabels[i] + ": " + Describe(i, managers[i].mcurGUIItemsManager));

			var gui = new List<string>();
			foreach (GUIRecord call in Host.GUICalls)
				gui.Add(call.Kind == "DrawTexture" ? call.Kind + " " + call.Text + " " + Mathf.RoundToInt(call.Rect.width) + "x" + Mathf.RoundToInt(call.Rect.height)
					: call.Kind + " \"" + call.Text + "\"");
			Line(sb, "gui", gui);
			Line(sb, "seen", seen);
			if (GameManager.instance != null && GameManager.instance.mRef != null)
			{
				string now = GameManager.instance.mRef.enabled ? "on" : "off";
				if (now != mirror) sb.AppendLine("mirror: " + now);
				mirror = now;
			}
			var log = Host.Log.FindAll(l => !l.StartsWith("ERROR: "));
			Line(sb, "log", log, " | ");
			Line(sb, "errors", Host.Errors, " | ");
			Line(sb, "played", Host.Played);
			if (ExternalInterfaceHandler.Instance != null)
			{
				Line(sb, "platform", ExternalInterfaceHandler.Instance.Requests);
				ExternalInterfaceHandler.Instance.Requests.Clear();
			}
			if (OtherDevice.instance != null)
			{
				Line(sb, "sent", OtherDevice.instance.Sent);
				OtherDevice.instance.Sent.Clear();
			}
			seen.Clear();
			Host.Log.Clear();
			Host.Errors.Clear();
			Host.Played.Clear();
			return sb.ToString().TrimEnd('\n', '\r');
		}

		/// <summary>"Name [buttons] {images} texts": buttons a player can press now, images shown,
		/// non-empty texts, slider values.</summary>
		string Describe(int manager, GUIItemsManager screen)
		{
			if (screen == null) return "-";
			var sb = new StringBuilder(Current(manager));
			if (!screen.enabled) sb.Append(" (no input)");
			var buttons = new List<string>();
			foreach (GUIItemButton b in screen.GetComponentsInChildren<GUIItemButton>())
				if (b.enabled) buttons.Add(b.gameObject.name);
			sb.Append(" [" + string.Join(", ", buttons) + "]");
			var images = new List<string>();
			foreach (GUIItemImage image in screen.GetComponentsInChildren<GUIItemImage>())
				images.Add(image.gameObject.name);
			if (images.Count > 0) sb.Append(" {" + string.Join(", ", images) + "}");
			foreach (GUIText text in screen.GetComponentsInChildren<GUIText>())
				if (!string.IsNullOrEmpty(text.text)) sb.Append(" " + text.gameObject.name + "=\"" + text.text + "\"");
			foreach (HorozontalSlider slider in screen.GetComponentsInChildren<HorozontalSlider>())
				sb.Append(" " + slider.gameObject.name + "=" + slider.slidervalue.ToString("0.00", CultureInfo.InvariantCulture));
			return sb.ToString();
		}

		static void Line(StringBuilder sb, string label, List<string> items, string separator = ", ")
		{
			if (items.Count > 0) sb.AppendLine(label + ": " + string.Join(separator, items.ConvertAll(item => item.Trim())));
		}
	}
}
