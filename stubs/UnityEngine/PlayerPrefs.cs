// Stand-in for the Unity engine: PlayerPrefs, a typed key store kept in Host.PrefsFile.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// Each key holds an int, a float or a string; reading it as another type gives the default, as
	/// in Unity. File format, one key a line: type (i, f or s) TAB key TAB value, with \\ \t \n \r escaped.
	/// </summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> s_values = new Dictionary<string, object>();
		static bool s_loaded;

		static Dictionary<string, object> Values
		{
			get
			{
				if (!s_loaded)
					ResetStore();
				return s_values;
			}
		}

		static T Get<T>(string key, T defaultValue)
		{
			object v;
			if (Values.TryGetValue(key, out v) && v is T)
				return (T)v;
			return defaultValue;
		}

		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }

		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetFloat(string key, float value) { Values[key] = value; }
		public static void SetString(string key, string value) { Values[key] = value ?? string.Empty; }

		/// <summary>Writes the store to Host.PrefsFile, if one is set.</summary>
		public static void Save()
		{
			WriteFile();
		}

		/// <summary>Empties the store and reads Host.PrefsFile, if one is set and exists.</summary>
		internal static void ResetStore()
		{
			s_loaded = true;
			s_values.Clear();
			string file = Host.PrefsFile;
			if (string.IsNullOrEmpty(file) || !File.Exists(file))
				return;
			foreach (string line in File.ReadAllLines(file))
			{
				string[] parts = line.Split('\t');
				if (parts.Length != 3)
					continue;
				string key = Unescape(parts[1]);
				string text = Unescape(parts[2]);
				int i;
				float f;
				switch (parts[0])
				{
					case "i":
						if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
							s_values[key] = i;
						break;
					case "f":
						if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out f))
							s_values[key] = f;
						break;
					case "s":
						s_values[key] = text;
						break;
				}
			}
		}

		internal static void WriteFile()
		{
			string file = Host.PrefsFile;
			if (string.IsNullOrEmpty(file))
				return;
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in Values)
			{
				string type, text;
				if (kv.Value is int)
				{
					type = "i";
					text = ((int)kv.Value).ToString(CultureInfo.InvariantCulture);
				}
				else if (kv.Value is float)
				{
					type = "f";
					text = ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture);
				}
				else
				{
					type = "s";
					text = (string)kv.Value;
				}
				sb.Append(type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(text)).Append('\n');
			}
			File.WriteAllText(file, sb.ToString());
		}

		static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder(s.Length);
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					char n = s[++i];
					sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
				}
				else
				{
					sb.Append(c);
				}
			}
			return sb.ToString();
		}
	}
}
