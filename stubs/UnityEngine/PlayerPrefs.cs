// Stand-in for the Unity engine (UnityEngine.PlayerPrefs): the engine can't run here; preferences are kept in
// memory, written as JSON to StandIn.Host.PrefsFile on Save and on quitting, and read back on first use. Unity's
// defaults: a missing int is 0 and a missing string is "".
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		private static readonly object lock_ = new object();
		private static Dictionary<string, object> prefs_;
		private static string loadedFrom_;
		private static bool hooked_;

		private static Dictionary<string, object> Prefs()
		{
			string file = StandIn.Host.PrefsFile;
			if (prefs_ != null && file == loadedFrom_)
			{
				return prefs_;
			}
			prefs_ = new Dictionary<string, object>();
			loadedFrom_ = file;
			if (!hooked_)
			{
				hooked_ = true;
				AppDomain.CurrentDomain.ProcessExit += (s, e) => Save();
			}
			if (File.Exists(file))
			{
				try
				{
					Dictionary<string, JsonElement> read = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file));
					foreach (KeyValuePair<string, JsonElement> kv in read)
					{
						if (kv.Value.ValueKind == JsonValueKind.String)
						{
							prefs_[kv.Key] = kv.Value.GetString();
						}
						else if (kv.Value.ValueKind == JsonValueKind.Number)
						{
							prefs_[kv.Key] = kv.Value.TryGetInt32(out int i) ? (object)i : (object)kv.Value.GetSingle();
						}
					}
				}
				catch (Exception e)
				{
					Console.Error.WriteLine("PlayerPrefs: cannot read " + file + ": " + e.Message);
				}
			}
			return prefs_;
		}

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static int GetInt(string key, int defaultValue)
		{
			lock (lock_)
			{
				return Prefs().TryGetValue(key, out object v) && v is int i ? i : defaultValue;
			}
		}

		public static string GetString(string key)
		{
			return GetString(key, "");
		}

		public static string GetString(string key, string defaultValue)
		{
			lock (lock_)
			{
				return Prefs().TryGetValue(key, out object v) && v is string s ? s : defaultValue;
			}
		}

		public static void SetInt(string key, int value)
		{
			lock (lock_)
			{
				Prefs()[key] = value;
			}
		}

		public static void SetString(string key, string value)
		{
			lock (lock_)
			{
				Prefs()[key] = value ?? "";
			}
		}

		public static bool HasKey(string key)
		{
			lock (lock_)
			{
				return Prefs().ContainsKey(key);
			}
		}

		public static void DeleteKey(string key)
		{
			lock (lock_)
			{
				Prefs().Remove(key);
			}
		}

		public static void Save()
		{
			lock (lock_)
			{
				Dictionary<string, object> prefs = Prefs();
				string file = loadedFrom_;
				try
				{
					string folder = Path.GetDirectoryName(Path.GetFullPath(file));
					Directory.CreateDirectory(folder);
					string temp = file + ".new";
					File.WriteAllText(temp, JsonSerializer.Serialize(prefs));
					File.Move(temp, file, true);
				}
				catch (Exception e)
				{
					Console.Error.WriteLine("PlayerPrefs: cannot write " + file + ": " + e.Message);
				}
			}
		}
	}
}
