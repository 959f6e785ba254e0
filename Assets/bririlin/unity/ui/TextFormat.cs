/*
 * Parses a comma-separated font, x, y and anchor setting and applies it to a caller's base values.
 * Unset items are -1 or null, and the getters then return the base unchanged. Create reuses one
 * static instance, so each call overwrites the format an earlier call returned.
 */
using System;
using java.lang;

namespace bririlin.unity.ui
{
	///////////////////////////////////////////////////////////////////////////
	/**
	 * テキストのdat設定文字列
	 * <p>
	 * 配置アンカー or の後に以下の書式で調整に使用する項目をコンマ区切りで記述する。<br />
	 * フォント,x,y,配置アンカー<br />
	 */
	public class TextFormat
	{
		protected static TextFormat textFormat_;
		/**
		 * フォント
		 */
		protected int font_;
		/**
		 * X座標
		 * 1: 左
		 * 2: 右
		 * 3: 乗算
		 * 4: 除算
		 */
		protected int[] x_;
		/**
		 * Y座標
		 * 1: 上
		 * 2: 下
		 * 3: 乗算
		 * 4: 除算
		 */
		protected int[] y_;
		/**
		 * 配置アンカー
		 */
		protected int anchor_;

		public TextFormat() {
			Init(null);
		}

		public TextFormat(string format) {
			Init(format);
		}

		public static TextFormat Create(string format) {
			if (textFormat_ == null) {
				textFormat_ = new TextFormat();
			}
			textFormat_.Init(format);
			return textFormat_;
		}

		private void Init(string format) {
			font_ = -1;
			x_ = y_ = null;
			anchor_ = -1;
			if (format == null) {
				return;
			}
			string [] token = bririlin.unity.util.StringUtil.Split(format, ",");
			for (int i = 0; i < token.Length; i++) {
				string t = token[i].Trim();
				// Blank tokens keep their slot, so ",,5" sets only y.
				if (StringEx.Length(t) == 0) {
					continue;
				}
				if (i == 0) {
					font_ = JInteger.ParseInt(t);
				} else if (i == 1 || i == 2) {
					// A leading +, -, * or / picks the operation and is stripped; the value is
					// stored times ten as an int, so "*1.5" gives {3, 15}, while "12" gives {0,
					// 120}, which replaces the base.
					char flag = StringEx.CharAt(t, 0);
					switch (flag) {
					case '+':
					case '-':
					case '*':
					case '/':
						t = t.Substring(1);
						break;
					}
					int val = (int)(JFloat.ParseFloat(t) * 10);
					int []elem = new int[2];
					if (flag == '+') {
						elem[0] = 1;
					} else if (flag == '-') {
						elem[0] = 2;
					} else if (flag == '*') {
						elem[0] = 3;
					} else if (flag == '/') {
						elem[0] = 4;
					}
					elem[1] = val;
					if (i == 1) {
						x_ = elem;
					} else {
						y_ = elem;
					}
				} else if (i == 3) {
					anchor_ = JInteger.ParseInt(t);
				}
			}
		}

		public int GetFont() {
			return font_;
		}

		public float GetX(float x) {
			return GetXY(x, x_);
        }

		public float GetY(float y) {
			return GetXY(y, y_);
		}

		private float GetXY(float basis, int []elem) {
			if (elem == null) {
				return basis;
			}
			// Dividing by ten restores one decimal place; with base 4 and {4, 20} the result is 4
			// / 2.0 = 2.
			float val = (float)elem[1] / 10;
			if (elem[0] == 0) {
				return val;
			} else if (elem[0] == 1) {
				return basis + val;
			} else if (elem[0] == 2) {
				return basis - val;
			} else if (elem[0] == 3) {
				return basis * val;
			} else {
				return basis / val;
            }
        }

		public int GetAnchor(int anchor) {
			if (anchor_ == -1) {
				return anchor;
			}
			// The masks 7 and 112 are handled separately: when BitUtil.Check matches the set
			// anchor against a mask, those bits are cleared from the caller's anchor before
			// OR-ing, so the set value takes over that group.
			if (bririlin.unity.util.BitUtil.Check(anchor_, 7)) {
				anchor = bririlin.unity.util.BitUtil.Off(anchor, 7);
			}
			if (bririlin.unity.util.BitUtil.Check(anchor_, 112)) {
				anchor = bririlin.unity.util.BitUtil.Off(anchor, 112);
			}
			return anchor | anchor_;
		}
	}
}
