/*
 * Base form that caches shared application singletons in Init and removes the form's view from the
 * touch effect manager in both Init and Finish. It keeps a per-form list of touch regions: the
 * AddTouchList variants fill it with optional draw-offset and scale adjustment, AttachTouchList
 * registers it with the game view, and ResetTouchList clears it. Touch values arrive as an int
 * whose upper 16 bits select a type, packed by Tv and decoded by GetTouchValue and SetTouchValue.
 * Static helpers format numbers with commas, currency text, unit grouping and fixed decimals, and
 * LF picks a font size so text fits a width.
 */
using java.lang;
using bririlin.common.cfg;
using bririlin.unity.form;
using bririlin.unity.ui;
using bririlin.unity.util;
using main;
using mySystem.ui;
using system;
using BririlinText = system.KairoText;
using java.util;
using System;

namespace form
{
	public class MyFormBase : FormBase, bririlin.unity.surface.TouchValueAccessor
	{
	
		/// <summary>
		/// Pending touch regions, in the order added; it grows until ResetTouchList is called, and
		/// AttachTouchList walks it in that order.
		/// </summary>
		private java.util.Vector<sTouchPoint> touchList_ = new java.util.Vector<sTouchPoint>();
	
		/// <summary>
		/// Starts at -1 and is only changed through SetMyNum.
		/// </summary>
		private int MyNum = -1;
	
		public void  ResetTouchList()
		{
			this.touchList_.Clear();
		}
	
		/// <summary>
		/// One touch region; x, y, w and h are already adjusted for offset and scale, and opt may
		/// be null.
		/// </summary>
		public struct sTouchPoint
		{
		
			public int id;
			public int x;
			public int y;
			public int w;
			public int h;
			public int val;
			public bririlin.unity.surface.TouchOption opt;
		}
	
	
		public void  AddTouchList(int id, int x = 0, int y = 0, int w = 0, int h = 0, int val = 0, bririlin.unity.surface.TouchOption opt = null)
		{
			sTouchPoint sp; {
				sp = new sTouchPoint();
				sp.id = id;
				sp.x = x;
				sp.y = y;
				sp.w = w;
				sp.h = h;
				sp.val = val;
				sp.opt = opt;
			}
		
			this.touchList_.Add(sp);
		}
	
	
		/// <summary>
		/// Scales position and size by apdat_.scale_ as a percent with integer division, e.g. scale
		/// 150 turns x=10, w=7 into 15 and 10; id, val and opt pass through unchanged.
		/// </summary>
		private void  _AddTouchListExScale(int id, int x = 0, int y = 0, int w = 0, int h = 0, int val = 0, bririlin.unity.surface.TouchOption opt = null)
		{
			int sc = this.apdat_.scale_; {
				sc = this.apdat_.scale_;
			}
			sTouchPoint sp; {
				sp = new sTouchPoint();
				sp.id = id;
				sp.x = (x * sc) / 100;
				sp.y = (y * sc) / 100;
				sp.w = (w * sc) / 100;
				sp.h = (h * sc) / 100;
				sp.val = val;
				sp.opt = opt;
			}
		
			this.touchList_.Add(sp);
		}
	
		/// <summary>
		/// The draw offset is added before scaling, so it is scaled too: x=10, offset 20, scale 150
		/// gives (30*150)/100 = 45; w and h get no offset.
		/// </summary>
		public void  AddTouchListExScale(int id, int x = 0, int y = 0, int w = 0, int h = 0, int val = 0, bririlin.unity.surface.TouchOption opt = null)
		{
			this._AddTouchListExScale(id, (x + mySystem.ui.GraphicsEx.getDrawOffsetPosX()), (y + mySystem.ui.GraphicsEx.getDrawOffsetPosY()), w, h, val, opt);
		}
	
		public void  AddTouchListEx(int id, int x = 0, int y = 0, int w = 0, int h = 0, int val = 0, bririlin.unity.surface.TouchOption opt = null)
		{
			this.AddTouchList(id, x + mySystem.ui.GraphicsEx.getDrawOffsetPosX(), y + mySystem.ui.GraphicsEx.getDrawOffsetPosY(), w, h, val, opt);
		}
	
		/// <summary>
		/// Id 2 is registered by id alone with no rectangle; other entries go through the overload
		/// with or without opt depending on whether opt is null.
		/// </summary>
		public void  AttachTouchList(Graphics g)
		{
			int i = 0; {
				for (i = 0; i < this.touchList_.Size(); i++)
				{
					sTouchPoint sp; {
						sp = this.touchList_.ElementAt(i);
					}
					if (sp.id == 2)
					{
						surface.GameView.AddTouch(sp.id);
					}
					else
					{
						if (sp.opt != null)
						{
							surface.GameView.AddTouch(g, sp.id, sp.x, sp.y, sp.w, sp.h, sp.val, sp.opt);
						}
						else
						{
							surface.GameView.AddTouch(g, sp.id, sp.x, sp.y, sp.w, sp.h, sp.val);
						}
					}
				}
			}
		}
	
	
		internal static int TITLE_HEIGHT = 16;
	
	
		internal MyFormBase(int id):base(id)
		{
		}

		internal bririlin.unity.ui.Canvas gc_;
		internal IApplication app_;
		internal main.AppData apdat_;
		internal bririlin.unity.ui.Canvas canvas_;
		internal FormManager formMan_;


		internal surface.GameView view_;
		internal surface.GamePad pad_;



		/// <summary>
		/// Must run before any method that uses apdat_, canvas_, view_ or app_; result_ is reset to
		/// -1 each time.
		/// </summary>
		public override bool Init()
		{
			app_ = IApplication.GetCurrentApp();
			apdat_ = AppData.GetInstance();
			canvas_ = bririlin.unity.ui.Canvas.GetInstance();
			formMan_ = FormManager.GetInstance();
			view_ = surface.SurfaceManager.view_;
			pad_ = surface.SurfaceManager.gpad_;


			result_ = - 1;


			canvas_.DecideKeyState();
			surface.TouchEffectManager.GetInstance().RemoveSurface(this.view_);



			return true;
		}



		internal int update_ = 0;

		public override bool Update()
		{
			// Wraps to 0 when it reaches Int32.MaxValue, so the addition never overflows.
			update_ = (update_ + 1) % System.Int32.MaxValue;


			return true;
		}


		internal int draw_ = 0;
		public resource.EventWindow dialog_;
		public int result_;
		/// <summary>
		/// Passed through to every DrawCommand call.
		/// </summary>
		internal int loopCounter_ = 0;


		public override void  Draw(Graphics g)
		{
			draw_ = (draw_ + 1) % System.Int32.MaxValue;
		}


		public override bool Resume()
		{
			return true;
		}


		public override bool Finish()
		{
			// Same removal as in Init, so the view is detached whether the form starts or ends.
			surface.TouchEffectManager.GetInstance().RemoveSurface(this.view_);
			return true;
		}


		/// <summary>
		/// Groups digits from the right in threes, e.g. -1234567 with cs true: the absolute value
		/// "1234567" becomes "1,234,567", then the sign gives "-1,234,567"; with cs false only the
		/// sign is re-added.
		/// </summary>
		public static String Unit(long value, bool cs)
		{
			bool isMinus = (value < 0) ? true : false; {
				isMinus = (value < 0) ? true : false;
			}
			String str = JString.ValueOf(JMath.Abs(value)); {
				str = JString.ValueOf(JMath.Abs(value));
			}
			if (cs)
			{
				String tmp = str; {
					tmp = str;
				}
				str = String.Empty;
				int len = 0; {
					len = 0;
				}
				int i = StringEx.Length(tmp) - 1; {
					i = StringEx.Length(tmp) - 1;
				}
				for (; i >= 0; i--)
				{
					// A comma goes before every third digit counted from the right, but not before
					// the first one taken.
					if (len > 0 && len % 3 == 0)
					{
						str = ',' + str;
					}
					str = StringEx.CharAt(tmp, i) + str;
					len++;
				}
			}
			if (isMinus)
			{
				str = "-" + str;
			}
			return str;
		}


		internal static String Comma(long value)
		{
			return Unit(value, true);
		}

		internal static String Format(String str, int len)
		{
			return bririlin.unity.util.StringUtil.FormatString(str, len);
		}

		internal static String Format(String str, int len, char padding)
		{
			return bririlin.unity.util.StringUtil.FormatString(str, len, padding);
		}

		internal static String Format(int v, int len)
		{
			return bririlin.unity.util.StringUtil.FormatString(JString.ValueOf(v), len);
		}

		internal static String Format(int v, int len, char padding)
		{
			return bririlin.unity.util.StringUtil.FormatString(JString.ValueOf(v), len, padding);
		}

		internal static String Format(long v, int len)
		{
			return bririlin.unity.util.StringUtil.FormatString(JString.ValueOf(v), len);
		}

		internal static String Format(long v, int len, char padding)
		{
			return bririlin.unity.util.StringUtil.FormatString(JString.ValueOf(v), len, padding);
		}

		public static String Replace(String text, String arg)
		{
			return bririlin.unity.util.StringUtil.Replace(text, arg);
		}

		public static String Replace(String text, String oldStr, String newStr)
		{
			return bririlin.unity.util.StringUtil.Replace(text, oldStr, newStr);
		}

		/// <summary>
		/// True only when this form is the FormManager's top form and the application has focus.
		/// </summary>
		internal bool Active()
		{
			FormManager formMan = FormManager.GetInstance(); {
				formMan = FormManager.GetInstance();
			}
			return (this == formMan.GetTopForm() && this.app_.Focus());
		}

		/// <summary>
		/// True if any bit of bit is set in flag, so a multi-bit mask passes when just one bit
		/// matches.
		/// </summary>
		internal bool Check(int flag, int bit)
		{
			return !((flag & bit) == 0);
		}


		internal static bool Jp()
		{
			return Language.Japanese();
		}


		internal static bool En()
		{
			return Language.English();
		}
	
		/// <summary>
		/// Treats value as hundredths: 1205 gives "12" and Format(5, 2, '0') joined with a dot.
		/// </summary>
		public String FixedNumber(int value)
		{
			return ((value / 100)) + "." + Format(value % 100, 2, '0');
		}
	
		/// <summary>
		/// Returns 0 for the all-zero request and for type 0x10000 with any low bits; other types
		/// throw only when Config.PRINT is set, else also give 0.
		/// </summary>
		public override int GetTouchValue(int type, int index)
		{
			if (type == 0 && index == 0)
			{
				return 0;
			}

			// Keeps only the upper 16 bits, e.g. 0x10003 becomes 0x10000, so the index packed by
			// Tv is dropped before the switch.
			type = (int) (type & 0xffff0000L);

			switch (type)
			{
			case 0x10000:
				return 0;
			}
			if (Config.PRINT)
			{
				throw new System.ArgumentException("getTouchValue() : not found value type (" + type + ")");
			}

			return 0;
		}

	
		public override void  SetTouchValue(int type, int value)
		{
			SoundPlayer sp = SoundPlayer.GetInstance(); {
				sp = SoundPlayer.GetInstance();
			}
			if (type == 0 && value == 0)
			{
				// 何もしない
				return ;
			}
			type = (int) (type & 0xffff0000L); {
				type = (int) (type & 0xffff0000L);
			}

			switch(type)
			{
			case 0x10000:
				// value is a bit position: value 3 sends the mask 8 to KeyClick.
				canvas_.KeyClick(1 << value);

				return ;
			}
		}

		public virtual bool OnTouchEvent(bririlin.unity.surface.TouchEvent e)
		{
			return true;
		}

		public virtual void  SetSoftLabel(int left, int right, int soft3 = -1, int soft4 = -1)
		{
			// -1 for soft3 or soft4 passes null instead of looking up a label; left and right are
			// always looked up.
			base.SetSoftLabel(this.GetLabel(left), this.GetLabel(right), ((soft3 == - 1)?null:this.GetLabel(soft3)), ((soft4 == - 1)?null:this.GetLabel(soft4)));
		}

		public static String YEN(long value)
		{
			return YEN(value, true);
		}

		public static String YEN(long value, bool comma)
		{
			return YEN(LT("両"), value, comma);
		}

		public static String YEN(String text, long value)
		{
			return YEN(text, value, true);
		}

		public static String YEN(long value, String text)
		{
			return YEN(text, value, true);
		}

		public static String YEN(long value, String text, bool comma)
		{
			return YEN(text, value, comma);
		}

		public static String YEN(String text, long value, bool comma)
		{
			// The text "\\" goes in front of the number; every other text goes after it.
			if (text.Equals("\\"))
			{
				return "\\" + ((comma)?Comma(value):String.Empty + JString.ValueOf(value));
			}
			else if (text.Equals(LT("億")))
			{
				// Only for that one unit text the value is divided by 10000 before formatting,
				// e.g. 250000000 becomes 25000, shown as "25,000" with comma.
				value /= 10000;
			}
			return ((comma)?Comma(value):String.Empty + JString.ValueOf(value)) + text;
		}

		public static String YENU(long value)
		{
			return YENU(value, "G", false);
		}

		public static String YENU(long value, bool omit)
		{
			return YENU(value, "G", omit);
		}

		public static String YENU(long value, String text)
		{
			return YENU(value, text, false);
		}

		/// <summary>
		/// Splits value into three parts: 123456789012 gives 1234 over 100000000, 5678 over 10000
		/// and a remainder of 9012.
		/// </summary>
		public static String YENU(long value, String text, bool omit)
		{
			long oku = value / 100000000; {
				oku = value / 100000000;
			}
			value %= 100000000;
			long man = value / 10000; {
				man = value / 10000;
			}
			value %= 10000;
			String str = String.Empty; {
				str = String.Empty;
			}

			if (oku > 0)
			{
				str += LT("", oku);
			}

			// Once a higher part is present and omit is false, lower parts are zero-padded to four
			// digits; with omit true, zero parts are skipped.
			if (StringEx.Length(str) > 0 && ! omit)
			{
				str += LT("<0>億", Format(man, 4, '0'));
			}
			else if (man > 0)
			{
				str += LT("", man);
			}

			if (StringEx.Length(str) > 0 && ! omit)
			{
				str = str + Format(value, 4, '0') + text;
			}
			else if (value > 0 || StringEx.Length(str) == 0)
			{
				str = str + value + text;
			}
			return str;
		}

		public static String UNI(String text, long value)
		{
			return UNI(text, value, true);
		}

		public static String UNI(String text, long value, bool comma)
		{
			// Like the YEN overloads but with no special unit texts; text is always appended after
			// the number.
			return JString.ValueOf((comma)?Comma(value):String.Empty + JString.ValueOf(value)) + text;
		}

		public static String LT(String text)
		{
			return BririlinText.LT(text);
		}

		public static String LT(String text, String arg)
		{
			return BririlinText.LT(text, arg);
		}

		public static String LT(String text, long arg)
		{
			return BririlinText.LT(text, arg);
		}

		public TextFormat LF(String format)
		{
			return TextFormat.Create(format);
		}

		/// <summary>
		/// Returns null for Japanese; otherwise tries format first and, if text is wider than
		/// width, shrinks the font size one step at a time.
		/// </summary>
		public TextFormat LF(String format, Graphics g, String text, int width)
		{
			if (Language.Japanese())
			{
				return null;
			}

			Font font = g.GetFont(null); {
				font = g.GetFont(null);
			}
			int size = font.GetHeight(); {
				size = font.GetHeight();
			}

			String str = String.Empty;

			if (format != null)
			{
				TextFormat tf = LF(format); {
					tf = LF(format);
				}
				if (font.StringWidth(tf, text) <= width)
				{
					return tf;
				}

				if (tf.GetFont() != - 1)
				{
					// Search starts one below the format's own size, or at the current font height
					// when format sets none.
					size = tf.GetFont() - 1;
				}

				// Takes the second comma-separated field of format, e.g. "10,abc,+1" yields "abc",
				// and reuses it in each trial format.
				int sign = format.IndexOf(',');
				if (sign != - 1)
				{
					sign++;
					int sign2 = format.IndexOf(',',sign); {
						sign2 = format.IndexOf(',', sign);
					}
					if (sign2 == - 1)
					{
						sign2 = StringEx.Length(format);
					}
					if (sign < sign2)
					{
						str = StringEx.SubstringJ(format, sign, sign2);
					}
				}
			}

			TextFormat tf2 = null;

			for (; size > 1; size--)
			{
				// The third field is ((12 - size) + 1) / 2, e.g. size 10 gives "+1" and size 8
				// gives "+2".
				tf2 = LF(size + "," + str + ",+" + (((12 - size) + 1) / 2));
				if (font.StringWidth(tf2, text) <= width)
				{
					break;
				}
			}
			// If nothing fits down to size 2 the last format tried is returned; if size starts at
			// 1 or below the loop never runs and this is null.
			return tf2;
		}

		public static int GetBoxHeaderY(int boxTop)
		{
			return boxTop - 16;
		}

		public static int GetBoxFooterY(int boxBottom)
		{
			return boxBottom + 4;
		}

		public virtual int[] DrawCommand(Graphics g, String str, int x, int y, bool active, bool cursor)
		{
			return DrawCommand(g, str, x, y, 0, active, 1, cursor);
		}

		public virtual int[] DrawCommand(Graphics g, String str, int x, int y, int anchor, bool active, bool cursor)
		{
			return DrawCommand(g, str, x, y, anchor, active, 1, cursor);
		}

		public virtual int[] DrawCommand(Graphics g, String str, int x, int y, int anchor, bool active, int margin, bool cursor)
		{
			return apdat_.DrawCommand(g, str, x, y, anchor, active, margin, cursor, this, loopCounter_);
		}

		/// <summary>
		/// margin and color are not forwarded; margin 0 goes to the shared drawing call.
		/// </summary>
		public int[] DrawCommand(Graphics g, String str, int x, int y, int anchor, bool active, int margin, bool cursor, int color)
		{
			return apdat_.DrawCommand(g, str, x, y, anchor, active, 0, cursor, this, loopCounter_);
		}

		public virtual int[] DrawCommand(Graphics g, String str, int x, int y, int w, int anchor, bool active, bool cursor)
		{
			return apdat_.DrawCommand(g, str, x, y, w, anchor, active, cursor, this, loopCounter_);
		}

		public int Tv(int type, int value)
		{
			// Packs a type with the low 16 bits of value, e.g. Tv(0x10000, 3) is 0x10003 and value
			// -1 becomes 0xFFFF.
			return type | ((short)value & 0xffff);
		}

		public void GetLayoutMethod(out int width, out int height, out bririlin.unity.ui.Image.Format format, out bririlin.unity.ui.Image.Filter filterMode)
		{		
			// Size comes from the game view, so view_ must be set by Init before this is called.
			width = view_.GetGameWidth();
			height = view_.GetGameHeight();
			format = bririlin.unity.ui.Image.Format.ARGB8888; 
			filterMode = bririlin.unity.ui.Image.Filter.NEAREST;
		}
		
		public int GetMyNum()
		{
			return MyNum;
		}
		
		public void SetMyNum(int i)
		{
			MyNum = i;
		}
		
		bool InitFlag;
	
		public bool GetInitFlag()
		{
			return InitFlag;
		}
		
		public void SetInitFlag(bool b)
		{
			InitFlag = b;
		}
		
		internal int[] drawWindow_tmp;
		
	
		/// <summary>
		/// Bit flags that can be OR-ed together and tested with Check.
		/// </summary>
		public static int WNDFLAG_LEFT_ARW = 1 << 0;
		public static int WNDFLAG_RIGHT_ARW = 1 << 1;
		public static int WNDFLAG_BOX = 1 << 2;
		public static int WNDFLAG_NONE_ARW = 1 << 3;
		public static int WNDFLAG_NONE_WND = 1 << 4;
		public static int WNDFLAG_NONE = 1 << 5;

		/// <summary>
		/// Consecutive indexes 0 to 12 naming the slots of an int array.
		/// </summary>
		public static int WNDRET_TOP = 0;
		public static int WNDRET_RIGHT = 1;
		public static int WNDRET_BOTTOM = 2;
		public static int WNDRET_LEFT = 3;
		public static int WNDRET_WIDTH = 4;
		public static int WNDRET_HEIGHT = 5;
		public static int WNDRET_BOX_TOP = 6;
		public static int WNDRET_BOX_RIGHT = 7;
		public static int WNDRET_BOX_BOTTOM = 8;
		public static int WNDRET_BOX_LEFT = 9;
		public static int WNDRET_BOX_WIDTH = 10;
		public static int WNDRET_BOX_HEIGHT = 11;
		public static int WNDRET_BOX_END = 12;

	}

}
