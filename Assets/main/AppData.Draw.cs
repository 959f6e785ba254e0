using System;
using bririlin.unity.ui;
using form;
using mySystem.ui;
using objects;
using resource;

namespace main
{
	//=====================================================
	// アプリケーションデータ：共通の描画
	//=====================================================
	public partial class AppData
	{
		public const int SCREEN_W = 240;		//!< 画面の幅
		public const int SCREEN_H = 400;		//!< 画面の高さ
		private const int WINDOW_TITLE_H = 22;	//!< ウインドウの見出しの高さ

		// 共通画像の番号
		private const int IMG_ARROW = 3;		//!< 左右の矢印
		private const int IMG_FINGER = 5;		//!< 指カーソル
		private const int IMG_CLOSE = 6;		//!< 閉じるボタン

		private static readonly int COLOR_FRAME = Graphics.GetColorOfRGB(90, 60, 30);
		private static readonly int COLOR_TITLE = Graphics.GetColorOfRGB(240, 200, 120);
		private static readonly int COLOR_BODY = Graphics.GetColorOfRGB(255, 250, 235);
		private static readonly int COLOR_BOX = Graphics.GetColorOfRGB(255, 255, 255);
		private static readonly int COLOR_BOX_FRAME = Graphics.GetColorOfRGB(200, 180, 150);
		private static readonly int COLOR_LIFE = Graphics.GetColorOfRGB(230, 80, 60);
		private static readonly int COLOR_KNOW = Graphics.GetColorOfRGB(60, 140, 230);
		private static readonly int COLOR_GAUGE_BACK = Graphics.GetColorOfRGB(60, 60, 60);

		private static int cursorCount_;	//!< カーソル点滅用

		//======================================
		// 枠
		//======================================
		/// <summary>
		/// 白い枠（ウインドウの中の区切り）
		/// </summary>
		public static void DrawBox(Graphics g, int x, int y, int w, int h)
		{
			g.SetColor(COLOR_BOX);
			GraphicsEx.FillRectEx(g, x, y, w, h);
			g.SetColor(COLOR_BOX_FRAME);
			GraphicsEx.DrawRectEx(g, x, y, w, h);
		}

		/// <summary>
		/// 見出しつきウインドウ。画面の中央に置き、以後の描画の原点をウインドウの左上にする
		/// type：-1 見出しなし枠 0 通常 1 見出しなし 5 小見出し
		/// mode：0 見出しを左 1 見出しを中央
		/// text：見出しの下に並べる行
		/// center：縦も中央に置く（false は上寄せ）
		/// close：閉じるボタンを描く
		/// </summary>
		public static void DrawWindow(Graphics g, int type, string title, int w, int h, int mode = 0, string[] text = null, bool center = true, bool close = false)
		{
			int x = (SCREEN_W - w) / 2;
			int y = center ? (SCREEN_H - h) / 2 : WINDOW_TITLE_H * 2;
			GraphicsEx.SetOffsetPos(x, y);

			g.SetColor(COLOR_FRAME);
			GraphicsEx.FillRectEx(g, -2, -2, w + 4, h + 4);
			g.SetColor(COLOR_BODY);
			GraphicsEx.FillRectEx(g, 0, 0, w, h);

			int textY = 4;
			if (type != 1 && title != null && title.Length != 0)
			{
				int titleH = type == 5 ? WINDOW_TITLE_H - 6 : WINDOW_TITLE_H;
				if (type != -1)
				{
					g.SetColor(COLOR_TITLE);
					GraphicsEx.FillRectEx(g, 0, 0, w, titleH);
				}
				g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
				if (mode == 1)
				{
					GraphicsEx.DrawAnchorString(g, title, w / 2, titleH - 5, 2);
				}
				else
				{
					GraphicsEx.DrawStringEx(g, title, 6, titleH - 5, 1);
				}
				textY = titleH + 4;
			}
			if (text != null)
			{
				g.SetColor(GraphicsEx.DEFAULT_COLOR_BLACK);
				for (int i = 0; i < text.Length; i++)
				{
					textY += 16;
					GraphicsEx.DrawStringEx(g, text[i], 8, textY, 1);
				}
			}
			if (close)
			{
				DrawImg(g, GetCommonImage(IMG_CLOSE), w - 20, 2, 0, 0, 18, 18);
			}
		}

		/// <summary>
		/// 見出しつきウインドウ（ランキング画面）
		/// </summary>
		public static void DrawWindow(Graphics g, string title, int w, int h)
		{
			DrawWindow(g, 0, title, w, h, 1, null, true, false);
		}

		//======================================
		// 矢印・カーソル
		//======================================
		/// <summary>
		/// 左右の矢印。left・right は矢印の絵の番号、x の左と x+w の右に描く
		/// </summary>
		public static void DrawMoveArrow(Graphics g, int left, int right, int x, int y, int w)
		{
			int shake = (cursorCount_++ / 4) % 2;
			DrawImg(g, GetCommonImage(IMG_ARROW), x - 12 - shake, y, left * 12, 0, 12, 16);
			DrawImg(g, GetCommonImage(IMG_ARROW), x + w + shake, y, right * 12, 0, 12, 16);
		}

		/// <summary>
		/// 選択中の枠。blink は点滅、size は線の太さ
		/// </summary>
		public static void DrawCurSor(Graphics g, int x, int y, int w, int h, bool blink, int size)
		{
			if (blink && (cursorCount_++ / 8) % 2 == 1)
			{
				return;
			}
			g.SetColor(GraphicsEx.DEFAULT_CURSOR_COLOR);
			for (int i = 0; i < size; i++)
			{
				GraphicsEx.DrawRectEx(g, x - i, y - i, w + i * 2, h + i * 2);
			}
		}

		/// <summary>
		/// 指カーソル。dir は向き、focus の時だけ動く
		/// </summary>
		public static void DrawFingerSelectArrow(Graphics g, int dir, bool focus, int x, int y)
		{
			int move = focus ? (cursorCount_++ / 4) % 3 : 0;
			DrawImg(g, GetCommonImage(IMG_FINGER), x - move, y, dir * 16, 0, 16, 16);
		}

		/// <summary>
		/// 選択中の文字の左に指カーソル
		/// </summary>
		public static void DrawRectFinger(Graphics g, bool focus, int[] area, int dir = 1)
		{
			if (!focus || area == null)
			{
				return;
			}
			DrawFingerSelectArrow(g, dir, true, area[0] - 18, area[1] + (area[3] - 16) / 2);
		}

		//======================================
		// 数字
		//======================================
		/// <summary>
		/// 数字の絵で文字列を描く（"0"～"9"、":" は＋、"-" はマイナス）
		/// u,v：絵の中の "0" の位置 w,h：１文字の大きさ space：字間 anchor：1 左 2 中央 4 右
		/// 戻り値は描いた幅
		/// </summary>
		public static int DrawNumImage(Graphics g, Image img, string str, int x, int y, int u, int v, int w, int h, int space, int anchor)
		{
			int width = NumWidth(str, w, space);
			int sx = NumStartX(x, width, anchor);
			for (int i = 0; i < str.Length; i++)
			{
				DrawImg(g, img, sx + i * (w + space), y, u + NumIndex(str[i]) * w, v, w, h);
			}
			return width;
		}

		/// <summary>
		/// 数字が順に跳ねる。jump は跳ねる高さの表、count は進み（１文字ごとに２つずれる）
		/// 戻り値は {描き終わりのX, 次の数字に渡す進み}
		/// </summary>
		public static int[] DrawNumAnimeImage(Graphics g, Image img, string str, int x, int y, int u, int v, int w, int h, int space, int anchor, int[] jump, int count)
		{
			int width = NumWidth(str, w, space);
			int sx = NumStartX(x, width, anchor);
			for (int i = 0; i < str.Length; i++)
			{
				int step = count - i * 2;
				int dy = 0;
				if (0 <= step && step < jump.Length)
				{
					dy = jump[step];
				}
				DrawImg(g, img, sx + i * (w + space), y - dy, u + NumIndex(str[i]) * w, v, w, h);
			}
			return new int[] { sx + width, count - str.Length * 2 };
		}

		private static int NumIndex(char c)
		{
			if (c == '-')
			{
				return 11;
			}
			int n = c - '0';
			return Clamp(n, 0, 10);
		}

		private static int NumWidth(string str, int w, int space)
		{
			if (str.Length == 0)
			{
				return 0;
			}
			return str.Length * w + (str.Length - 1) * space;
		}

		private static int NumStartX(int x, int width, int anchor)
		{
			if ((anchor & 2) != 0)
			{
				return x - width / 2;
			}
			if ((anchor & 4) != 0)
			{
				return x - width;
			}
			return x;
		}

		//======================================
		// コマンド（ボタン）
		//======================================
		/// <summary>
		/// コマンドの文字を描く。戻り値は {x, y, 幅, 高さ}
		/// </summary>
		public int[] DrawCommand(Graphics g, string str, int x, int y, int anchor, bool active, int margin, bool cursor, MyFormBase form, int loop)
		{
			int w = g.GetFont(null).StringWidth(str) + margin * 2 + 8;
			return DrawCommand(g, str, x, y, w, anchor, active, cursor, form, loop);
		}

		/// <summary>
		/// 幅 w のコマンドを描く。戻り値は {x, y, 幅, 高さ}
		/// </summary>
		public int[] DrawCommand(Graphics g, string str, int x, int y, int w, int anchor, bool active, bool cursor, MyFormBase form, int loop)
		{
			int h = g.GetFont(null).GetHeight() + 8;
			int sx = x;
			if ((anchor & 2) != 0)
			{
				sx = x - w / 2;
			}
			else if ((anchor & 4) != 0)
			{
				sx = x - w;
			}
			if (cursor && (loop / 8) % 2 == 0)
			{
				g.SetColor(GraphicsEx.DEFAULT_CURSOR_COLOR);
			}
			else
			{
				g.SetColor(COLOR_BOX);
			}
			GraphicsEx.FillRectEx(g, sx, y, w, h);
			g.SetColor(COLOR_BOX_FRAME);
			GraphicsEx.DrawRectEx(g, sx, y, w, h);
			g.SetColor(active ? GraphicsEx.DEFAULT_COLOR_BLACK : GraphicsEx.DEFAULT_COLOR_GRAY);
			GraphicsEx.DrawAnchorString(g, str, sx + w / 2, y + h - 4, 2);
			return new int[] { sx, y, w, h };
		}

		//======================================
		// 体力・知識のゲージ
		//======================================
		public void Draw_MenuList1_20_LIFE(Graphics g, int x, int y)
		{
			int max = player.GetTotalParam()[Player.SKILL_POW_MAX] * 10;
			DrawGauge(g, x, y, player.physicalPoint_, max, COLOR_LIFE);
		}

		public void Draw_MenuList1_20_KNOW(Graphics g, int x, int y)
		{
			DrawGauge(g, x, y, player.stateList[Player.STATE_KNOW], player.stateList[Player.STATE_KNOW_MAX], COLOR_KNOW);
		}

		private static void DrawGauge(Graphics g, int x, int y, int value, int max, int color)
		{
			const int GAUGE_W = 50;
			const int GAUGE_H = 6;
			g.SetColor(COLOR_GAUGE_BACK);
			GraphicsEx.FillRectEx(g, x, y, GAUGE_W, GAUGE_H);
			int len = max <= 0 ? 0 : Clamp(value, 0, max) * GAUGE_W / max;
			g.SetColor(color);
			GraphicsEx.FillRectEx(g, x, y, len, GAUGE_H);
		}

		//======================================
		// 部屋ひとつ（増築の見本など）
		//======================================
		public void DrawOneRoom(Graphics g, Room room, bool wall)
		{
			int x = room.pos_.x;
			int y = room.pos_.y;
			room.Draw(g, x, y);
			if (wall)
			{
				room.DrawWallTop(g, true);
				room.DrawWallLeft(g, true);
			}
			if (room.obj_ != null)
			{
				for (int i = 0; i < room.obj_.Length; i++)
				{
					room.obj_[i].Draw(g);
				}
			}
		}

		//======================================
		// 画面を塗る（暗転）level：0 透明～255 塗りつぶし
		//======================================
		public void FillScreen(Graphics g, int color, int level)
		{
			if (level <= 0)
			{
				return;
			}
			level = Clamp(level, 0, 255);
			if (level < 255)
			{
				g.SetRenderMode(1, level, 255 - level);
			}
			g.SetColor(color);
			g.FillRect(0, 0, SCREEN_W, SCREEN_H);
			if (level < 255)
			{
				g.SetRenderMode(0, 255, 0);
			}
		}

		/// <summary>
		/// ウインドウの原点のまま画面を塗る
		/// </summary>
		public void FillScreen2(Graphics g, int color, int status)
		{
			int[] offset = GraphicsEx.GetOffSetPos();
			GraphicsEx.SetOffsetPos(0, 0);
			FillScreen(g, color, status);
			GraphicsEx.SetOffsetPos(offset[0], offset[1]);
		}

		private static void DrawImg(Graphics g, Image img, int x, int y, int u, int v, int w, int h)
		{
			if (img != null)
			{
				GraphicsEx.DrawImageEx(g, img, x, y, u, v, w, h);
			}
		}

		private static Image GetCommonImage(int index)
		{
			AppData ap = instance_;
			if (ap == null || ap.commonImg == null || ap.commonImg.GetImgLength() <= index)
			{
				return null;
			}
			return ap.commonImg.GetImg(index);
		}
	}
}
