// Plays the Unity player's part: the scene the game's build holds (the "Main" GameObject and its scripts), the
// screen, and the frame loop the engine runs: Update, LateUpdate and OnPostRender for every script once a frame,
// with the touch, key and device input fed in between frames.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;

using UnityEngine;
using StandIn;
using bririlin.unity.native;

namespace Player
{
	public class Scene
	{
		/// <summary>The screen: a portrait phone.</summary>
		public const int SCREEN_WIDTH = 480;
		public const int SCREEN_HEIGHT = 800;

		/// <summary>The scripts on the scene's "Main" GameObject, as the scene file names them.</summary>
		public static readonly string[] MAIN_SCRIPTS = { "mySystem.main.MainBehaviour", "system.tapjoy.MyTapjoy" };

		/// <summary>Whether the game is still asking, on a thread of its own, whether to end (the back button's question).</summary>
		private static readonly FieldInfo TERMINATION_ASKING = typeof(bririlin.unity.form.FormManagerBase)
			.GetField("terminationAsking_", BindingFlags.Instance | BindingFlags.NonPublic);

		private int shown_;

		/// <summary>Sets the device (its data folder and screen) and loads the scene: the scripts are made (Awake)
		/// and started (Start). The data folder is $PLAYER_DATA, or a new one for each run, as on a fresh install.</summary>
		public void Load()
		{
			string data = Environment.GetEnvironmentVariable("PLAYER_DATA")
				?? Path.Combine(Path.GetTempPath(), "player-" + Guid.NewGuid().ToString("N"));
			Host.PrefsFile = Path.Combine(data, "PlayerPrefs.json");
			bririlin.unity.io.Storage.SetRoot(bririlin.unity.io.StorageType.INTERNAL_STORAGE, Path.Combine(data, "storage"));
			Screen.SetResolution(SCREEN_WIDTH, SCREEN_HEIGHT, false);
			GameObject main = new GameObject("Main");
			List<MonoBehaviour> added = new List<MonoBehaviour>();
			foreach (string name in MAIN_SCRIPTS)
			{
				Type type = FindScript(name);
				if (type == null)
				{
					throw new InvalidOperationException("the game's build has no script " + name);
				}
				MethodInfo add = typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(type);
				added.Add((MonoBehaviour)add.Invoke(main, null));
			}
			foreach (MonoBehaviour b in added)
			{
				Host.Send(b, "Start");
			}
			Host.BeginFrame();
		}

		private static Type FindScript(string name)
		{
			Assembly game = typeof(bririlin.unity.ui.IApplication).Assembly;
			return game.GetType(name);
		}

		/// <summary>Runs frames as the engine does.</summary>
		public void Frames(int n)
		{
			for (int i = 0; i < n; i++)
			{
				foreach (string message in new string[] { "Update", "LateUpdate", "OnPostRender" })
				{
					foreach (MonoBehaviour b in Host.Behaviours())
					{
						Host.Send(b, message);
					}
				}
				Host.BeginFrame();
			}
		}

		/// <summary>Touches X,Y (screen pixels from the top left) for one frame and lets go in the next.</summary>
		public void Tap(float x, float y)
		{
			Host.SetMouse(x, SCREEN_HEIGHT - y, true);
			Host.TouchCount = 1;
			Frames(1);
			Host.SetMouse(x, SCREEN_HEIGHT - y, false);
			Host.TouchCount = 0;
			Frames(1);
		}

		/// <summary>Presses a Canvas key (KEY_ENTER, ENTER, or the key's value) for one frame, or BACK, the device's back button.</summary>
		public void Key(string name)
		{
			if (name.ToUpperInvariant() == "BACK")
			{
				// the device's back button: the engine's Escape key, down for one frame
				Host.SetKey(KeyCode.Escape, true);
				Frames(1);
				Host.SetKey(KeyCode.Escape, false);
				Frames(1);
				return;
			}
			int key;
			if (!int.TryParse(name, out key))
			{
				string field = name.ToUpperInvariant();
				if (!field.StartsWith("KEY_"))
				{
					field = "KEY_" + field;
				}
				FieldInfo f = typeof(bririlin.unity.ui.Canvas).GetField(field, BindingFlags.Public | BindingFlags.Static);
				if (f == null)
				{
					throw new ArgumentException("no Canvas key " + name);
				}
				key = (int)f.GetValue(null);
			}
			bririlin.unity.ui.Canvas.GetInstance().KeyClick(key);
			Frames(1);
		}

		/// <summary>The texts drawn in the last frame, one a line: x,y text.</summary>
		public IList<DrawnText> LastFrame()
		{
			return Host.LastFrame();
		}

		/// <summary>Carries out one command line; false on quit.</summary>
		public bool Command(string line, TextWriter output)
		{
			string[] words = line.Split((char[])null, 2, StringSplitOptions.RemoveEmptyEntries);
			string arg = words.Length > 1 ? words[1].Trim() : string.Empty;
			switch (words[0])
			{
				case "frames":
					Frames(int.Parse(arg));
					break;
				case "tap":
					string[] xy = arg.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
					Tap(float.Parse(xy[0]), float.Parse(xy[1]));
					break;
				case "key":
					Key(arg);
					break;
				case "text":
					BririlinPlugin.NextText = arg;
					Frames(1);
					break;
				case "button":
					BririlinPlugin.NextButton = arg == "yes" ? BririlinPlugin.BUTTON_YES
						: arg == "no" ? BririlinPlugin.BUTTON_NO
						: arg == "ok" ? BririlinPlugin.BUTTON_OK
						: throw new ArgumentException("button yes|no|ok");
					break;
				case "screen":
					output.WriteLine("== screen, frame " + Host.Frame);
					foreach (DrawnText t in LastFrame())
					{
						output.WriteLine(t.ToString().Replace("\n", " / "));
					}
					output.WriteLine("==");
					break;
				case "quit":
					return false;
				default:
					throw new ArgumentException("unknown command: " + words[0]);
			}
			PrintDevice(output);
			return true;
		}

		/// <summary>Prints what the device showed since the last call.</summary>
		public void PrintDevice(TextWriter output)
		{
			lock (BririlinPlugin.Shown)
			{
				for (; shown_ < BririlinPlugin.Shown.Count; shown_++)
				{
					output.WriteLine("[device] " + BririlinPlugin.Shown[shown_].Replace("\n", " / "));
				}
			}
		}

		/// <summary>Whether the game has ended: the application terminated or no form is left to run.</summary>
		public bool Ended()
		{
			bririlin.unity.ui.IApplication app = bririlin.unity.ui.IApplication.GetCurrentApp();
			return app == null || app.IsTermination() || app.GetFormManager().GetFormsNum() == 0;
		}

		/// <summary>Runs frames a frame's time apart, as the engine goes on doing, until the game no longer asks whether
		/// to end: the thread that asks gets the time to have its answer and end the game.</summary>
		public void AwaitTermination()
		{
			bririlin.unity.ui.IApplication app = bririlin.unity.ui.IApplication.GetCurrentApp();
			while (app != null && (bool)TERMINATION_ASKING.GetValue(app.GetFormManager()))
			{
				Thread.Sleep(1000 / app.GetFormManager().GetTargetFps());
				Frames(1);
			}
		}

		/// <summary>Ends the scene as the engine does when the player quits.</summary>
		public void Quit()
		{
			foreach (MonoBehaviour b in Host.Behaviours())
			{
				Host.Send(b, "OnApplicationQuit");
			}
		}
	}
}
