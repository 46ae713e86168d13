using System;
using System.Globalization;
using UnityEngine;

namespace Example
{
	/// <summary>
	/// Console start: `example [PREFS_FILE [SEED]]`. Reads one command a line from standard input,
	/// prints the command and its report; `quit` or the end of input saves PlayerPrefs and stops.
	/// </summary>
	public static class Program
	{
		public static void Main(string[] args)
		{
			string prefs = args.Length > 0 ? args[0] : "bowling.prefs";
			int seed = args.Length > 1 ? int.Parse(args[1], CultureInfo.InvariantCulture) : 0;
			Game game = Game.Boot(prefs, seed);
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				line = line.Trim();
				if (line.Length == 0 || line.StartsWith("#")) continue;
				Console.WriteLine("> " + line);
				Console.WriteLine(game.Run(line));
				if (line == "quit") return;
			}
			Host.Quit();
		}
	}
}
