/*
 * Static extension helpers for the Graphics class that add one shared draw offset to every drawing
 * call, skip images and filled rectangles outside a draw area, and swap clipped regions of a few
 * named image sheets for separate images taken from AppData's common image set. Text helpers place
 * strings by anchor bit flags and shift them vertically by a font offset that SetFontSize keeps in
 * step with the font size. The camera helpers feed the same offset: CenterCamera moves a
 * caller-owned position toward a target, SetCamera or SetCameraDrag store it divided by 4096, and
 * UseCamera turns it into the draw offset until UnuseCamera resets it. All state is static and
 * shared by every Graphics object, so an offset or font size set for one drawing pass affects all
 * others. Init should run before drawing so the cull area matches the game size, and
 * SetCameraMinMaxArea must run before SetCameraDrag or GetCameraMinMaxArea, which read the bounds
 * without a null check.
 */
using System;
using bririlin.unity.ui;
using bririlin.unity.graphics;
using bririlin.unity.util;
using mySystem.lib.geom;
using mySystem.lib.graphics;
using java.lang;

namespace mySystem.ui
{
    /// <summary>
    /// Graphics の拡張クラス
    /// </summary>
    public static class GraphicsEx
    {
        /// <summary>
        /// 画像置き換えリストの画像ID取得用の
        /// 配列のインデックス
        /// </summary>
        private const int REP_IMG_ID = 0;

        /// <summary>
        /// 画像置き換えリストのＸ座標取得用の
        /// 配列のインデックス
        /// </summary>
        private const int REP_IMG_OFSX = 1;

        /// <summary>
        /// 画像置き換えリストのＹ座標取得用の
        /// 配列のインデックス
        /// </summary>
		private const int REP_IMG_OFSY = 2;

        /// <summary>
        /// 画像置き換えリストの幅取得用の
        /// 配列のインデックス
        /// </summary>
		private const int REP_IMG_WITDH = 3;

        /// <summary>
        /// 画像置き換えリストの高さ取得用の
        /// 配列のインデックス
        /// </summary>
		private const int REP_IMG_HEIGHT = 4;

        /// <summary>
        /// 画像置き換えリストの補正Ｘ座標取得用の
        /// 配列のインデックス
        /// </summary>
		private const int REP_CORR_U = 5;

        /// <summary>
        /// 画像置き換えリストの補正Ｙ座標取得用の
        /// 配列のインデックス
        /// </summary>
		private const int REP_CORR_V = 6;

        /// <summary>
        /// 画像置き換えリストの補正幅取得用の
        /// 配列のインデックス
        /// </summary>
		private const int REP_CORR_WITDH = 7;

        /// <summary>
        /// 画像置き換えリストの補正高さ取得用の
        /// 配列のインデックス
        /// </summary>
		private const int REP_CORR_HEIGHT = 8;

        /// <summary>
        /// [変数] ImageのDrawされた数
        /// </summary>
        private static int drawImgCount_ = 0;


        /// <summary>
        /// 基本色【黒】
        /// </summary>
        public static readonly int DEFAULT_COLOR_BLACK = Graphics.GetColorOfRGB(30, 30, 30);
        /// <summary>
        /// 基本色【赤】
        /// </summary>
        public static readonly int DEFAULT_COLOR_RED = Graphics.GetColorOfRGB(255, 000, 000);
        /// <summary>
        /// 基本色【青】
        /// </summary>
        public static readonly int DEFAULT_COLOR_BLUE = Graphics.GetColorOfRGB(60, 100, 200);
        /// <summary>
        /// 基本色【灰】
        /// </summary>
        public static readonly int DEFAULT_COLOR_GRAY = Graphics.GetColorOfRGB(179, 179, 179);
        /// <summary>
        /// 基本色【白】
        /// </summary>
        public static readonly int DEFAULT_COLOR_WHITE = Graphics.GetColorOfRGB(255, 255, 255);
        /// <summary>
        /// 基本色【カーソル】
        /// </summary>
        public static readonly int DEFAULT_CURSOR_COLOR = Graphics.GetColorOfRGB(239, 154, 22);
        /// <summary>
        /// アンカー【左右の中央】
        /// </summary>
        public static readonly int ANCHOR_WIDTH_CENTER = 256;
        /// <summary>
        /// アンカー【上下の中央】
        /// </summary>
		public static readonly int ANCHOR_HEIGHT_CENTER = 512;
        /// <summary>
        /// デフォルトフォントサイズ
        /// この数値をもとにフォントオフセットを算出する
        /// 日本語や英語で計算が異なる
        /// </summary>
		public static readonly int DEFUALT_FONT_SIZE = Language.Japanese() ? 12 : 12;

        /// <summary>
        /// currentフォントのオフセット数
        /// </summary>
        private static int fontOffset_ = -DEFUALT_FONT_SIZE + 1 - ((Language.Japanese()) ? 0 : 1);
        /// <summary>
        /// 描画ポジション
        /// </summary>
        private static int drawOffsetPos_x = 0, drawOffsetPos_y = 0;
        /// <summary>
        /// 描画エリア
        /// </summary>
        private static Rectangle drawAreaRect = new Rectangle(0, 0, 240, 480);
        /// <summary>
        /// 文字列がドローされた場所 [x, y, width, height]
        /// </summary>
		public static int[] fillStrArea = new int[4];
        /// <summary>
        /// カメラの位置
        /// </summary>
        private static Vector2D cameraPos_ = new Vector2D();
        /// <summary>
        /// カメラの最小位置、最大幅
        /// </summary>
        private static Vector2D minCameraArea_ = null, maxCameraArea_ = null;

        /// <summary>
        /// テキスト置き換え処理で使用するリスト
        /// 画像ＩＤ変更時は100の倍数のＩＤを変えないこと
        /// 新規ＩＤは100の倍数から下の100の位を開けて登録すること
        /// 画像差し替え時は50の倍数のＩＤを変えないこと
        /// 新規ＩＤは100の倍数から１の位を開けて登録すること
        /// テーブルの１列目はリプレイスする画像のＩＤ
        /// テーブルの２列目はリプレイスする画像のＸ座標
        /// テーブルの３列目はリプレイスする画像のＹ座標
        /// テーブルの４列目はリプレイスする画像の幅
        /// テーブルの５列目はリプレイスする画像の高さ
        /// テーブルの６列目はリプレイスする座標とのＸ座標のズレ
        /// テーブルの７列目はリプレイスする座標とのＹ座標のズレ
        /// テーブルの８列目はリプレイスする座標とのＸサイズのズレ
        /// テーブルの９列目はリプレイスする座標とのＹサイズのズレ
        /// </summary>
        private static int[][] menuListData =
        {
			new int[] {51,  24,   0,  80,  80, 0, 0, 0, 0},
			new int[] {52,  24,  79,  80,   9, 0, 0, 0, 0},
			new int[] {54,  25, 129,  80,  30, 0, 0, 0, 0},
			new int[] {55,  25, 163,  80,  39, 0, 0, 0, 0},
			new int[] {56,   0, 215, 240,  24, 0, 0, 0, 0},
			new int[] {57, 104,   0,  38,  17, 0, 0, 0, 0},
			new int[] {58, 106,  17,  48,  10, 0, 0, 0, 0},
			new int[] {60, 106, 177,  88,  12, 0, 0, 0, 0},
			new int[] {61, 104, 190,  22,  13, 0, 0, 0, 0},
			new int[] {62, 132, 196,  68,   8, 0, 0, 0, 0},
			new int[] {63, 131, 203,  84,   9, 0, 0, 0, 0},
			new int[] {64, 152,   0,  35,  17, 0, 0, 0, 0},
			new int[] {65, 152,  18,  14,  17, 0, 0, 0, 0},
			new int[] {66, 166,  20,  50,   9, 0, 0, 0, 0},
			new int[] {67, 188,  34,  40,  24, 0, 0, 0, 0},
			new int[] {69, 194, 163,  46,  32, 0, 0, 0, 0},
        };

        /// <summary>
        /// テキスト置き換え処理で使用するリスト２
        /// </summary>
        private static int[][] menuListData2 = 
        {
            new int[] {70,   0,   0, 240, 43, 0, 0, 0, 0},
            new int[] {71,   0,  43, 240, 22, 0, 0, 0, 0},
            new int[] {72,   1,  66, 183, 43, -8, -4, 0, 0},
			new int[] {74,   2, 130,  80, 18, 1, 0, 1, 0},
			new int[] {75,   4, 150,  29, 13, 0, 0, 0, 0},
			new int[] {77, 127, 108,  17, 13, 0, 0, 0, 0},
			new int[] {79,  32, 149,  14, 18, 0, 0, 0, 0},
			new int[] {80,  49, 149,  95, 16, 0, 0, 0, 0},
			new int[] {81,  70, 167,  49, 16, 0, 0, 0, 0},
			new int[] {84, 120, 166,  69, 16, -1, 0, 1, 0},
			new int[] {85, 170, 108,  13, 13, 0, 0, 0, 0},
			new int[] {86, 183,  65,  46, 54, 0, 0, 0, 0},
			new int[] {87, 177, 122,  63, 35, 0, -7, 0, 0},
        };

        /// <summary>
        /// テキスト置き換え処理で使用するリスト３
        /// </summary>
        private static int[][] menuListData3 = 
        {
            new int[] {88,   0,   0, 197, 17, 0, 0, 0, 0},
            new int[] {89,   0,  17, 197, 20, 0, 0, 0, 0},
            new int[] {91,  91,  39, 100, 10, 0, 0, 0, 0},
            new int[] {92,  60,  51, 178, 41, 0, 0, 0, 0},
            new int[] {94,   1, 125,  25,100, -2, -2, 0, 0},
            new int[] {95,  29, 123,  27, 12, 0, 0, 0, 0},

            new int[] {97,  59, 114,  69, 17, 0, 0, 0, 0},
			new int[] {99,  58, 144,  51, 34, 0, 0, 0, 0},
            new int[] {100, 58, 178,  70, 19, 0, 0, 0, 0},
            new int[] {101,129, 113,  16, 18, 0, 0, 0, 0},
            new int[] {102,146, 114,  16, 18, -3, -3, 0, 0},
            new int[] {103,114, 131,  47, 12, 0, -3, 0, 0},
            
            new int[] {104,111, 147,  38, 14, -12, -5, 0, 0},
            new int[] {105,110, 161,  44, 11, 0, 0, 0, 0},
            new int[] {106,162, 114,  54, 54, -13, -6, 0, 0},
        };

        /// <summary>
        /// テキスト置き換え処理で使用するリスト
        /// </summary>
        private static int[][] commonListData = 
        {
            new int[] {107,   1,  21,   8,  8, 0, -4, 0, 0},
        };

        /// <summary>
        /// Rows use the same nine-column layout as the menu tables; checkReplaceImage reads this
        /// table only when Language.English() is true and a row has already matched, and it
        /// substitutes the row whose first column equals the matched ID.
        /// </summary>
        private static int[][] overRideEnglish = 
        {
        };
        /// <summary>
        /// DebugＳｃａｌｅ数値反定用
        /// </summary>
        private static bool[] debugScaleChange = new bool[200];
        /// <summary>
        /// Init uses each value here as an index into the 200-entry debugScaleChange array, so
        /// every value must lie between 0 and 199 or Init throws IndexOutOfRangeException.
        /// </summary>
        private static int[] debugCheck = new int[]
        {
        };

        /// <summary>
        /// Sets the cull area from the current game size and raises the debug flags listed in
        /// debugCheck; GameView must already have its size when this runs.
        /// </summary>
        public static void Init()
        {
            // The area starts at -240,-240 and its w and h hold twice the game size. The cull
            // tests compare the right and bottom edges against w and h directly, so for a 240 by
            // 480 game an image is drawn when it overlaps x from -240 to 480 and y from -240 to
            // 960.
            drawAreaRect = new Rectangle(-240, -240, surface.GameView.GetInstance().GetGameWidth() * 2, surface.GameView.GetInstance().GetGameHeight() * 2);
            for (int i = 0; i < debugCheck.Length; ++i)
            {
                debugScaleChange[debugCheck[i]] = true;
            }

        }

        /// <summary>
        /// ドローモード設定
        /// </summary>
        /// <param name="src">転送元の割合（0～100）</param>
        /// <param name="dst">転送先の割合（0～100）</param>
        /// <param name="var_operator">演算子</param>
        public static void SetRenderMode2(this Graphics g, int var_operator, int src, int dst)
        {
            // Clamping to 0..100 first keeps the scaled result inside 0..255.
            if (src < 0)
            {
                src = 0;
            }
            if (100 < src)
            {
                src = 100;
            }
            if (dst < 0)
            {
                dst = 0;
            }
            if (100 < dst)
            {
                dst = 100;
            }
            // The percentage becomes a 0..255 value by integer arithmetic that truncates: 50 gives
            // 25500*50/10000 = 127, 100 gives 255, and 150 is first clamped to 100, so it also
            // gives 255.
            src = (25500 * src / 10000);
            dst = (25500 * dst / 10000);
            if (255 < src)
            {
                src = 255;
            }
            if (255 < dst)
            {
                dst = 255;
            }
			// The operator is passed through unchanged; only the two ratios are converted.
			g.SetRenderMode(var_operator, src, dst);
        }

        /// <summary>
        /// アンカーつき文字ドロー
        /// </summary>
        /// <param name="str">ドローする文字</param>
        /// <param name="offSet_x">Ｘオフセット数</param>
        /// <param name="offSet_y">Ｙオフセット数</param>
        /// <param name="drawArea_w">ドローする範囲の幅</param>
        /// <param name="drawArea_h">ドローする範囲の高さ</param>
        /// <param name="anchor">アンカー</param>
        /// <returns>文字を描いた座標　X座標、Y座標</returns>
        public static int[] DrawAnchorString(this Graphics g, TextFormat lf, string str, int offSet_x, int offSet_y, int drawArea_w, int drawArea_h, int anchor)
        {
			// Width and height come from the font set at this moment, so SetFontSize must run
			// before this call for the layout to fit the drawn text. The returned position does
			// not include the draw offset or font offset that DrawStringEx adds.
			int[] pos = GetAnchorPos(g.GetFont(null).StringWidth(str), g.GetFont(null).GetHeight(), offSet_x, offSet_y, drawArea_w, drawArea_h, anchor);
			// GetAnchorPos has already used the anchor flags, so DrawStringEx always receives 1
			// here.
			DrawStringEx(g, lf, str, pos[0], pos[1], 1);
            return pos;
        }

        public static int[] DrawAnchorString(this Graphics g, string str, int offSet_x, int offSet_y, int drawArea_w, int drawArea_h, int anchor)
        {
            // Same as the overload above with no TextFormat.
            return DrawAnchorString(g, null, str, offSet_x, offSet_y, drawArea_w, drawArea_h, anchor);
        }

        /// <summary>
        /// アンカーつき文字ドロー
        /// </summary>
        /// <param name="str">ドローする文字</param>
        /// <param name="x">Ｘの座標</param>
        /// <param name="y">Ｙの座標</param>
        /// <param name="anchor">アンカー</param>
        public static void DrawAnchorString(this Graphics g, string str, int x, int y, int anchor)
        {
            // Only horizontal flags are read; the vertical shift stays 0.
            int x_add = 0;
            int y_add = 0;

            // 横に対して何か指定があれば
            if ((anchor & 2) != 0)
            {
                // Flag 2 shifts left by half the string width, then flags 1 and 4 are tested and
                // overwrite it, so 4 wins over 1 and 1 wins over 2. For a 60-pixel string, anchor
                // 2 gives -30, 2|1 gives 0 and 2|4 gives -60.
                x_add = (-g.GetFont(null).StringWidth(str) / 2);
            }
            if ((anchor & 1) != 0)
            {
                x_add = 0;
            }
            if ((anchor & 4) != 0)
            {
                x_add = -g.GetFont(null).StringWidth(str);
            }

			// DrawStringEx then adds the draw offset and fontOffset_.
			DrawStringEx(g, str, (x_add + x), (y_add + y), 1);
        }

        /// <summary>
        /// フォントサイズの設定
        /// </summary>
        /// <param name="size">フォントサイズ</param>
        public static void SetFontSize(this Graphics g, int size)
        {
            Font font = g.GetFont(null);
            // The same Font object is resized and set back on g, so the new size takes effect for
            // later string measuring and drawing.
            font.SetSize(size, true);
            g.SetFont(font);
            // The offset is recomputed for the new size and added to y in DrawStringEx and
            // DrawStringBoldEx: size 12 gives -11 in Japanese and -12 otherwise. It is static, so
            // it applies to every Graphics object, not only g.
            fontOffset_ = -size + 1 - ((Language.Japanese()) ? 0 : 1);
        }

        /// <summary>
		/// 現在のフォントのオフセットを取得
        /// </summary>
        public static int GetFontOffset(this Graphics g)
        {
            // Reflects the size of the last SetFontSize call, or the default of 12 if SetFontSize
            // has not run.
            return fontOffset_;
        }

		/// <summary>
		/// Adds the draw offset to both axes and fontOffset_ to y, after convEngStr turns
		/// &lt;br&gt; into newlines for non-Japanese text.
		/// </summary>
		public static void DrawStringEx(this Graphics g, TextFormat lf, string str, int clipX, int clipY, int anchor = 1)
		{
			g.DrawString(convEngStr(str), clipX + drawOffsetPos_x, clipY + fontOffset_ + drawOffsetPos_y, anchor);
		}
		
        public static void DrawStringEx(this Graphics g, string str, int clipX, int clipY, int anchor = 1)
        {
			// Same with no TextFormat.
			DrawStringEx(g, null, str, clipX, clipY, anchor);
        }

		public static void DrawStringBoldEx(this Graphics g, TextFormat lf, string str, int x, int y, int col1, int col2, int anchor = 1)
		{
			// col1 becomes the current colour and stays so after the call; col2 is handed to
			// DrawStringBold along with the same offsets as DrawStringEx.
			g.SetColor(col1);
			g.DrawStringBold(lf, convEngStr(str), x + drawOffsetPos_x, y + fontOffset_ + drawOffsetPos_y, col2, anchor);
		}

		public static void DrawStringBoldEx(this Graphics g, string str, int x, int y, int col1, int col2, int anchor = 1)
        {
			DrawStringBoldEx(g, null, str, x, y, col1, col2, anchor);
        }

        /// <summary>
        /// イメージをドロー
        /// </summary>
        /// <param name="clipX">Ｘの座標</param>
        /// <param name="clipY">Ｙの座標</param>
        public static void DrawImageEx(this Graphics g, Image img, int clipX, int clipY)
        {
			// Uses the whole image as the source rectangle; it still goes through the replacement
			// lookup and the cull test, and the bool result is dropped.
			DrawImageEx(g, img, clipX, clipY, 0, 0, img.GetWidth(), img.GetHeight());
        }

        /// <summary>
        /// 矩形でサイズ指定したイメージをドロー
        /// </summary>
        /// <param name="clipX">Ｘの座標</param>
        /// <param name="clipY">Ｙの座標</param>
        /// <param name="U">クリップされる左上のＸ座標</param>
        /// <param name="V">クリップされる左上のＹ座標</param>
        /// <param name="Width">クリップされる幅</param>
        /// <param name="Height">クリップされる高さ</param>
        public static bool DrawImageEx(this Graphics g, Image img, int clipX, int clipY, int U, int V, int Width, int Height)
        {
            // drawOffsetPos_xドローオフセットＸを渡したＸ
            int x = clipX + drawOffsetPos_x;
            // drawOffsetPos_yドローオフセットＹを渡したＹ
            int y = clipY + drawOffsetPos_y;
            // Stays false when the cull test skips the draw, letting callers tell whether anything
            // was drawn.
            bool isPrint = false;

            // The lookup uses the source U,V before any offset, so it matches positions on the
            // original sheet.
            int[] rep = checkReplaceImage(img, U, V, Width, Height);
            if (rep != null)
            {
                // The replacement image comes from AppData's common image set by the ID in column
                // 0.
                Image img2 = global::main.AppData.GetInstance().commonImg.GetImg(rep[REP_IMG_ID]);
                // U and V become relative to the matched region's top-left and are clamped at 0 if
                // they fall before it.
                U -= rep[REP_IMG_OFSX];
                V -= rep[REP_IMG_OFSY];
                if (U < 0) U = 0;
                if (V < 0) V = 0;
                // Scale factors map the region's size on the old sheet to the replacement's real
                // size. For example, with row 72 of menuListData2 (region 1,66 size 183x43) and
                // source U=10,V=70,W=50,H=20, a 366x43 replacement gives size_w 2.0 and size_h
                // 1.0.
                float size_w = img2.GetWidth() / (float)(rep[REP_IMG_WITDH]);
                float size_h = img2.GetHeight() / (float)(rep[REP_IMG_HEIGHT]);
                // Sizes within 2 pixels of the table value count as an exact fit, so slight
                // differences do not rescale.
                if (Math.Abs(img2.GetWidth() - rep[REP_IMG_WITDH]) <= 2) size_w = 1.0f;
                if (Math.Abs(img2.GetHeight() - rep[REP_IMG_HEIGHT]) <= 2) size_h = 1.0f;
                if (size_w < 0.0f) size_w = 0.0f;
                if (size_h < 0.0f) size_h = 0.0f;
                // Continuing the example: U=(10-1)*2=18, V=70-66=4, Width=100, Height=20, all
                // truncated toward zero.
                U = (int)(U * size_w);
                V = (int)(V * size_h);
                Width = (int)(Width * size_w);
                Height = (int)(Height * size_h);
                // The correction columns then shift the destination and widen the source; for row
                // 72 that is x-8 and y-4 with no size change.
                x += rep[REP_CORR_U];
                y += rep[REP_CORR_V];
                Width += rep[REP_CORR_WITDH];
                Height += rep[REP_CORR_HEIGHT];
                img = img2;
            }

            // 描画エリア内にあるときだけ描画
            if (drawAreaRect.x < x + Width && x < drawAreaRect.w
                    && drawAreaRect.y < y + Height && y < drawAreaRect.h)
            {
                // The draw happens only when the rectangle overlaps the cull area, with x and y
                // measured against drawAreaRect.x and .y and against .w and .h as right and bottom
                // edges.
                isPrint = true;
                g.DrawImage(img, x, y, U, V, Width, Height);
                // Counts only images actually drawn.
                drawImgCount_++;
            }
            return isPrint;
        }

        public static void DrawImageEx(this Graphics g, Image img, int clipX, int clipY, int[] uvwh)
        {
            // uvwh must have at least four elements in the order U, V, Width, Height.
            DrawImageEx(g, img, clipX, clipY, uvwh[0], uvwh[1], uvwh[2], uvwh[3]);
        }

        /// <summary>
        /// スプライトをドロー
        /// </summary>
        /// <param name="offx">Ｘオフセット</param>
        /// <param name="offy">Ｙオフセット</param>
        public static void DrawImageEx(this Graphics g, Image[] img, MySprite[] sp, int offx, int offy)
        {
            // Each sprite's imageID indexes img, so img must cover every ID used by sp; the
            // per-sprite result is dropped.
            for (int i = 0; i < sp.Length; ++i)
            {
                DrawImageEx(g, img[sp[i].imageID], sp[i], offx, offy);
            }
        }

        /// <summary>
        /// スプライトをドロー
        /// </summary>
        /// <param name="img">イメージ</param>
        /// <param name="sp">スプライト</param>
        /// <param name="offx">Ｘオフセット</param>
        /// <param name="offy">Ｙオフセット</param>
        public static void DrawImageEx(this Graphics g, Image img, MySprite sp, int offx, int offy)
        {
            // The sprite's x,y are added to the caller's offset and its u,v,w,h select the source
            // rectangle.
            DrawImageEx(g, img, offx + sp.x, offy + sp.y, sp.u, sp.v, sp.w, sp.h);
        }

        /// <summary>
        /// 四角線ドロー
        /// </summary>
        /// <param name="x">Ｘポジション</param>
        /// <param name="y">Ｙポジション</param>
        /// <param name="w">幅</param>
        /// <param name="h">高さ</param>
		public static void DrawRectEx(this Graphics g, int x, int y, int w, int h)
        {
            // The draw offset is added but, unlike FillRectEx, there is no cull test, so the
            // outline is always drawn.
            x += drawOffsetPos_x;
            y += drawOffsetPos_y;
            g.DrawRect(x, y, w, h);
        }

        /// <summary>
        /// 四角塗りドロー
        /// </summary>
        /// <param name="x">Ｘポジション</param>
        /// <param name="y">Ｙポジション</param>
        /// <param name="w">幅</param>
        /// <param name="h">高さ</param>
		public static void FillRectEx(this Graphics g, int x, int y, int w, int h)
        {
            x += drawOffsetPos_x;
            y += drawOffsetPos_y;
            if (drawAreaRect.x < x + w && x < drawAreaRect.w
                    && drawAreaRect.y < y + h && y < drawAreaRect.h)
            {
                // Uses the current colour; nothing is drawn if the rectangle lies outside the cull
                // area.
                g.FillRect(x, y, w, h);
            }
        }

        /// <summary>
        /// 四角塗りドロー
        /// </summary>
        /// <param name="x">Ｘポジション</param>
        /// <param name="y">Ｙポジション</param>
        /// <param name="w">幅</param>
        /// <param name="h">高さ</param>
		public static void FillRectEx(this Graphics g, int x, int y, int w, int h, int cr, int cg, int cb)
        {
            x += drawOffsetPos_x;
            y += drawOffsetPos_y;
            if (drawAreaRect.x < x + w && x < drawAreaRect.w
                    && drawAreaRect.y < y + h && y < drawAreaRect.h)
            {
                // The colour is set only inside the cull test, so a skipped call leaves the
                // current colour as it was.
                g.SetColor(cr, cg, cb);
                g.FillRect(x, y, w, h);
            }
        }

        /// <summary>
        /// クリップ設定
        /// </summary>
        /// <param name="x">Ｘポジション</param>
        /// <param name="y">Ｙポジション</param>
        /// <param name="w">幅</param>
        /// <param name="h">高さ</param>
        public static void SetClipEx(this Graphics g, int x, int y, int w, int h)
        {
            x += drawOffsetPos_x;
            y += drawOffsetPos_y;
            // Clipping is switched on before the offset region is set; ClearClipEx turns it off
            // again.
            g.SetClipEnable(true);
			g.SetClip(x, y, w, h);
        }

        /// <summary>
        /// クリップ設定
        /// </summary>
        /// <param name="x">Ｘポジション</param>
        /// <param name="y">Ｙポジション</param>
        /// <param name="w">幅</param>
        /// <param name="h">高さ</param>
        public static void SetImageClipEx(this Graphics g, int x, int y, int w, int h)
        {
            x += drawOffsetPos_x;
            y += drawOffsetPos_y;
			// Unlike SetClipEx this does not switch clipping on or off; only ClearImageClipEx
			// undoes it.
			g.SetImageClip(x, y, w, h);
        }

        /// <summary>
        /// クリップを解除
        /// </summary>
        public static void ClearClipEx(this Graphics g)
        {
			// Clears the region first and then switches clipping off, the reverse of SetClipEx.
			g.ClearClip();
            g.SetClipEnable(false);
        }

        /// <summary>
        /// イメージクリップを解除
        /// </summary>
        public static void ClearImageClipEx(this Graphics g)
        {
            g.ClearImageClip();
        }

        public static void DrawLineEx(this Graphics g, int start_x, int start_y, int end_x, int end_y)
        {
            // Both endpoints get the draw offset; the width is always 1.
            g.DrawLine(start_x + drawOffsetPos_x, start_y + drawOffsetPos_y, end_x + drawOffsetPos_x, end_y + drawOffsetPos_y, 1f);
        }

        public static void DrawLineEx(this Graphics g, Line line)
        {
            // Same as above, reading both endpoints from the Line object.
            g.DrawLine(line.startPos.x + drawOffsetPos_x, line.startPos.y + drawOffsetPos_y, line.endPos.x + drawOffsetPos_x, line.endPos.y + drawOffsetPos_y, 1f);
        }

        /// <summary>
        /// 角の丸い矩形を描く
        /// </summary>
        /// <param name="x">Ｘポジション</param>
        /// <param name="y">Ｙポジション</param>
        /// <param name="w">幅</param>
        /// <param name="h">高さ</param>
        /// <param name="r">角の半径</param>
		public static void DrawArcRect(this Graphics g, int x, int y, int w, int h, int r)
        {
            // The offset is added once, so every edge and arc below shares it.
            x += drawOffsetPos_x;
            y += drawOffsetPos_y;
            // Each straight side is shortened by r at both ends to leave room for the corners; for
            // x=0,y=0,w=100,h=40,r=8 the left side runs from y 8 to 32 and the top from x 8 to 92.
            g.DrawLine(x, y + r, (x), (y + h - r), 1f);
            g.DrawLine((x + w), (y + r), (x + w), (y + h - r), 1f);
            g.DrawLine((x + r), (y), (x + w - r), (y), 1f);
            g.DrawLine((x + r), (y + h), (x + w - r), (y + h), 1f);

            // Each corner arc sits in a 2r square at its corner and sweeps 90 degrees from a
            // different start angle; in the example the top-left arc uses the box 0,0,16,16
            // starting at 90.
            g.DrawArc(x, y + 0, r * 2, r * 2, 90f, 90f, 1f);
			g.DrawArc(x, y + h - r * 2, r * 2, r * 2, 180f, 90f, 1f);
			g.DrawArc(x + w - r * 2, y + 0, r * 2, r * 2, 0f, 90f, 1f);
			g.DrawArc(x + w - r * 2, y + h - r * 2, r * 2, r * 2, 270f, 90f, 1f);
        }

        public static void IsLock(this Graphics g)
        {

        }

        public static void Unlock(this Graphics g, bool flag)
        {

        }

        /// <summary>
        /// 文字列カーソルがあたっている場所を取得
        /// </summary>
        public static int[] GetFillStrArea(this Graphics g)
        {
            // Returns the shared array itself, so the next FillString call overwrites values a
            // caller still holds.
            return fillStrArea;
        }

        /// <summary>
        /// 文字列を塗る
        /// </summary>
        /// <param name="str">文字列</param>
        /// <param name="x">Ｘポジション</param>
        /// <param name="y">Ｙポジション</param>
        /// <param name="strColor">文字列の色</param>
        /// <param name="fill">塗り</param>
        /// <param name="fillColor">塗りの色</param>
        public static void FillString(this Graphics g, string str, int x, int y, int strColor, bool fill, int fillColor)
        {
            // Defaults to anchor 1 and no size correction.
            FillString(g, str, x, y, strColor, fill, fillColor, 1, 0, 0);
        }

        /// <summary>
        /// 文字列を塗る
        /// </summary>
        /// <param name="str">文字列</param>
        /// <param name="x">Ｘポジション</param>
        /// <param name="y">Ｙポジション</param>
        /// <param name="strColor">文字列の色</param>
        /// <param name="fill">塗り</param>
        /// <param name="fillColor">塗りの色</param>
        /// <param name="anchor">アンカー</param>
        /// <param name="re_w">幅補正</param>
        /// <param name="re_h">高さ補正</param>
        public static void FillString(this Graphics g, string str, int x, int y, int strColor, bool fill, int fillColor, int anchor, int re_w, int re_h)
        {
            // Width and height come from the font set at this moment.
            int width = g.GetFont(null).StringWidth(str);
            int height = g.GetFont(null).GetHeight();

            int x_add = 0;
            int y_add = 0;

            // 横に対して何か指定があれば
            if ((anchor & 2) != 0)
            {
                // Same precedence as DrawAnchorString: flag 4 overrides 1, and 1 overrides 2.
                x_add = (-g.GetFont(null).StringWidth(str) / 2);
            }
            if ((anchor & 1) != 0)
            {
                x_add = 0;
            }
            if ((anchor & 4) != 0)
            {
                x_add = -width;
            }

            // The box is stored before any draw offset is applied. For a 40x12 string at 100,50
            // with anchor 2 and no correction, x_add is -20 and the area is 78, 38, 44, 14.
            fillStrArea[0] = ((x - 2 - re_w) + x_add);
            fillStrArea[1] = ((y - height - re_h) + y_add);
            fillStrArea[2] = (width + 4 + (re_w * 2));
            fillStrArea[3] = (height + 2 + (re_h * 2));

            if (fill)
            {
				// The fill is drawn before the text so the text sits on top; FillRect here is the
				// GraphicsEx version, so it adds the draw offset and skips boxes outside the cull
				// area.
				SetColor(g, fillColor);
				FillRect(g, (x - 2 - re_w) + x_add, (y - height - re_h) + y_add, width + 4 + (re_w * 2), height + 2 + (re_h * 2));
            }
			// The current colour is left as strColor after the call.
			SetColor(g, strColor);
			DrawStringEx(g, str, x + x_add, y + y_add, 1);
        }

        /// <summary>
        /// 基本色を設定（R、G、B）
        /// </summary>
        /// <param name="r">Ｒ</param>
        /// <param name="g">Ｇ</param>
        /// <param name="b">Ｂ</param>
        public static void SetColor(this Graphics _g, int r, int g, int b)
        {
            // Here g is the green component; the Graphics object is _g.
            int color = Graphics.GetColorOfRGB(r, g, b);
            _g.SetColor(color);
        }

        /// <summary>
        /// 基本色を設定（int）
        /// </summary>
        /// <param name="color">int型colorコード</param>
        public static void SetColor(this Graphics g, int color)
        {
            g.SetColor(color);
        }

        /// <summary>
        /// 四角塗りドロー
        /// </summary>
        /// <param name="x">Ｘポジション</param>
        /// <param name="y">Ｙポジション</param>
        /// <param name="w">幅</param>
        /// <param name="h">高さ</param>
		public static void FillRect(this Graphics g, int x, int y, int w, int h)
        {
			// Goes through FillRectEx, so the draw offset and cull test apply.
			FillRectEx(g, x, y, w, h);
        }

        /// <summary>
        /// 四角塗りドロー
        /// </summary>
        /// <param name="x">Ｘポジション</param>
        /// <param name="y">Ｙポジション</param>
        /// <param name="w">幅</param>
        /// <param name="h">高さ</param>
		public static void FillRect(this Graphics g, int x, int y, int w, int h, int cr, int cg, int cb)
        {
            x += drawOffsetPos_x;
            y += drawOffsetPos_y;
            if (drawAreaRect.x < x + w && x < drawAreaRect.w
                    && drawAreaRect.y < y + h && y < drawAreaRect.h)
            {
                // As in FillRectEx, the colour changes only when the rectangle is drawn.
                SetColor(g, cr, cg, cb);
                g.FillRect(x, y, w, h);
            }
        }

        /// <summary>
        /// 文字列ドロー
        /// </summary>
        /// <param name="str">ドローする文字列</param>
        /// <param name="x">Ｘポジション</param>
        /// <param name="y">Ｙポジション</param>
        public static void DrawShadowString(this Graphics g, string str, int x, int y)
        {
			// White text with a black shadow.
			DrawShadowString(g, str, x, y, DEFAULT_COLOR_WHITE, DEFAULT_COLOR_BLACK);
        }

        /// <summary>
        /// 文字列ドロー
        /// </summary>
        /// <param name="str">ドローする文字列</param>
        /// <param name="x">Ｘポジション</param>
        /// <param name="y">Ｙポジション</param>
        /// <param name="color1">文字列の色</param>
        /// <param name="color2">影の色</param>
        public static void DrawShadowString(this Graphics g, string str, int x, int y, int color1, int color2)
        {
            // The shadow goes first, one pixel right and down, so the main text drawn after it
            // covers it; the current colour ends as color1.
            g.SetColor(color2);

			DrawStringEx(g, str, x + 1, y + 1, 1);

            g.SetColor(color1);

			DrawStringEx(g, str, x, y, 1);
        }

        /// <summary>
        /// ドローオフセットポジションを指定
        /// </summary>
        public static void SetOffsetPos(int x, int y)
        {
            // Replaces both offsets, discarding any earlier AddOffSet or camera offset.
            drawOffsetPos_x = x;
            drawOffsetPos_y = y;
        }

        /// <summary>
        /// ドローオフセットポジション変更
        /// </summary>
        public static void AddOffSet(int addx, int addy)
        {
            // Adds to the current offset with no limit, so paired calls with opposite values are
            // needed to return to the earlier offset.
            drawOffsetPos_x += addx;
            drawOffsetPos_y += addy;
        }

        /// <summary>
        /// ドローオフセットポジション取得
        /// </summary>
        public static int[] GetOffSetPos()
        {
            // A new array each call, so changing it does not move the offset.
            return new int[] { drawOffsetPos_x, drawOffsetPos_y };
        }

        /// <summary>
        /// ドローオフセットポジション
        /// Ｘを取得
        /// </summary>
        public static int GetOffSetPosX()
        {
            return drawOffsetPos_x;
        }

        /// <summary>
        /// ドローオフセットポジション
        /// Ｙを取得
        /// </summary>
        public static int GetOffSetPosY()
        {
            return drawOffsetPos_y;
        }

       /// <summary>
        /// アンカーにそったXYの座標を取得
        /// </summary>
        /// <param name="object_w">オブジェクトの幅</param>
        /// <param name="object_h">オブジェクトの高さ</param>
        /// <param name="offSet_x">Ｘオフセット数</param>
        /// <param name="offSet_y">Ｙオフセット数</param>
        /// <param name="drawArea_w">ドローする範囲の幅</param>
        /// <param name="drawArea_h">ドローする範囲の高さ</param>
        /// <param name="anchor">アンカー</param>
        /// <returns>座標　X座標、Y座標</returns>
        public static int[] GetAnchorPos(int object_w, int object_h, int offSet_x, int offSet_y, int drawArea_w, int drawArea_h, int anchor)
        {
            // With no flags both coordinates start at 0, the left and top of the area.
            int[] pos = new int[2];
            // 中央の指定があれば
            if ((anchor & 2) != 0)
            {
                // Later tests override earlier ones per axis: 2 centres both, 256 and 512 centre
                // one axis, then 16 and 64 set y to top or bottom, and 1 and 4 set x to left or
                // right. For a 40x10 object in a 240x100 area, anchor 2|64 gives x 100 and y 90.
                pos[0] = (drawArea_w - object_w) / 2;
                pos[1] = (drawArea_h - object_h) / 2;
            }

            // 横に対して何か指定があれば
            if ((anchor & ANCHOR_WIDTH_CENTER) != 0)
            {
                pos[0] = (drawArea_w - object_w) / 2;
            }
            // 縦に対して何か指定があれば
            if ((anchor & ANCHOR_HEIGHT_CENTER) != 0)
            {
                // Integer division truncates, and an object larger than the area gives a negative
                // position, e.g. 250 wide in 240 gives -5.
                pos[1] = (drawArea_h - object_h) / 2;
            }

            if ((anchor & 16) != 0)
            {
                pos[1] = 0;
            }
            if ((anchor & 64) != 0)
            {
                pos[1] = (drawArea_h - object_h);
            }

            if ((anchor & 1) != 0)
            {
                pos[0] = 0;
            }
            if ((anchor & 4) != 0)
            {
                pos[0] = (drawArea_w - object_w);
            }
            // Offsets are added last, so they apply on top of every anchor choice.
            pos[0] += offSet_x;
            pos[1] += offSet_y;

            return pos;
        }

        /// <summary>
        /// カメラをセンターに設定
        /// </summary>
        public static bool CenterCamera(Vector2D cameraPos, Vector2D var_object, int drawArea_w, int drawArea_h, int nearRate, int margin)
        {
            bool isCenter_x = false;
            bool isCenter_y = false;
            // The view size is divided by scale_ as a percentage: with scale_ 200 a 240-wide area
            // becomes 120. A scale_ of 0 makes the float divisor zero.
            drawArea_w = (int)(drawArea_w / (float)(global::main.AppData.GetInstance().scale_ / (float)100));
            drawArea_h = (int)(drawArea_h / (float)(global::main.AppData.GetInstance().scale_ / (float)100));

            // センター位置
            int centDrawArea_w = drawArea_w * 4096 / 2;
            int centDrawArea_h = drawArea_h * 4096 / 2;

            // object_x/y is the camera position that would put the target in the middle of the
            // view.
            int object_x = var_object.x - centDrawArea_w;
            int object_y = var_object.y - centDrawArea_h;

            // A nearRate of 100 or less snaps the camera straight there and reports both axes
            // centred.
            if (nearRate <= 100)
            {
                cameraPos.x = object_x;
                cameraPos.y = object_y;
                isCenter_x = true;
                isCenter_y = true;
            }
            else
            {
                // ｘ
                int dir = ((var_object.x - cameraPos.x) * 100);
                // Both branches below give dir = (object.x - camera.x - half view width) * 100,
                // the signed distance to the centred position scaled by 100. The distance must
                // stay within about ±21,474,836 for this int product to fit.
                centDrawArea_w *= 100;
                if (centDrawArea_w < dir)
                {
                    dir -= centDrawArea_w;
                }
                else
                {
                    dir = -(centDrawArea_w - dir);
                }
                // Movement happens only while the distance exceeds margin*4096; inside that band
                // the axis counts as centred.
                if (margin * 4096 < JMath.Abs(dir / 100))
                {
                    if (dir / nearRate != 0)
                    {
                        // The camera moves 100/nearRate of the distance each call: with a distance
                        // of 8192 and nearRate 200, dir is 819200 and the step is 4096, half the
                        // gap.
                        dir /= nearRate;
                        cameraPos.x += dir;
                    }
                    else
                    {
                        // When dir/nearRate truncates to 0, |dir| is below nearRate, and the loop
                        // stops at the first i equal to |dir|, so the camera steps by one unit
                        // toward the target.
                        for (int i = nearRate - 1; i > 0; --i)
                        {
                            if ((dir / i) != 0)
                            {
                                dir /= i;
                                break;
                            }
                        }
                        cameraPos.x += dir;
                    }
                }
                else
                {
                    isCenter_x = true;
                }

                // ｙ
                dir = ((var_object.y - cameraPos.y) * 100);
                centDrawArea_h *= 100;
                if (centDrawArea_h < dir)
                {
                    dir -= centDrawArea_h;
                }
                else
                {
                    dir = -(centDrawArea_h - dir);
                }
                if (margin * 4096 < JMath.Abs(dir / 100))
                {
                    if (dir / nearRate != 0)
                    {
                        dir /= nearRate;
                        cameraPos.y += dir;
                    }
                    else
                    {
                        for (int i = nearRate - 1; i > 0; --i)
                        {
                            if ((dir / i) != 0)
                            {
                                dir /= i;
                                break;
                            }
                        }
                        cameraPos.y += dir;
                    }
                }
                else
                {
                    isCenter_y = true;
                }
            }

            // Min bounds are applied before max, so when the view is wider than the allowed range
            // the max clamp decides the final value; a clamped axis also counts as centred.
            if (minCameraArea_ != null)
            {
                if (cameraPos.x < minCameraArea_.x)
                {
                    cameraPos.x = minCameraArea_.x;
                    isCenter_x = true;
                }


                if (cameraPos.y < minCameraArea_.y)
                {
                    cameraPos.y = minCameraArea_.y;
                    isCenter_y = true;
                }
            }

            if (maxCameraArea_ != null)
            {
                // The max clamp keeps the camera's far edge, position plus view size times 4096,
                // at or below the bound.
                if (maxCameraArea_.x < cameraPos.x + drawArea_w * 4096)
                {
                    cameraPos.x = maxCameraArea_.x - (drawArea_w * 4096);
                    isCenter_x = true;
                }
                if (maxCameraArea_.y < cameraPos.y + drawArea_h * 4096)
                {
                    cameraPos.y = maxCameraArea_.y - (drawArea_h * 4096);
                    isCenter_y = true;
                }
            }
            // True only when both axes are within the margin or clamped.
            return (isCenter_x && isCenter_y);
        }

        /// <summary>
        /// カメラ位置を設定する
        /// </summary>
        /// <param name="camera">カメラ位置までの座標</param>
        public static void SetCamera(Vector2D camera)
        {
            // Stores the position divided by 4096, truncated toward zero, as the value UseCamera
            // turns into the draw offset.
            cameraPos_.x = camera.x / 4096;
            cameraPos_.y = camera.y / 4096;
        }

        /// <summary>
        /// カメラ位置干渉 
        /// </summary>
        /// <param name="x">カメラＸ位置</param> 
        /// <param name="y">カメラＹ位置</param> 
        public static void SetCameraDrag(int x, int y)
        {
            // The drag range ends 240*4096 before the max bound on both axes.
            int offsetX = 240 * 4096;
            int offsetY = 240 * 4096;
            int tempX, tempY;
            //横
            tempX = x;
            // Both bounds must have been set by SetCameraMinMaxArea, or these reads throw
            // NullReferenceException.
            if (tempX > maxCameraArea_.x - offsetX)
            {
                tempX = maxCameraArea_.x - offsetX;
            }
            // The min clamp runs last, so it wins when max minus 240*4096 is below min.
            if (tempX < minCameraArea_.x)
            {
                tempX = minCameraArea_.x;
            }
            //縦
            tempY = y;
            if (tempY > maxCameraArea_.y - offsetY)
            {
                tempY = maxCameraArea_.y - offsetY;
            }
            if (tempY < minCameraArea_.y)
            {
                tempY = minCameraArea_.y;
            }
            // As in SetCamera, stored divided by 4096.
            cameraPos_.SetPos(tempX / 4096, tempY / 4096);
        }
        /// <summary>
        /// カメラ位置を取得
        /// </summary>
        public static int[] GetCamera()
        {
            // A new array each call, copied from the stored position.
            return new int[] { cameraPos_.x, cameraPos_.y };
        }

        /// <summary>
        /// カメラ位置でドローを行う
        /// </summary>
        public static void UseCamera()
        {
            // Negating the camera position shifts every later Ex draw so world coordinates appear
            // relative to the camera.
            SetOffsetPos(-cameraPos_.x, -cameraPos_.y);
        }

        /// <summary>
        /// カメラを使用しない
        /// </summary>
        public static void UnuseCamera()
        {
            // Zeroes the offset entirely, which also drops any offset set with SetOffsetPos or
            // AddOffSet.
            SetOffsetPos(0, 0);
        }

        /// <summary>
        /// カメラの最小値と最大値をセット
        /// </summary>
        /// <param name="minx">最小値のＸの座標</param>
        /// <param name="miny">最小値のＹの座標</param>
        /// <param name="maxx">最大値のＸの座標</param>
        /// <param name="maxy">最大値のＹの座標</param>
        public static void SetCameraMinMaxArea(int minx, int miny, int maxx, int maxy)
        {
            // The first call creates the bound objects; later calls update the same objects in
            // place. Values are stored times 4096.
            if (minCameraArea_ == null || maxCameraArea_ == null)
            {
                minCameraArea_ = new Vector2D(minx * 4096, miny * 4096);
                maxCameraArea_ = new Vector2D(maxx * 4096, maxy * 4096);
            }
            else
            {
                minCameraArea_.SetPos(minx * 4096, miny * 4096);
                maxCameraArea_.SetPos(maxx * 4096, maxy * 4096);
            }
        }

        /// <summary>
        /// カメラの最小値と最大値を取得
        /// </summary>
        public static int[] GetCameraMinMaxArea()
        {
            // Returns the stored values times 4096; throws NullReferenceException if
            // SetCameraMinMaxArea has not run.
            return new int[]
            {
                minCameraArea_.x,
                minCameraArea_.y,
                maxCameraArea_.x,
                maxCameraArea_.y,
            };
        }

        /// <summary>
        /// 現在のドローオフセット位置Ⅹを取得
        /// </summary>
        /// <returns>ドローオフセット位置Ⅹ</returns>
        public static int getDrawOffsetPosX()
        {
            return drawOffsetPos_x;
        }

        /// <summary>
        /// 現在のドローオフセット位置Ｙを取得
        /// </summary>
        /// <returns>ドローオフセット位置Ｙ</returns>
        public static int getDrawOffsetPosY()
        {
            return drawOffsetPos_y;
        }

        /// <summary>
        /// 画像置き換えチェック用
        /// </summary>
        /// <param name="img">対象の画像</param>
        /// <param name="clipX">クリップＸ座標</param>
        /// <param name="clipY">クリップＹ座標</param>
        /// <param name="witdh">幅</param>
        /// <param name="height">高さ</param>
        /// <returns>置き換えデータ（無ければnull）</returns>
        public static int[] checkReplaceImage(Image img, int clipX, int clipY, int witdh, int height)
        {
            int[] replaceData = null;
            int[][] menuData = null;

            // Only these four exact sheet names have tables; any other image returns null at once.
            if (img.GetName() == "menulist.gif")
            {
                menuData = menuListData;
            }
            else if (img.GetName() == "menulist_2.gif")
            {
                menuData = menuListData2;
            }
            else if (img.GetName() == "menulist_3.gif")
            {
                menuData = menuListData3;
            }
            else if (img.GetName() == "common.gif")
            {
                menuData = commonListData;
            }
            else
            {
                return null;
            }

            // Stays -1 when no row matches, which also skips the English override.
            int repId = -1;
            for (int i = 0; i < menuData.Length; i++)
            {
                // 画像差し替え用のテーブルをチェック
                // クリップ位置が範囲内だったら置き換え開始
                if (clipX >= (menuData[i][1])
                        && clipX < ((menuData[i][1]) + (menuData[i][3]) - 1)
                        && clipY >= (menuData[i][2])
                        && clipY < ((menuData[i][2]) + (menuData[i][4]) - 1))
                {
                    // Only the source top-left is tested, and the first matching row wins. The
                    // upper bound is start+size-1, exclusive, so row 51 (x 24, width 80) matches
                    // clipX 24 to 102 but not 103; the witdh and height arguments do not affect
                    // the match.
                    replaceData = menuData[i];
                    repId = menuData[i][0];
                    break;
                }
            }


            // Without break, the last override row with the same ID is the one kept.
            if (Language.English() && repId != -1)
            {
                for (int i = 0; i < overRideEnglish.Length; ++i)
                {
                    if (repId == overRideEnglish[i][0])
                    {
                        replaceData = overRideEnglish[i];
                    }
                }
            }
            // Returns the table row itself rather than a copy; DrawImageEx only reads it.
            return replaceData;
        }


        /// <summary>
        /// 主に改行コード置き換え処理
        /// </summary>
        /// <param name="str">置き換える対象のテキスト</param>
        /// <returns>置き換え完了テキスト</returns>
        public static string convEngStr(string str)
        {
            //日本語の場合は処理を行わない
            if (Language.Japanese())
            {
                // Japanese text passes through untouched.
                return str;
            }

            // Other languages turn each <br> into a newline; a null str throws here.
            str = str.Replace("<br>", "\n");

            return str;
        }
    }
}
