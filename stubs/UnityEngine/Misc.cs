// Stand-in for the Unity engine: Time, Screen, SystemInfo, Application, Random and Debug.
namespace UnityEngine
{
	public static class Time
	{
		/// <summary>Host.deltaTime, scaled by timeScale.</summary>
		public static float deltaTime { get { return Host.deltaTime * Host.s_timeScale; } }
		public static float time { get { return (float)Host.s_time; } }
		public static float realtimeSinceStartup { get { return (float)Host.s_realtime; } }
		public static float timeScale { get { return Host.s_timeScale; } set { Host.s_timeScale = value; } }
		public static int frameCount { get { return Host.s_frameCount; } }
	}

	public static class Screen
	{
		public static int width { get { return Host.screenWidth; } }
		public static int height { get { return Host.screenHeight; } }
	}

	public static class SystemInfo
	{
		public static string deviceName { get { return "Device"; } }
	}

	public static class Application
	{
		public static int targetFrameRate { get; set; } = -1;

		/// <summary>Runs the scene build registered with Host.RegisterScene.</summary>
		public static void LoadLevelAdditive(int index)
		{
			Host.LoadScene(index);
		}
	}

	/// <summary>Seeded and deterministic (System.Random); Host.Reset reseeds it with Host.Seed.</summary>
	public static class Random
	{
		static System.Random s_random = new System.Random(0);
		static int s_seed;

		public static int seed
		{
			get { return s_seed; }
			set { s_seed = value; s_random = new System.Random(value); }
		}

		public static float value { get { return (float)s_random.NextDouble(); } }

		/// <summary>min inclusive, max exclusive.</summary>
		public static int Range(int min, int max)
		{
			return max > min ? s_random.Next(min, max) : min;
		}

		/// <summary>min and max inclusive.</summary>
		public static float Range(float min, float max)
		{
			return min + (float)s_random.NextDouble() * (max - min);
		}

		public static Vector2 insideUnitCircle
		{
			get
			{
				while (true)
				{
					float x = 2f * (float)s_random.NextDouble() - 1f;
					float y = 2f * (float)s_random.NextDouble() - 1f;
					if (x * x + y * y <= 1f)
						return new Vector2(x, y);
				}
			}
		}
	}

	/// <summary>Messages go to Host.Log; errors with "ERROR: ", warnings with "WARNING: ".</summary>
	public static class Debug
	{
		static string Text(object message)
		{
			return message == null ? "Null" : message.ToString();
		}

		public static void Log(object message)
		{
			Host.Log.Add(Text(message));
		}

		public static void LogWarning(object message)
		{
			Host.Log.Add("WARNING: " + Text(message));
		}

		public static void LogError(object message)
		{
			Host.Log.Add("ERROR: " + Text(message));
		}
	}
}
