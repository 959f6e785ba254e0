using System;
using System.Collections.Generic;
using java.lang;
using bririlin.common.cfg;
using bririlin.unity.ui;
using bririlin.unity.graphics;

namespace bririlin.unity.util
{

	/// <summary>
	/// Log.
	/// </summary>
	public class Log
	{

		/// <summary>
		/// Log listener.
		/// </summary>
		protected static LogListener listener_ = null;

		/// <summary>
		/// Gets or sets a value indicating whether this instance is logging draw call.
		/// </summary>
		/// <value><c>true</c> if this instance is logging draw call; otherwise, <c>false</c>.</value>
		internal static bool IsLoggingDrawCall = false;

		/// <summary>
		/// Prevents a default instance of the <see cref="bririlin.unity.util.Log"/> class from being created.
		/// </summary>
		private Log()
		{
		}

		/// <summary>
		/// Print the specified text.
		/// </summary>
		/// <param name="text">Text.</param>
		public static void Print(string text)
		{
			if (Config.PRINT)
			{
				DebugLog(text);
			}
		}

		/// <summary>
		/// Print with new line the specified text.
		/// </summary>
		/// <param name="text">Text.</param>
		public static void Println(string text)
		{
			if (Config.PRINT)
			{
				DebugLog(text);
			}
		}

		/// <summary>
		/// Info the specified text and t.
		/// </summary>
		/// <returns>The info.</returns>
		/// <param name="text">Text.</param>
		/// <param name="t">T.</param>
		public static string Info(string text, System.Exception t = null)
		{
			// GetThrowableLog puts the exception's short type name in front of the text. For
			// example, "timeout" with an IOException becomes "IO:timeout", and a null text becomes
			// just "IO".
			text = GetThrowableLog(text, t);
			if (Config.PRINT)
			{
				if (text != null)
				{
					DebugLog(text);
				}
				if (t != null)
				{
					UnityEngine.Debug.Log(t);
				}
			}
			// Callers always get a non-null string, even when text and t are both null.
			if (text == null)
			{
				return "";
			}
			return text;
		}

		/// <summary>
		/// Info the specified t.
		/// </summary>
		/// <returns>The info.</returns>
		/// <param name="t">T.</param>
		public static string Info(System.Exception t)
		{
			if (Config.PRINT)
			{
				if (t != null)
				{
					UnityEngine.Debug.Log(t);
				}
			}
			return "";
		}

		/// <summary>
		/// Error the specified text and t.
		/// </summary>
		/// <returns>The error.</returns>
		/// <param name="text">Text.</param>
		/// <param name="t">T.</param>
		public static string Error(string text, System.Exception t = null)
		{
			text = GetThrowableLog(text, t);
			if (Config.PRINT)
			{
				if (text != null)
				{
					DebugLog(text);
				}
				if (t != null)
				{
					UnityEngine.Debug.Log(t);
				}
			}
			// Unlike Info, Error forwards to the listener whatever Config.PRINT says. The listener
			// can receive null when text and t are both null.
			if (listener_ != null)
			{
				listener_.OnRecvLog(text);
			}
			if (text == null)
			{
				return "";
			}
			return text;
		}

		/// <summary>
		/// Error the specified t.
		/// </summary>
		/// <returns>The error.</returns>
		/// <param name="t">T.</param>
		public static string Error(System.Exception t)
		{
			if (Config.PRINT)
			{
				if (t != null)
				{
					UnityEngine.Debug.Log(t);
				}
			}
			if (listener_ != null)
			{
				listener_.OnRecvLog(t.ToString());
			}
			return "";
		}

		/// <summary>
		/// Debugs the log.
		/// </summary>
		/// <param name="text">Text.</param>
		private static void DebugLog(string text)
		{
			UnityEngine.Debug.Log(text);
		}

		/// <summary>
		/// Set the specified Log event listener.
		/// </summary>
		/// <param name="listener">Listener.</param>
		public static void SetListener(LogListener listener)
		{
			listener_ = listener;
		}

		/// <summary>
		/// Gets the name of the throwable.
		/// </summary>
		/// <returns>The throwable name.</returns>
		/// <param name="t">T.</param>
		protected static string GetThrowableName(System.Exception t)
		{
			if (t == null)
			{
				return "";
			}
			System.Type cls = t.GetType();
			string name = cls.Name;
			try
			{
				int pos = name.LastIndexOf('.');
				if (pos != -1)
				{
					name = name.Substring(pos + 1);
				}
				// The two suffixes are removed in turn. "InvalidOperationException" becomes
				// "InvalidOperation", and a name ending in "ErrorException" loses both suffixes.
				if (name.EndsWith("Exception"))
				{
					name = name.Substring(0, StringEx.Length(name) - StringEx.Length("Exception"));
				}
				if (name.EndsWith("Error"))
				{
					name = name.Substring(0, StringEx.Length(name) - StringEx.Length("Error"));
				}
				return name;
			}
			catch (System.Exception)
			{
				// If stripping throws, the unmodified type name is returned rather than failing
				// the log call.
				return cls.Name;
			}
		}

		/// <summary>
		/// Gets the throwable log.
		/// </summary>
		/// <returns>The throwable log.</returns>
		/// <param name="text">Text.</param>
		/// <param name="t">T.</param>
		protected static string GetThrowableLog(string text, System.Exception t)
		{
			if (t != null)
			{
				string n = GetThrowableName(t);
				if (text == null)
				{
					text = n;
				}
				else
				{
					text = n + ":" + text;
				}
			}
			return text;
		}

		/// <summary>
		/// The draw call log.
		/// </summary>
		private static Dictionary<string, int> drawCallLog_ = new Dictionary<string, int>();

		/// <summary>
		/// Starts the log draw call.
		/// </summary>
		public static void StartLogDrawCall()
		{
			// Clear before enabling, so a new capture does not add onto the counts from the
			// previous one.
			drawCallLog_.Clear();
			IsLoggingDrawCall = true;
		}

		/// <summary>
		/// Ends the log draw call.
		/// </summary>
		/// <returns>The log draw call.</returns>
		internal static Dictionary<string, int> EndLogDrawCall()
		{
			IsLoggingDrawCall = false;
			// This returns the same dictionary instance that the next StartLogDrawCall clears.
			// Copy it if the counts are needed after that.
			return drawCallLog_;
		}

		/// <summary>
		/// Adds the log draw call.
		/// </summary>
		/// <param name="image">Image.</param>
		/// <param name="count">Count.</param>
		internal static void AddLogDrawCall(Image image, int count = 1)
		{
			// A missing image is counted under "null" and an empty name under "unknown", so the
			// two cases stay apart.
			string name = "null";
			if (image != null)
			{
				name = image.GetName();
			}
			if ((name == null) || (name.Length <= 0))
			{
				name = "unknown";
			}
			AddLogDrawCall(name, count);
		}

		/// <summary>
		/// Adds the log draw call.
		/// </summary>
		/// <param name="material">Material.</param>
		/// <param name="count">Count.</param>
		internal static void AddLogDrawCall(Material material, int count = 1)
		{
			string name = "null";
			if (material != null)
			{
				// The key is the render queue, the shader name and, when present, the image name.
				// For example: "3000 Sprite : icon".
				name = material.RenderQueue + " " + material.GetShader().name;
				if (material.GetImage() != null)
				{
					string n = material.GetImage().GetName();
					name += " : ";
					if ((n == null) || (n.Length <= 0))
					{
						name += "unknown";
					}
					else
					{
						name += n;
					}
				}
			}
			AddLogDrawCall(name, count);
		}

		/// <summary>
		/// Adds the log draw call.
		/// </summary>
		/// <param name="name">Name.</param>
		/// <param name="count">Count.</param>
		internal static void AddLogDrawCall(string name, int count = 1)
		{
			// A null name is dropped. Identical keys add up, so two calls with count 1 leave 2.
			if (name == null)
			{
				return;
			}
			if (drawCallLog_.ContainsKey(name))
			{
				drawCallLog_[name] += count;
			}
			else
			{
				drawCallLog_[name] = count;
			}
		}
	}
}
