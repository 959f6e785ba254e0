using java.io;
using bririlin.common.cfg;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace bririlin.unity.util
{

	/// <summary>
	/// Language config.
	/// </summary>
	class LanguageConfig
	{

		/// <summary>
		/// Version.
		/// </summary>
		internal int version_;

		/// <summary>
		/// Availability switch.
		/// </summary>
		internal bool switchable_;

		/// <summary>
		/// Availability create.
		/// </summary>
		internal bool creatable_;

		/// <summary>
		/// Enable.
		/// </summary>
		internal bool enable_;

		/// <summary>
		/// Flag.
		/// </summary>
		internal Flag flag_ = Flag.Empty;

		/// <summary>
		/// Settings.
		/// </summary>
		internal List<Settings> settings_ = new List<Settings>();

		/// <summary>
		/// Settings.
		/// </summary>
		internal class Settings
		{

			/// <summary>
			/// Code.
			/// </summary>
			internal string code_;

			/// <summary>
			/// Priority.
			/// </summary>
			internal int priority_;

			/// <summary>
			/// Flag.
			/// </summary>
			internal Flag flag_;

			/// <summary>
			/// Initializes a new instance of the <see cref="Settings"/> class.
			/// </summary>
			/// <param name="code">Code.</param>
			/// <param name="priority">Priority.</param>
			/// <param name="flag">Flag.</param>
			internal Settings(string code, int priority = -1, Flag flag = Flag.Empty)
			{
				code_ = code.ToLower().Trim();
				priority_ = priority;
				flag_ = flag;
			}

			/// <summary>
			/// Initializes a new instance of the <see cref="Settings"/> class.
			/// </summary>
			/// <param name="copy">Copy instance.</param>
			internal Settings(Settings copy)
			{
				code_ = copy.code_;
				priority_ = copy.priority_;
				flag_ = copy.flag_;
			}

			/// <summary>
			/// Check the specified flag.
			/// </summary>
			/// <returns><c>true</c> if this instance is enabled the specified flag; otherwise, <c>false</c>.</returns>
			/// <param name="flag">Flag.</param>
			internal bool Check(Flag flag)
			{
				return ((flag_ & flag) != 0);
			}
		}

		/// <summary>
		/// Load the specified src.
		/// </summary>
		/// <param name="src">Source.</param>
		internal void Load(byte[] src)
		{
			if (src == null)
			{
				return;
			}
			settings_.Clear();
			flag_ = Flag.Empty;
			bool isGlobal = false;
			bool isLanguage = false;
			// Found current language
			string CURRENT_LANGUAGE = "mu";
			if (Config.LANGUAGE == 0)
			{
				CURRENT_LANGUAGE = "ja";
			}
			if (Config.LANGUAGE == 1)
			{
				CURRENT_LANGUAGE = "en";
			}

			// Split
			string val = StringUtil.GetString(src);
			string[] lines = val.Split(new char[] {'\n'}, System.StringSplitOptions.RemoveEmptyEntries);
			int reading = -1;
			Settings current = null;

			for (int i = 0; i < lines.Length; i++)
			{
				string line = lines[i].Trim();
				// If not valid, to next line.
				if ((line.Length <= 0) || (line.StartsWith(";")))
				{
					continue;
				}

				// Create message
				string errMessage = "Failed to load language setting.\r\n" + (i + 1) + ":" + line.Replace("\t", " ");

				// [config]
				if (Regex.IsMatch(line, @"\[\s*config\s*\]", System.Text.RegularExpressions.RegexOptions.IgnoreCase))
				{
					reading = 0;
					continue;
				}
				// [global settings]
				Match m = Regex.Match(line, @"\[\s*global\s*settings\s*.?(ja|en|mu)?\s*\]", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
				if (m.Success)
				{
					reading = -1;
					string lang = m.Groups[1].Value.ToLower().Trim();
					if ((lang.Length == 0 && !isGlobal) || lang == CURRENT_LANGUAGE)
					{
						reading = 1;
						isGlobal = true;
					}
					continue;
				}
				// [language settings]
				m = Regex.Match(line, @"\[\s*language\s*settings\s*.?(ja|en|mu)?\s*\]", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
				if (m.Success)
				{
					reading = -1;
					string lang = m.Groups[1].Value.ToLower().Trim();
					if ((lang.Length == 0 && !isLanguage) || lang == CURRENT_LANGUAGE)
					{
						reading = 2;
						isLanguage = true;
					}
					continue;
				}
				// If not reading
				if (reading == -1)
				{
					continue;
				}
				m = Regex.Match(line, @"([a-zA-Z0-9]+)\s*=\s*(.*)");
				if (!m.Success)
				{
					throw new Exception(errMessage);
				}
				// Read
				bool result = true;
				string l = m.Groups[1].Value.ToLower().Trim();
				string r = m.Groups[2].Value.Trim();
				if (reading == 0)
				{
					// [config]
					if (l == "version")
					{
						result = TryReadInt(r, out version_);
					}
				}
				else if (reading == 1)
				{
					// [global settings]
					if (l == "flag")
					{
						result = TryReadFlag(r, out flag_);
					}
				}
				else if (reading == 2)
				{
					// [language settings]
					if (l == "code")
					{
						// If disable
						bool disable = r.Contains('!');
						r = r.Replace("!", "");
						current = new Settings(r);
						this.settings_.Add(current);
						if (disable)
						{
							current.flag_ = Flag.Disable;
						}
					}
					if (l == "priority")
					{
						result = TryReadInt(r, out current.priority_);
						if (current.priority_ != -1)
						{
							current.priority_ = current.priority_ * 100;
						}
					}
					if (l == "flag")
					{
						Flag f = 0;
						result = TryReadFlag(r, out f);
						if (current.flag_ == Flag.Empty)
						{
							current.flag_ = f;
						}
						else
						{
							current.flag_ |= f;
						}
					}
				}
				// If parse error
				if (!result)
				{
					throw new Exception(errMessage);
				}
			}

			// Increment priority_
			for (int i = 0; i < settings_.Count; i++)
			{
				Settings s = settings_[i];
				if (s.priority_ != -1)
				{
					s.priority_ += (settings_.Count - i);
				}
			}
		}

		/// <summary>
		/// Tries the read int.
		/// </summary>
		/// <returns><c>true</c>, if read int was tryed, <c>false</c> otherwise.</returns>
		/// <param name="value">Value.</param>
		/// <param name="v">V.</param>
		private static bool TryReadInt(string value, out int v)
		{
			v = -1;
			value = value.ToLower().Trim();
			if (value.Length <= 0)
			{
				return true;
			}
			return int.TryParse(value, out v);
		}

		/// <summary>
		/// Tries the read flag.
		/// </summary>
		/// <returns><c>true</c>, if read flag was tryed, <c>false</c> otherwise.</returns>
		/// <param name="value">Value.</param>
		/// <param name="v">V.</param>
		private static bool TryReadFlag(string value, out Flag v)
		{
			if (value.Length <= 0)
			{
				v = Flag.Empty;
				return true;
			}
			v = 0;
			string[] values = value.Split(new char[] { '|' }, System.StringSplitOptions.RemoveEmptyEntries);
			foreach (string val in values)
			{
				string vl = val.ToLower().Trim();
				if (vl == "switch")
				{
					v |= Flag.Switch;
				}
				else if (vl == "create")
				{
					v |= Flag.Create;
				}
				else if (vl == "disable")
				{
					v |= Flag.Disable;
				}
				else
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Gets the language settings.
		/// </summary>
		/// <returns>The language settings.</returns>
		/// <param name="code">Code.</param>
		internal Settings GetLanguageSettings(string code)
		{
			code = code.ToLower().Trim();
			string c = code.Split('-')[0];
			Settings current = null;
			foreach (Settings s in settings_)
			{
				if (s.code_ == code)
				{
					current = new Settings(s);
				}
			}
			if (current == null)
			{
				foreach (Settings s in settings_)
				{
					if (s.code_ == c)
					{
						current = new Settings(s);
					}
				}
			}
			if (current == null)
			{
				current = new Settings(code, -1, Flag.Empty);
			}
			if (current.flag_ == Flag.Empty)
			{
				current.flag_ = this.flag_;
			}
			Settings valid = null;
			if (Config.LANGUAGE == 0)
			{
				if (enable_)
				{
					if (c == "ja")
					{
						valid = new Settings(code, 200);
					}
					else
					{
						valid = new Settings(code, 0, Flag.Disable);
					}
				}
				else
				{
					if (c == "ja")
					{
						valid = new Settings(code, 0, 0);
					}
					else
					{
						valid = new Settings(code, 0, Flag.Disable);
					}
				}
			}
			if (Config.LANGUAGE == 1)
			{
				if (enable_)
				{
					if (c == "en")
					{
						valid = new Settings(code, 200, Flag.Switch | Flag.Create);
					}
					else if (c == "ja")
					{
						valid = new Settings(code, 100, Flag.Disable);
					}
					else
					{
						valid = new Settings(code, 0, Flag.Switch | Flag.Create);
					}
				}
				else
				{
					if (c == "en")
					{
						valid = new Settings(code, 0, 0);
					}
					else
					{
						valid = new Settings(code, 0, Flag.Disable);
					}
				}
			}
			if (Config.LANGUAGE == -1)
			{
				if (enable_)
				{
					if (c == "en")
					{
						valid = new Settings(code, Language.English() ? 200 : 100, Flag.Switch|Flag.Create);
					}
					else if (c == "ja")
					{
						valid = new Settings(code, Language.Japanese() ? 200 : 100, Flag.Switch | Flag.Create);
					}
					else
					{
						valid = new Settings(code, 0, Flag.Switch | Flag.Create);
					}
				}
				else
				{
					if (c == "en" && Language.English())
					{
						valid = new Settings(code, 200, 0);
					}
					else if (c == "ja" && Language.Japanese())
					{
						valid = new Settings(code, 200, 0);
					}
					else
					{
						valid = new Settings(code, 0, Flag.Disable);
					}
				}
			}
			if (valid != null)
			{
				if (current.priority_ == -1)
				{
					current.priority_ = valid.priority_;
				}
				if (current.flag_ == Flag.Empty)
				{
					current.flag_ = valid.flag_;
				}
			}
			// If not exist
			if (current.priority_ == -1)
			{
				current.priority_ = 0;
			}
			if (current.flag_ == Flag.Empty)
			{
				current.flag_ = 0;
			}
			return current;
		}

		/// <summary>
		/// Flag.
		/// </summary>
		[Flags]
		internal enum Flag
		{
			Empty = 0xff,
			Switch = 1 << 0,
			Create = 1 << 1,
			Disable = 1 << 2,
		}
	}
}
