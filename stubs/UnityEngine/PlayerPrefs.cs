// Stand-in for the Unity engine's PlayerPrefs: ints, floats and strings kept in memory by key; the host
// loads them from a plain text file (one "i key=50", "f key=0.7" or "s key=text" line each) and Save
// writes them back there.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		static string filePath;

		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }

		static T Get<T>(string key, T defaultValue) {
			object v;
			return values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
		}

		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value ?? ""; }

		// Host: reads the file (if it exists) and remembers it for Save.
		public static void Load(string path) {
			filePath = path;
			values.Clear();
			if (!File.Exists(path))
				return;
			foreach (string raw in File.ReadAllLines(path)) {
				string line = raw.TrimEnd('\r');
				int eq = line.IndexOf('=');
				if (line.Length < 3 || line[1] != ' ' || eq < 3)
					continue;
				string key = line.Substring(2, eq - 2), val = line.Substring(eq + 1);
				int i;
				float f;
				if (line[0] == 'i' && int.TryParse(val, NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
					values[key] = i;
				else if (line[0] == 'f' && float.TryParse(val, NumberStyles.Float, CultureInfo.InvariantCulture, out f))
					values[key] = f;
				else if (line[0] == 's')
					values[key] = Unescape(val);
			}
		}

		public static void Save() {
			// Until Load has named a file, Save does nothing and values last only as long as the
			// process, whereas Unity always writes them to its own storage.
			if (filePath == null)
				return;
			List<string> keys = new List<string>(values.Keys);
			keys.Sort(StringComparer.Ordinal);
			StringBuilder sb = new StringBuilder();
			foreach (string key in keys) {
				object v = values[key];
				if (v is int)
					sb.Append("i ").Append(key).Append('=').Append(((int)v).ToString(CultureInfo.InvariantCulture));
				else if (v is float)
					sb.Append("f ").Append(key).Append('=').Append(((float)v).ToString("R", CultureInfo.InvariantCulture));
				else
					sb.Append("s ").Append(key).Append('=').Append(Escape((string)v));
				sb.Append('\n');
			}
			File.WriteAllText(filePath, sb.ToString());
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\n", "\\n"); }
		static string Unescape(string s) {
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++) {
				if (s[i] == '\\' && i + 1 < s.Length) {
					i++;
					sb.Append(s[i] == 'n' ? '\n' : s[i]);
				} else
					sb.Append(s[i]);
			}
			return sb.ToString();
		}

		internal static void Reset() {
			values.Clear();
			filePath = null;
		}
	}
}
