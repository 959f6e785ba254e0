// Stand-in for the Unity engine (StandIn.Host): the engine can't run here, so the program that plays the Unity
// player's part drives it from here: where the assets and preferences are, the frames, the input state, the
// Unity messages to scripts, and what the last frame drew. Nothing in namespace UnityEngine carries these names.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;

namespace StandIn
{
	public static class Host
	{
		private static readonly object lock_ = new object();
		private static List<DrawnText> drawing_ = new List<DrawnText>();
		private static List<DrawnText> shown_ = new List<DrawnText>();
		private static readonly HashSet<KeyCode> keys_ = new HashSet<KeyCode>();
		private static string resourcesFolder_;
		private static string prefsFile_;
		internal static volatile bool mouseDown_;
		internal static int mouseDownFrame_ = -1;
		internal static Vector3 mousePosition_;
		internal static int touchCount_;

		/// <summary>The folder Resources.Load reads: $UNITYENGINE_RESOURCES, or Assets/Resources in the
		/// nearest folder above the program (or the working folder) that holds it.</summary>
		public static string ResourcesFolder
		{
			get
			{
				if (resourcesFolder_ == null)
				{
					resourcesFolder_ = Environment.GetEnvironmentVariable("UNITYENGINE_RESOURCES")
						?? FindResources(AppContext.BaseDirectory) ?? FindResources(Directory.GetCurrentDirectory())
						?? Path.Combine(Directory.GetCurrentDirectory(), "Assets", "Resources");
				}
				return resourcesFolder_;
			}
			set { resourcesFolder_ = value; }
		}

		private static string FindResources(string from)
		{
			for (DirectoryInfo dir = new DirectoryInfo(from); dir != null; dir = dir.Parent)
			{
				if (Directory.Exists(Path.Combine(dir.FullName, "Assets", "Resources")))
				{
					return Path.Combine(dir.FullName, "Assets", "Resources");
				}
			}
			return null;
		}

		/// <summary>The file PlayerPrefs keeps: $UNITYENGINE_PREFS, or PlayerPrefs.json in a folder of the
		/// user's local application data (or the temporary folder).</summary>
		public static string PrefsFile
		{
			get
			{
				if (prefsFile_ == null)
				{
					string home = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
					prefsFile_ = Environment.GetEnvironmentVariable("UNITYENGINE_PREFS")
						?? Path.Combine(string.IsNullOrEmpty(home) ? Path.GetTempPath() : home, "unityengine-prefs", "PlayerPrefs.json");
				}
				return prefsFile_;
			}
			set { prefsFile_ = value; }
		}

		/// <summary>What Screen.dpi answers.</summary>
		public static float Dpi { get; set; } = 320f;

		/// <summary>The number of the frame going on; BeginFrame counts it up.</summary>
		public static int Frame { get; private set; }

		/// <summary>Starts a frame: what was drawn since the last call becomes the last frame.</summary>
		public static void BeginFrame()
		{
			lock (lock_)
			{
				Frame++;
				shown_ = drawing_;
				drawing_ = new List<DrawnText>();
			}
		}

		/// <summary>The texts drawn in the last whole frame, in the order they were drawn.</summary>
		public static IList<DrawnText> LastFrame()
		{
			lock (lock_)
			{
				return shown_.ToArray();
			}
		}

		internal static void Draw(DrawnText text)
		{
			lock (lock_)
			{
				drawing_.Add(text);
			}
		}

		/// <summary>Sets the mouse (in Unity's screen pixels, from the bottom left); a press counts as "down" in
		/// the frame going on.</summary>
		public static void SetMouse(float x, float y, bool down)
		{
			mousePosition_ = new Vector3(x, y, 0f);
			if (down && !mouseDown_)
			{
				mouseDownFrame_ = Frame;
			}
			mouseDown_ = down;
		}

		/// <summary>What Input.touchCount answers.</summary>
		public static int TouchCount
		{
			get { return touchCount_; }
			set { touchCount_ = value; }
		}

		public static void SetKey(KeyCode key, bool down)
		{
			lock (keys_)
			{
				if (down)
				{
					keys_.Add(key);
				}
				else
				{
					keys_.Remove(key);
				}
			}
		}

		internal static bool KeyHeld(KeyCode key)
		{
			lock (keys_)
			{
				return keys_.Contains(key);
			}
		}

		/// <summary>The scripts on the scene's live objects, in the order the objects were made.</summary>
		public static IList<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> found = new List<MonoBehaviour>();
			foreach (GameObject o in GameObject.SceneObjects())
			{
				foreach (Component c in o.Components())
				{
					if (c is MonoBehaviour b)
					{
						found.Add(b);
					}
				}
			}
			return found;
		}

		/// <summary>Sends a Unity message (Awake, Start, Update, LateUpdate, OnPostRender, OnDestroy...) to a
		/// script: calls its parameterless method of that name, public or not, if it has one.</summary>
		public static bool Send(MonoBehaviour behaviour, string message)
		{
			for (Type t = behaviour.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic
					| BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (m != null)
				{
					try
					{
						m.Invoke(behaviour, null);
					}
					catch (TargetInvocationException e)
					{
						UnityEngine.Debug.LogException(e.InnerException);
					}
					return true;
				}
			}
			return false;
		}
	}
}
