// Stand-in for UnityEngine.PlayerPrefs: typed values kept in one text file (path from the environment
// variable GAME_DATA, default PlayerPrefs.txt), written on every change.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;

		static string FilePath { get { return Environment.GetEnvironmentVariable("GAME_DATA") ?? "PlayerPrefs.txt"; } }

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			var b = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { b.Append(s[i]); continue; }
				char c = s[++i];
				b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return b.ToString();
		}

		internal static void Load()
		{
			values = new Dictionary<string, object>();
			if (!File.Exists(FilePath)) return;
			foreach (string line in File.ReadAllLines(FilePath))
			{
				string[] p = line.Split('\t');
				if (p.Length != 3) continue;
				string key = Unescape(p[1]), v = Unescape(p[2]);
				values[key] = p[0] == "int" ? int.Parse(v, CultureInfo.InvariantCulture) : (object)v;
			}
		}

		static Dictionary<string, object> Values { get { if (values == null) Load(); return values; } }

		/// <summary>
		/// Each change is written to the file at once, while Unity's PlayerPrefs keeps changes in
		/// memory until Save is called or the application quits.
		/// </summary>
		static void Set(string key, object value) { Values[key] = value; Save(); }

		public static void Save()
		{
			var b = new StringBuilder();
			foreach (var kv in Values)
			{
				string type = kv.Value is int ? "int" : "string";
				b.Append(type).Append('\t').Append(Escape(kv.Key)).Append('\t')
					.Append(Escape(Convert.ToString(kv.Value, CultureInfo.InvariantCulture))).Append('\n');
			}
			File.WriteAllText(FilePath, b.ToString());
		}

		public static void SetString(string key, string value) { Set(key, value); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static string GetString(string key) { object v; return Values.TryGetValue(key, out v) && v is string s ? s : ""; }
		public static int GetInt(string key) { object v; return Values.TryGetValue(key, out v) && v is int i ? i : 0; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
	}
}
