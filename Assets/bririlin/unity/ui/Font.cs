/*
 * Wraps a Unity GUIStyle as a font handle with preset or pixel sizes, styles and text-width
 * measurement, and runs most setters and measurements through IApplication.RunOnUiThread.
 * guiStyle_ must exist before SetSize, SetStyle or Copy write into it. Static state holds the
 * default GUI font cached per language code, the names of fonts invalidated by a language change,
 * a stack of localize-scale switches, and a requested scale percent and offset.
 */
using bririlin.unity.util;
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Threading;

namespace bririlin.unity.ui
{
	public class Font
	{
		// 定数
		private static readonly int[] HEIGHT = new int[]
		{
			12,
			24,
			30
		};
		private static readonly int[] WIDTH = new int[]
		{
			6,
			12,
			15
		};
		/// <summary>
		/// Indexed by the STYLE_ constants; a style outside 0..2 throws IndexOutOfRangeException.
		/// </summary>
		private static readonly FontStyle[] STYLE = new FontStyle[]
		{
			FontStyle.Normal,
			FontStyle.Bold,
			FontStyle.Italic
		};
		public const int SIZE_SMALL = 0;
		public const int SIZE_MEDIUM = 1;
		public const int SIZE_LARGE = 2;
		public const int STYLE_PLAIN = 0;
		public const int STYLE_BOLD = 1;
		public const int STYLE_ITALIC = 2;
		public const int FACE_SYSTEM = 0;
		public const int FACE_MONOSPACE = 1;
		public const int FACE_PROPORTIONAL = 2;
		
		private int size_;
		private int style_;
		private int face_;
		private int usedSize_;
		private bool usePreset_;
		private float scale_ = 1f;
		private GUIStyle guiStyle_;
		private static UnityEngine.Font defaultGUIFont_;
		private static string defaultGUIFontLanguage_;
		private static bool localizeSettingLock_;
		private static int localizeSettingCount_;
		/// <summary>
		/// Holds the names of default fonts replaced after a language change; a Font whose
		/// guiStyle_ font matches one of them is switched to the current default.
		/// </summary>
		private static List<string> invalidFontNames_ = new List<string>();
		/// <summary>
		/// Captured at construction; a later SetScale call reaches an existing Font only through
		/// UpdateFontScale.
		/// </summary>
		internal int fontScale_ = Font.requestFontScale_;
		private static List<bool> localizeSettingStack_ = new List<bool>();
		private static GUIContent guiContents_ = new GUIContent();
		/// <summary>
		/// This is a percent, so 100 leaves sizes unchanged.
		/// </summary>
		internal static int requestFontScale_ = 100;
		internal static float requestFontOffset_ = 0f;
		internal static bool LT_DISABLE_TEXTLAYOUT = false;

		public Font()
		{
			// これだけはたぶん例外的に UI スレッドでないとまずい
			Init();
		}
		
		internal void Init()
		{
			IApplication app = IApplication.GetCurrentApp();
			if (app.CheckUiThread())
			{
				_init();
			}
			else
			{
				app.RunOnUiThread(new ThreadStart(delegate()
				{
					_init();
				}), true);
			}
		}

		/// <summary>
		/// guiStyle_ is created before SetSize and SetStyle because both write into it; the
		/// defaults are face 2, preset size 0 and style 0.
		/// </summary>
		private void _init()
		{
			RunOnUiThread(new ThreadStart(delegate()
			{
				if (null == this.guiStyle_)
				{
					this.guiStyle_ = new GUIStyle();
				}
				this.guiStyle_.font = Font.GetDefaultGUIFont();
				this.SetFace(2);
				this.SetSize(0, true);
				this.SetStyle(0);
			}));
		}
		/// <summary>
		/// Copies font, size and style through Set, while face_ stays 0 and fontScale_ is taken
		/// from the current requested scale.
		/// </summary>
		public Font(Font font)
		{
			RunOnUiThread(new ThreadStart(delegate()
			{
				this.guiStyle_ = new GUIStyle();
				this.Set(font);
			}));
		}
		public void Set(Font font)
		{
			RunOnUiThread(new ThreadStart(delegate()
			{
				// GetFont goes through UpdateGUIFont, so an invalidated font is replaced by the
				// current default before it is copied.
				this.guiStyle_.font = font.GetFont();
				this.SetSize(font.size_, font.usePreset_);
				this.SetStyle(font.style_);
			}));
		}
		public UnityEngine.Font GetFont()
		{
			return this.UpdateGUIFont();
		}
		public void Draw(Graphics g, string text, float x, float y)
		{
			RunOnUiThread(new ThreadStart(delegate()
			{
				Font font = g.GetFont(null);
				g.SetFont(this);
				g.DrawString(text, x, y);
				g.SetFont(font);
			}));
		}
		
		public int GetSize()
		{
			return this.size_;
		}
		
		public void SetSize(int size, bool usePreset = true)
		{
			RunOnUiThread(new ThreadStart(delegate()
			{
				this.size_ = (this.usedSize_ = size);
				this.usePreset_ = usePreset;
				// A preset index of 0..2 maps to HEIGHT, and any other value is taken as pixels;
				// fontScale_ then applies with integer division, so preset 1 at 150 gives 36, and
				// 12 pixels at 110 gives 13.
				if (this.size_ < HEIGHT.Length & usePreset)
				{
					this.usedSize_ = HEIGHT[size];
				}
				this.usedSize_ = this.usedSize_ * this.fontScale_ / 100;
				this.guiStyle_.fontSize = this.usedSize_;
			}));
		}
		public int GetStyle()
		{
			return this.style_;
		}
		public FontStyle GetFontStyle()
		{
			return STYLE[this.style_];
		}
		public void SetStyle(int style)
		{
			RunOnUiThread(new ThreadStart(delegate()
			{
				this.style_ = style;
				this.guiStyle_.fontStyle = STYLE[this.style_];
			}));
		}
		public int GetFace()
		{
			return this.face_;
		}
		public void SetFace(int face)
		{
			this.face_ = face;
		}
		public int GetHeight()
		{
			return this.usedSize_;
		}
		public float GetWidth()
		{
			return this.usedSize_ / 2f;
		}
		public int StringWidth(string text)
		{
			return this.StringWidth(null, text);
		}
		public int StringWidth(TextFormat lf, string text)
		{
			return (int)RunOnUiThread(new IApplication.UIMethod(() =>
				{
					if (null == text || null == this.guiStyle_)
					{
						return 0;
					}
					text = Language.TranslateText(text, true);
					if (Graphics.PeekAutoTextLayout() && -1 != text.IndexOf('<'))
					{
						return this.StringWidth2(lf, text);
					}
					// The 0.01 keeps a width such as 11.995 from truncating to 11.
					return (int)(this.StringWidthF(lf, text) + 0.01f);
				}));
		}
		public float StringWidthF(string text)
		{
			return this.StringWidthF(null, text);
		}
		public float StringWidthF(TextFormat lf, string text)
		{
			return (float)RunOnUiThread(new IApplication.UIMethod(() =>
				{
					if (null == text || null == this.guiStyle_)
					{
						return 0f;
					}
					if (!Font.LT_DISABLE_TEXTLAYOUT)
					{
						text = Language.TranslateText(text, true);
					}
					if (Graphics.PeekAutoTextLayout() && -1 != text.IndexOf('<'))
					{
						return this.StringWidthF2(lf, text);
					}
					// A value of -1 means the size was not changed and needs no restore.
					int oldSize = -1;
					if (!Language.Japanese())
					{
						if (null != lf)
						{
							// A TextFormat font size other than -1 that differs from the current
							// size replaces it for this measurement.
							if (-1 != lf.GetFont() && lf.GetFont() != this.GetSize())
							{
								oldSize = this.GetSize();
								this.SetSize(lf.GetFont(), true);
							}
						}
						if (null == lf || -1 == lf.GetFont())
						{
							// Without such a size, the localized 83% size is used when
							// IsNeedLocalizeScale allows it.
							if (this.IsNeedLocalizeScale())
							{
								oldSize = this.GetSize();
								this.SetSize(this.GetLocalizeScale(), true);
							}
						}
					}
					this.UpdateGUIFont();
					int fontSize = this.guiStyle_.fontSize;
					float scaleRatio = IApplication.GetCurrentApp().GetScaleRatio(false);
					// Measures at the app's scale ratio and divides the width back: fontSize 24 at
					// ratio 200 is measured at 48, and a measured width of 100 returns 50.
					this.guiStyle_.fontSize = (int)(this.guiStyle_.fontSize * scaleRatio / 100f + 0.001f);
					if (null == Font.guiContents_)
					{
						Font.guiContents_ = new GUIContent();
					}
					// Spaces are measured as periods.
					Font.guiContents_.text = text.Replace(' ', '.');
					float width = this.guiStyle_.CalcSize(Font.guiContents_).x * 100f / scaleRatio;
					this.guiStyle_.fontSize = fontSize;
					if (-1 != oldSize)
					{
						this.SetSize(oldSize, true);
					}
					return width;
				})
			);
		}
		public int StringWidth2(string text)
		{
			return this.StringWidth2(null, text);
		}
		public int StringWidth2(TextFormat lf, string text)
		{
			return (int)RunOnUiThread(new IApplication.UIMethod(() =>
				{
					return (null != text && null != this.guiStyle_) ? (int)(this.StringWidthF2(lf, text) + 0.01f) : 0;
				})
			);
		}
		public float StringWidthF2(string text)
		{
			return this.StringWidthF(null, text);
		}
		public float StringWidthF2(TextFormat lf, string text)
		{
			return (float)RunOnUiThread(new IApplication.UIMethod(() =>
				{
					if (null == text || null == this.guiStyle_)
					{
						return 0f;
					}
					return TextLayout.StringWidthF(lf, this, text);
				}));
		}
		
		/// <summary>
		/// After this, the width methods return 0, and setters that write into guiStyle_ throw
		/// NullReferenceException.
		/// </summary>
		public void Dispose()
		{
			RunOnUiThread(new ThreadStart(delegate()
			{
				this.guiStyle_ = null;
			}));
		}
		/// <summary>
		/// Needs a live guiStyle_ on both fonts; usePreset_ is not copied.
		/// </summary>
		public void Copy(Font font)
		{
			RunOnUiThread(new ThreadStart(delegate()
			{
				this.size_ = font.size_;
				this.style_ = font.style_;
				this.face_ = font.face_;
				this.usedSize_ = font.usedSize_;
				this.scale_ = font.scale_;
				this.fontScale_ = font.fontScale_;
				this.guiStyle_.font = font.GetFont();
				this.guiStyle_.fontSize = font.guiStyle_.fontSize;
				this.guiStyle_.fontStyle = font.guiStyle_.fontStyle;
				this.guiStyle_.normal.textColor = font.guiStyle_.normal.textColor;
			}));
		}
		public bool Equals(Font font)
		{
			// Compares only face, size index and style; the scaled pixel size and scale_ are
			// ignored.
			return this.face_ == font.face_ && this.size_ == font.size_ && this.style_ == font.style_;
		}
		public void AdjustFontSize(float scaleRatio)
		{
			RunOnUiThread(new ThreadStart(delegate()
			{
				// Picks up a changed requested scale first, which resizes the font through
				// SetSize.
				this.UpdateFontScale();
				this.scale_ = scaleRatio / 100f;
				float num = this.usedSize_ * this.scale_;
				// Multiplying and then dividing by the same scale leaves usedSize_, so 24 at ratio
				// 150 gives 36 / 1.5 = 24; the 0.01 absorbs float rounding.
				this.guiStyle_.fontSize =(int)(num / this.scale_ + 0.01f);
				return;
			}));
		}
		
		internal bool IsNeedLocalizeScale()
		{
			// The top of the stack wins, and with an empty stack Config.LOCALIZE_FONT_SCALE
			// decides.
			bool flag = (localizeSettingCount_ <= 0)?bririlin.common.cfg.Config.LOCALIZE_FONT_SCALE:Font.localizeSettingStack_[Font.localizeSettingCount_ - 1];
			return flag && !Font.localizeSettingLock_ && !Language.Japanese() && 6 <= this.usedSize_;
		}
		internal int GetLocalizeScale()
		{
			// For example, a usedSize_ of 24 gives (int)(19.92 + 0.1) = 20.
			return (int)(this.usedSize_ * 0.83f + 0.1f);
		}
		internal static void LockLocalizeSetting()
		{
			Font.localizeSettingLock_ = true;
		}
		internal static void UnlockLocalizeSetting()
		{
			Font.localizeSettingLock_ = false;
		}
		public static void PushLocalizeSetting(bool scale)
		{
			// The list grows only when the count reaches its length; lower slots are overwritten
			// and reused.
			if (Font.localizeSettingCount_ >= Font.localizeSettingStack_.Count)
			{
				Font.localizeSettingStack_.Add(true);
			}
			Font.localizeSettingStack_[Font.localizeSettingCount_] = scale;
			Font.localizeSettingCount_++;
		}
		public static void PopLocalizeSetting()
		{
			// Popping an empty stack is ignored, and Clear resets the count while keeping the
			// list.
			if (Font.localizeSettingCount_ <= 0)
			{
				return;
			}
			Font.localizeSettingCount_--;
		}
		internal static void ClearLocalizeSettings()
		{
			Font.localizeSettingCount_ = 0;
		}
		internal static void SetScale(int scale)
		{
			Font.requestFontScale_ = scale;
		}
		internal static void SetOffset(float offset)
		{
			Font.requestFontOffset_ = offset;
		}
		
		private void UpdateFontScale()
		{
			// Does nothing when the requested percent already applies; otherwise it re-applies the
			// current size as a preset.
			if (Font.requestFontScale_ == this.fontScale_)
			{
				return;
			}
			this.fontScale_ = Font.requestFontScale_;
			this.SetSize(this.GetSize(), true);
		}
		private static UnityEngine.Font GetDefaultGUIFont()
		{
			IApplication currentApp = IApplication.GetCurrentApp();
			if (currentApp.CheckUiThread())
			{
				return Font._getDefaultGUIFont();
			}
			return (UnityEngine.Font)currentApp.RunOnUiThread(new IApplication.UIMethod(delegate
			{
				return Font._getDefaultGUIFont();
			}), true);
		}

		private static UnityEngine.Font _getDefaultGUIFont()
		{
			if (Font.defaultGUIFontLanguage_ != Language.GetLanguageCode())
			{
				if (Font.defaultGUIFontLanguage_ != null)
				{
					// Marks the old default's name as invalid so that existing Fonts swap to the
					// new default; on the first load there is no old font to mark.
					Font.invalidFontNames_.Add(Font.GetFontKey(Font.defaultGUIFont_));
				}
				Font.defaultGUIFont_ = null;
				string text = "Fonts/default";
				string languageCode = Language.GetLanguageCode();
				if (languageCode != null && 0 < languageCode.Length)
				{
					// Tries "Fonts/default-xx-yy", then "Fonts/default-xx", then
					// "Fonts/default-ja" for Japanese, then "Fonts/default"; for example, "en-US"
					// tries "Fonts/default-en-us" first and then "Fonts/default-en".
					string[] array = languageCode.ToLower().Trim().Split(new char[]
					{
						'-'
					});
					if (Font.defaultGUIFont_ == null && 2 <= array.Length)
					{
						Font.defaultGUIFont_ = (UnityEngine.Font)UnityEngine.Resources.Load(text + "-" + array[0] + "-" + array[1]);
					}
					if (Font.defaultGUIFont_ == null)
					{
						Font.defaultGUIFont_ = (UnityEngine.Font)UnityEngine.Resources.Load(text + "-" + array[0]);
					}
				}
				if (Font.defaultGUIFont_ == null && bririlin.unity.util.Language.Japanese())
				{
					Font.defaultGUIFont_ = (UnityEngine.Font)UnityEngine.Resources.Load(text + "-ja");
				}
				if (Font.defaultGUIFont_ == null)
				{
					Font.defaultGUIFont_ = (UnityEngine.Font)UnityEngine.Resources.Load(text);
				}
				Font.defaultGUIFontLanguage_ = languageCode;
				// Unmarks the newly loaded font in case an earlier change had invalidated it, and
				// clears TextLayout's cache after each reload.
				Font.invalidFontNames_.Remove(Font.GetFontKey(Font.defaultGUIFont_));
				TextLayout.ClearCache();
			}
			return Font.defaultGUIFont_;
		}
		
		private UnityEngine.Font UpdateGUIFont()
		{
			IApplication currentApp = IApplication.GetCurrentApp();
			if (currentApp.CheckUiThread())
			{
				return this._updateGUIFont();
			}
			return (UnityEngine.Font)currentApp.RunOnUiThread(new IApplication.UIMethod(delegate
			{
				return this._updateGUIFont();
			}), true);
		}
		private UnityEngine.Font _updateGUIFont()
		{
			return (UnityEngine.Font)RunOnUiThread(new IApplication.UIMethod(delegate
			{
				// Called first so that a pending language change fills invalidFontNames_ before
				// the comparison.
				UnityEngine.Font defaultFont = Font.GetDefaultGUIFont();
				string s = Font.GetFontKey(this.guiStyle_.font);
				for (int i = 0; i < Font.invalidFontNames_.Count; i ++)
				{
					// Fonts match by name, and a null font is keyed as "*".
					if(Font.invalidFontNames_[i].Length == s.Length && Font.invalidFontNames_[i] == s)
					{
						this.guiStyle_.font = defaultFont;
						break;
					}
				}
				return this.guiStyle_.font;
			}));
		}
		private static string GetFontKey(UnityEngine.Font font)
		{
			return (!(null == font))?font.name:"*";
		}
		
		public float GetOffset()
		{
			// For example, an offset of 2 at a fontScale_ of 150 gives 3.
			return requestFontOffset_ * this.fontScale_ / 100f;
		}

		/// <summary>
		/// Both helpers pass true, and the UIMethod form returns the delegate's result.
		/// </summary>
		private static object RunOnUiThread(IApplication.UIMethod start)
		{
			return IApplication.GetCurrentApp().RunOnUiThread(start, true);
		}
		private static void RunOnUiThread(ThreadStart start)
		{
			IApplication.GetCurrentApp().RunOnUiThread(start, true);
		}
	}
}
