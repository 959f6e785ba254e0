using System;
using System.Collections.Generic;
using bririlin.unity.graphics;
using bririlin.unity.surface;
using UnityEngine;

namespace bririlin.unity.ui
{
	/// <summary>
	/// 描画コンテキスト.<br/>
	/// 色、クリップ、原点、拡大率、深度の状態を持ち、イメージと図形はメッシュ(MeshManager)へ、
	/// 文字列は描画先イメージの文字列タスクへ積みます。画面用のGraphicsはフレームの終わりに
	/// 積まれた文字列をエンジンへ渡します。
	/// </summary>
	public class Graphics : IDisposable
	{
		// アンカー
		public const int LEFT = 1;
		public const int HCENTER = 2;
		public const int RIGHT = 4;
		public const int TOP = 16;
		public const int VCENTER = 32;
		public const int BOTTOM = 64;

		// 描画演算子
		public const int OP_REPL = 0;
		public const int OP_ADD = 1;

		// 色名
		private static readonly int[] COLOR_NAMES = new int[]
		{
			0x000000, 0x0000FF, 0x00FF00, 0x00FFFF, 0xFF0000, 0xFF00FF, 0xFFFF00, 0xFFFFFF,
			0x808080, 0x000080, 0x008000, 0x008080, 0x800000, 0x800080, 0x808000, 0xC0C0C0
		};

		internal static Graphics current_;
		private static bool autoTextLayout_ = true;

		internal Image render_;
		internal Offscreen offscreen_;
		internal MeshManager[] meshManList_;
		internal int blendMode_;
		internal Color blendColor_ = new Color(1, 1, 1, 1);
		internal bool setFigureClip_;
		internal int cameraDepth_;

		private bool isScreen_;
		private bool isGUI_;
		private bool disposed_;
		private int meshIndex_;
		private int renderQueue_;

		private int color_ = unchecked((int)0xFF000000);
		private Font font_;
		private List<Font> fontStack_ = new List<Font>();

		private int originX_, originY_;
		private List<int[]> originStack_ = new List<int[]>();
		private float scale_ = 100f;
		private float depth_;

		private int[] renderRect_ = new int[] { 0, 0, 0, 0 };
		private bool renderRectEnable_;

		private bool clipEnable_;
		private float[] clip_ = new float[4];		// 画面座標のクリップ(x, y, w, h)
		private int[] clipLocal_ = new int[4];		// 設定時の座標
		private List<float[]> clipStack_ = new List<float[]>();
		private float[] imageClip_;					// 画面座標のイメージクリップ

		private Matrix matrix_ = new Matrix();
		private List<Matrix> matrixStack_ = new List<Matrix>();
		private bool localCoordination_;
		private float localX_, localY_;

		private int renderOp_ = OP_REPL;
		private int renderSrc_ = 255;
		private int renderDst_ = 0;
		private List<int[]> renderModeStack_ = new List<int[]>();
		private List<object[]> blendStack_ = new List<object[]>();

		/// <summary>
		/// 画面に描画するGraphicsを作ります.
		/// </summary>
		public Graphics()
		{
			isScreen_ = true;
			render_ = new Image();
			Init(null, true);
		}

		/// <summary>
		/// イメージに描画するGraphicsを作ります.
		/// </summary>
		public Graphics(Image image)
		{
			render_ = image;
			Init(null, true);
		}

		/// <summary>
		/// オフスクリーンに描画するGraphicsを作ります.
		/// </summary>
		public Graphics(Offscreen offscreen, bool dynamic)
		{
			offscreen_ = offscreen;
			render_ = offscreen.Image;
			Init(offscreen, dynamic);
		}

		private void Init(Offscreen offscreen, bool dynamic)
		{
			font_ = new Font();
			meshManList_ = new MeshManager[] { new MeshManager(this, offscreen, dynamic) };
			meshManList_[0].BeginMesh();
		}

		public void Dispose()
		{
			Dispose(true);
		}

		public void Dispose(bool disposing)
		{
			if (disposed_)
			{
				return;
			}
			disposed_ = true;
			foreach (var man in meshManList_)
			{
				if (man != null)
				{
					man.Clear();
				}
			}
			if (current_ == this)
			{
				current_ = null;
			}
		}

		//---------------------------------------------------------------
		// フレーム
		//---------------------------------------------------------------

		/// <summary>
		/// 描画を開始します. idは複数の静的描画の番号(-1は通常)
		/// </summary>
		internal void BeginFrame(int id = -1)
		{
			current_ = this;
			meshIndex_ = id < 0 ? 0 : id;
			if (meshIndex_ >= meshManList_.Length)
			{
				var list = new MeshManager[meshIndex_ + 1];
				Array.Copy(meshManList_, list, meshManList_.Length);
				meshManList_ = list;
			}
			if (meshManList_[meshIndex_] == null)
			{
				meshManList_[meshIndex_] = new MeshManager(meshManList_[0]);
			}
			meshManList_[meshIndex_].BeginMesh();
			ResetRender();
			if (isScreen_ || offscreen_ == null)
			{
				render_.textRenderTasks_.Clear();
				render_.balloonRenderTasks_.Clear();
			}
		}

		/// <summary>
		/// 描画を終了します. 画面用ならメッシュを描き、積まれた文字列をエンジンへ渡します.
		/// </summary>
		internal void EndFrame()
		{
			var man = GetMeshManager();
			man.EndMesh();
			if (offscreen_ == null)
			{
				man.RenderMesh(Matrix4x4.identity);
			}
			if (isScreen_)
			{
				foreach (var task in render_.textRenderTasks_)
				{
					SendText(task);
				}
			}
			if (current_ == this)
			{
				current_ = null;
			}
			meshIndex_ = 0;
		}

		/// <summary>
		/// 文字列をエンジンのGUIに渡します.
		/// </summary>
		private static void SendText(Image.TextRenderTask task)
		{
			var style = new GUIStyle();
			style.fontSize = task.Font != null ? task.Font.GetHeight() : 12;
			style.normal.textColor = ArgbToColor(task.Color);
			var content = new GUIContent();
			content.text = task.Text;
			Vector2 size = style.CalcSize(content);
			GUI.Label(new Rect(task.X, task.Y, size.x, size.y), task.Text, style);
		}

		public static Graphics GetCurrent()
		{
			return current_;
		}

		public bool IsGUI()
		{
			return isGUI_;
		}

		public MeshManager GetMeshManager()
		{
			return meshManList_[meshIndex_];
		}

		public int GetDepthBits()
		{
			if (offscreen_ != null)
			{
				int bits = Offscreen.GetDepthBits();
				return bits > 0 ? bits : 24;
			}
			return 24;
		}

		public int GetRenderQueue()
		{
			return renderQueue_;
		}

		/// <summary>
		/// 描画状態を初期化します.
		/// </summary>
		public void ResetRender()
		{
			originX_ = originY_ = 0;
			originStack_.Clear();
			scale_ = 100f;
			clipEnable_ = false;
			clipStack_.Clear();
			imageClip_ = null;
			matrix_.Reset();
			matrixStack_.Clear();
			localCoordination_ = false;
			SetRenderMode();
			renderModeStack_.Clear();
			blendMode_ = 0;
			blendStack_.Clear();
			setFigureClip_ = false;
		}

		public void BeginGLRender(bool clipEnable)
		{
			setFigureClip_ = clipEnable;
		}

		public void EndGLRender()
		{
			setFigureClip_ = false;
		}

		public void GLClear(bool clearDepth, bool clearColor, bool clearStencil)
		{
			GL.Clear(clearDepth, clearColor, new Color(0, 0, 0, 0));
		}

		//---------------------------------------------------------------
		// 色
		//---------------------------------------------------------------

		public static int GetColorOfRGB(int r, int g, int b)
		{
			return GetColorOfRGB(r, g, b, 255);
		}

		public static int GetColorOfRGB(int r, int g, int b, int a)
		{
			return ((a & 0xff) << 24) | ((r & 0xff) << 16) | ((g & 0xff) << 8) | (b & 0xff);
		}

		/// <summary>
		/// 色名(0～15)から色を返します. 色名でなければ値をそのまま色とします.
		/// </summary>
		public static int GetColorOfName(int name)
		{
			if (0 <= name && name < COLOR_NAMES.Length)
			{
				return unchecked((int)0xFF000000) | COLOR_NAMES[name];
			}
			return name;
		}

		public static Color ArgbToColor(int argb)
		{
			return new Color(((argb >> 16) & 0xff) / 255f, ((argb >> 8) & 0xff) / 255f, (argb & 0xff) / 255f, ((argb >> 24) & 0xff) / 255f);
		}

		public static Color RgbToColor(int rgb)
		{
			return new Color(((rgb >> 16) & 0xff) / 255f, ((rgb >> 8) & 0xff) / 255f, (rgb & 0xff) / 255f, 1f);
		}

		public static int ColorToArgb(Color c)
		{
			return GetColorOfRGB(ToByte(c.r), ToByte(c.g), ToByte(c.b), ToByte(c.a));
		}

		public static int ColorToRgb(Color c)
		{
			return GetColorOfRGB(ToByte(c.r), ToByte(c.g), ToByte(c.b), 0) & 0xffffff;
		}

		private static int ToByte(float v)
		{
			int n = (int)(v * 255f + 0.5f);
			return n < 0 ? 0 : (n > 255 ? 255 : n);
		}

		public void SetColor(int color)
		{
			color_ = color;
		}

		public void SetColor(int r, int g, int b)
		{
			color_ = GetColorOfRGB(r, g, b);
		}

		public void SetColor(int r, int g, int b, int a)
		{
			color_ = GetColorOfRGB(r, g, b, a);
		}

		public int GetColor()
		{
			return color_;
		}

		//---------------------------------------------------------------
		// 描画モード
		//---------------------------------------------------------------

		/// <summary>
		/// 描画モードを通常に戻します.
		/// </summary>
		public void SetRenderMode()
		{
			SetRenderMode(OP_REPL, 255, 0);
		}

		/// <summary>
		/// 描画モードを設定します. src/dstは転送元と転送先の割合(0～255)
		/// </summary>
		public void SetRenderMode(int op, int src, int dst)
		{
			renderOp_ = op;
			renderSrc_ = src;
			renderDst_ = dst;
		}

		public void PushRenderMode(int op, int src, int dst)
		{
			renderModeStack_.Add(new int[] { renderOp_, renderSrc_, renderDst_ });
			SetRenderMode(op, src, dst);
		}

		public void PopRenderMode()
		{
			if (renderModeStack_.Count == 0)
			{
				SetRenderMode();
				return;
			}
			int[] m = renderModeStack_[renderModeStack_.Count - 1];
			renderModeStack_.RemoveAt(renderModeStack_.Count - 1);
			SetRenderMode(m[0], m[1], m[2]);
		}

		/// <summary>
		/// 合成モードと合成色を積みます.
		/// </summary>
		public void PushBlendMode(int mode, int r, int g, int b, int a)
		{
			blendStack_.Add(new object[] { blendMode_, blendColor_ });
			blendMode_ = mode;
			blendColor_ = new Color(r / 255f, g / 255f, b / 255f, a / 255f);
		}

		public void PopBlendMode()
		{
			if (blendStack_.Count == 0)
			{
				blendMode_ = 0;
				return;
			}
			object[] m = blendStack_[blendStack_.Count - 1];
			blendStack_.RemoveAt(blendStack_.Count - 1);
			blendMode_ = (int)m[0];
			blendColor_ = (Color)m[1];
		}

		// 描画モードによる不透明度(0～1)
		private float GetRenderAlpha()
		{
			if (renderOp_ == OP_REPL)
			{
				return 1f;
			}
			return renderSrc_ / 255f;
		}

		//---------------------------------------------------------------
		// フォント
		//---------------------------------------------------------------

		public Font GetFont()
		{
			return font_;
		}

		public Font GetFont(TextFormat lf)
		{
			if (lf == null || lf.GetFont() == -1)
			{
				return font_;
			}
			var font = new Font(font_);
			font.SetSize(lf.GetFont(), true);
			return font;
		}

		public void SetFont(Font font)
		{
			if (font != null)
			{
				font_ = font;
			}
		}

		/// <summary>
		/// 指定サイズのフォントを積みます.
		/// </summary>
		public void PushFont(int size)
		{
			fontStack_.Add(font_);
			var font = new Font(font_);
			font.SetSize(size, true);
			font_ = font;
		}

		public void PopFont()
		{
			if (fontStack_.Count == 0)
			{
				return;
			}
			font_ = fontStack_[fontStack_.Count - 1];
			fontStack_.RemoveAt(fontStack_.Count - 1);
		}

		public int StringWidth(string text)
		{
			return font_.StringWidth(text);
		}

		public static bool IsAutoTextLayout()
		{
			return autoTextLayout_;
		}

		public static bool PeekAutoTextLayout()
		{
			return autoTextLayout_;
		}

		public static void SetAutoTextLayout(bool enable = true)
		{
			autoTextLayout_ = enable;
		}

		//---------------------------------------------------------------
		// 座標系
		//---------------------------------------------------------------

		public void SetOrigin(int x, int y)
		{
			originX_ = x;
			originY_ = y;
		}

		/// <summary>
		/// 原点を積みます. relativeなら今の原点からの相対
		/// </summary>
		public void PushOrigin(int x, int y, bool relative)
		{
			originStack_.Add(new int[] { originX_, originY_ });
			if (relative)
			{
				x += originX_;
				y += originY_;
			}
			SetOrigin(x, y);
		}

		public void PopOrigin()
		{
			if (originStack_.Count == 0)
			{
				return;
			}
			int[] o = originStack_[originStack_.Count - 1];
			originStack_.RemoveAt(originStack_.Count - 1);
			SetOrigin(o[0], o[1]);
		}

		public int GetOriginX()
		{
			return originX_;
		}

		public int GetOriginY()
		{
			return originY_;
		}

		/// <summary>
		/// 拡大率(100で等倍)を設定します.
		/// </summary>
		public void Scale(float scale)
		{
			scale_ = scale;
		}

		public float GetScale()
		{
			return scale_;
		}

		public void SetDepth(float depth)
		{
			depth_ = depth;
			GetMeshManager().SetDepth((int)depth);
		}

		public void SetRenderRect(int x, int y, int width, int height)
		{
			renderRect_[0] = x;
			renderRect_[1] = y;
			renderRect_[2] = width;
			renderRect_[3] = height;
			renderRectEnable_ = true;
		}

		public void ClearRenderRect()
		{
			renderRect_[0] = renderRect_[1] = renderRect_[2] = renderRect_[3] = 0;
			renderRectEnable_ = false;
		}

		public int[] GetRenderRect()
		{
			return renderRect_;
		}

		/// <summary>
		/// 行列を積みます. 行列は描画位置(局所座標中はその基点)を中心に掛かります.
		/// </summary>
		public void PushMatrix(Matrix matrix)
		{
			matrixStack_.Add(new Matrix(matrix_));
			matrix_.PreConcat(matrix);
		}

		public void PopMatrix()
		{
			if (matrixStack_.Count == 0)
			{
				matrix_.Reset();
				return;
			}
			matrix_ = matrixStack_[matrixStack_.Count - 1];
			matrixStack_.RemoveAt(matrixStack_.Count - 1);
		}

		/// <summary>
		/// 局所座標を開始します. 以後の描画は(x, y)を中心に行列が掛かります.
		/// </summary>
		public void BeginLocalCoordination(ref float x, ref float y)
		{
			localCoordination_ = true;
			localX_ = x;
			localY_ = y;
		}

		public void EndLocalCoordination()
		{
			localCoordination_ = false;
		}

		// 描画座標(px, py)を基点とした点(x, y)を画面座標へ
		private void Transform(float px, float py, ref float x, ref float y)
		{
			if (!matrix_.IsIdentity())
			{
				float cx = localCoordination_ ? localX_ : px;
				float cy = localCoordination_ ? localY_ : py;
				float tx = x - cx, ty = y - cy;
				matrix_.MapPoints(ref tx, ref ty);
				x = tx + cx;
				y = ty + cy;
			}
			x = renderRect_[0] + (x + originX_) * scale_ / 100f;
			y = renderRect_[1] + (y + originY_) * scale_ / 100f;
		}

		// 矩形を画面座標の4頂点へ(左上、右上、右下、左下)
		private float[] TransformRect(float x, float y, float w, float h)
		{
			float[] p = new float[] { x, y, x + w, y, x + w, y + h, x, y + h };
			for (int i = 0; i < 8; i += 2)
			{
				Transform(x, y, ref p[i], ref p[i + 1]);
			}
			return p;
		}

		/// <summary>
		/// 矩形をGUIの画面座標に変換します.
		/// </summary>
		public RectangleF GetTransRectGUI(int x, int y, int width, int height, RectangleF result)
		{
			float[] p = TransformRect(x, y, width, height);
			float l = Math.Min(Math.Min(p[0], p[2]), Math.Min(p[4], p[6]));
			float t = Math.Min(Math.Min(p[1], p[3]), Math.Min(p[5], p[7]));
			float r = Math.Max(Math.Max(p[0], p[2]), Math.Max(p[4], p[6]));
			float b = Math.Max(Math.Max(p[1], p[3]), Math.Max(p[5], p[7]));
			if (result == null)
			{
				result = new RectangleF();
			}
			result.Set(l, t, r, b);
			return result;
		}

		public static float[] GetAnchorPositionF(float x, float y, short width, short height, int anchor)
		{
			return GetAnchorPosition(x, y, width, height, anchor);
		}

		// アンカーに従い左上の座標を返す
		private static float[] GetAnchorPosition(float x, float y, float width, float height, int anchor)
		{
			if ((anchor & HCENTER) != 0)
			{
				x -= width / 2;
			}
			else if ((anchor & RIGHT) != 0)
			{
				x -= width;
			}
			if ((anchor & VCENTER) != 0)
			{
				y -= height / 2;
			}
			else if ((anchor & BOTTOM) != 0)
			{
				y -= height;
			}
			return new float[] { x, y };
		}

		//---------------------------------------------------------------
		// クリップ
		//---------------------------------------------------------------

		public void SetClipEnable(bool enable)
		{
			clipEnable_ = enable;
		}

		public bool IsClipEnable()
		{
			return clipEnable_;
		}

		/// <summary>
		/// クリップ領域を設定して有効にします.
		/// </summary>
		public void SetClip(int x, int y, int width, int height)
		{
			clipLocal_[0] = x;
			clipLocal_[1] = y;
			clipLocal_[2] = width;
			clipLocal_[3] = height;
			clip_ = ToScreenRect(x, y, width, height);
			clipEnable_ = true;
		}

		public void ClearClip()
		{
			clipEnable_ = false;
			clipStack_.Clear();
		}

		public int[] GetClip()
		{
			if (!clipEnable_)
			{
				return null;
			}
			return new int[] { clipLocal_[0], clipLocal_[1], clipLocal_[2], clipLocal_[3] };
		}

		/// <summary>
		/// 今のクリップと重なる領域をクリップにして積みます. pushがfalseなら積まずに設定します.
		/// </summary>
		public void ClipRect(float x, float y, float width, float height, bool push)
		{
			if (push)
			{
				clipStack_.Add(clipEnable_ ? (float[])clip_.Clone() : null);
			}
			float[] r = ToScreenRect(x, y, width, height);
			if (clipEnable_)
			{
				r = Intersect(clip_, r);
			}
			clip_ = r;
			clipLocal_[0] = (int)x;
			clipLocal_[1] = (int)y;
			clipLocal_[2] = (int)width;
			clipLocal_[3] = (int)height;
			clipEnable_ = true;
		}

		public void PopClip()
		{
			if (clipStack_.Count == 0)
			{
				clipEnable_ = false;
				return;
			}
			float[] c = clipStack_[clipStack_.Count - 1];
			clipStack_.RemoveAt(clipStack_.Count - 1);
			clipEnable_ = c != null;
			if (c != null)
			{
				clip_ = c;
			}
		}

		public void SetImageClip(int x, int y, int width, int height)
		{
			imageClip_ = ToScreenRect(x, y, width, height);
		}

		public float[] GetImageClip()
		{
			return imageClip_;
		}

		public void ClearImageClip()
		{
			imageClip_ = null;
		}

		private float[] ToScreenRect(float x, float y, float width, float height)
		{
			float x0 = x, y0 = y, x1 = x + width, y1 = y + height;
			Transform(x, y, ref x0, ref y0);
			Transform(x, y, ref x1, ref y1);
			return new float[] { Math.Min(x0, x1), Math.Min(y0, y1), Math.Abs(x1 - x0), Math.Abs(y1 - y0) };
		}

		private static float[] Intersect(float[] a, float[] b)
		{
			float l = Math.Max(a[0], b[0]);
			float t = Math.Max(a[1], b[1]);
			float r = Math.Min(a[0] + a[2], b[0] + b[2]);
			float btm = Math.Min(a[1] + a[3], b[1] + b[3]);
			return new float[] { l, t, Math.Max(0, r - l), Math.Max(0, btm - t) };
		}

		// 画面座標の矩形がクリップ(と描画範囲)に掛かるか
		private bool IsVisible(float l, float t, float r, float b, bool image)
		{
			if (clipEnable_ && !Overlaps(clip_, l, t, r, b))
			{
				return false;
			}
			if (image && imageClip_ != null && !Overlaps(imageClip_, l, t, r, b))
			{
				return false;
			}
			return true;
		}

		private static bool Overlaps(float[] c, float l, float t, float r, float b)
		{
			return l < c[0] + c[2] && c[0] < r && t < c[1] + c[3] && c[1] < b;
		}

		//---------------------------------------------------------------
		// 図形
		//---------------------------------------------------------------

		public void FillRect(float x, float y, float width, float height)
		{
			AddQuad(null, TransformRect(x, y, width, height), 0, 0, 0, 0, ArgbToColor(color_), false);
		}

		/// <summary>
		/// 矩形の枠を描きます(幅+1、高さ+1の範囲).
		/// </summary>
		public void DrawRect(float x, float y, float width, float height)
		{
			DrawRect2(x, y, width + 1, height + 1);
		}

		/// <summary>
		/// 矩形の枠を描きます(幅、高さの範囲).
		/// </summary>
		public void DrawRect2(float x, float y, float width, float height)
		{
			FillRect(x, y, width, 1);
			FillRect(x, y + height - 1, width, 1);
			FillRect(x, y + 1, 1, height - 2);
			FillRect(x + width - 1, y + 1, 1, height - 2);
		}

		public void DrawLine(float x1, float y1, float x2, float y2)
		{
			DrawLine(x1, y1, x2, y2, 1f);
		}

		/// <summary>
		/// 太さを指定して線を描きます.
		/// </summary>
		public void DrawLine(float x1, float y1, float x2, float y2, float width)
		{
			float dx = x2 - x1, dy = y2 - y1;
			float len = (float)Math.Sqrt(dx * dx + dy * dy);
			if (len == 0)
			{
				FillRect(x1, y1, width, width);
				return;
			}
			float nx = -dy / len * width / 2, ny = dx / len * width / 2;
			float[] p = new float[] { x1 + nx, y1 + ny, x2 + nx, y2 + ny, x2 - nx, y2 - ny, x1 - nx, y1 - ny };
			for (int i = 0; i < 8; i += 2)
			{
				Transform(x1, y1, ref p[i], ref p[i + 1]);
			}
			AddQuad(null, p, 0, 0, 0, 0, ArgbToColor(color_), false);
		}

		/// <summary>
		/// 楕円の弧を描きます. 角度は度(3時が0、反時計回り)
		/// </summary>
		public void DrawArc(int x, int y, int width, int height, float startAngle, float arcAngle, float lineWidth)
		{
			int steps = Math.Max(2, (int)(Math.Abs(arcAngle) / 10) + 1);
			float cx = x + width / 2f, cy = y + height / 2f;
			float px = 0, py = 0;
			for (int i = 0; i <= steps; i++)
			{
				double a = (startAngle + arcAngle * i / steps) * Math.PI / 180;
				float qx = cx + (float)(Math.Cos(a) * width / 2), qy = cy - (float)(Math.Sin(a) * height / 2);
				if (i > 0)
				{
					DrawLine(px, py, qx, qy, lineWidth);
				}
				px = qx;
				py = qy;
			}
		}

		//---------------------------------------------------------------
		// イメージ
		//---------------------------------------------------------------

		public void DrawImage(Image image, float x, float y)
		{
			if (image == null)
			{
				return;
			}
			DrawRegion(image, x, y, image.GetWidth(), image.GetHeight(), 0, 0, image.GetWidth(), image.GetHeight(), false, false);
		}

		public void DrawImage(Image image, float x, float y, int sx, int sy, int width, int height)
		{
			DrawRegion(image, x, y, width, height, sx, sy, width, height, false, false);
		}

		public void DrawScaledImage(Image image, float x, float y, float width, float height, int sx, int sy, int sw, int sh)
		{
			DrawRegion(image, x, y, width, height, sx, sy, sw, sh, false, false);
		}

		/// <summary>
		/// イメージの一部を拡大縮小・反転して描きます.
		/// 描画先にイメージの文字列タスクがあれば描画位置へ移して引き継ぎます.
		/// </summary>
		internal void DrawRegion(Image image, float x, float y, float width, float height, int sx, int sy, int sw, int sh, bool flipH, bool flipV)
		{
			if (image == null || width == 0 || height == 0)
			{
				return;
			}
			float[] p = TransformRect(x, y, width, height);
			float l = Math.Min(p[0], p[4]), t = Math.Min(p[1], p[5]);
			float r = Math.Max(p[0], p[4]), b = Math.Max(p[1], p[5]);
			if (!IsVisible(l, t, r, b, true))
			{
				return;
			}
			image.CheckUse();
			Image src = image;
			var region = image.atlasRegion_;
			if (image.GetImage() == null && region != null && region.IsValid())
			{
				// アトラスに入っているイメージはアトラスから描く
				src = region.Atlas.GetImage();
				sx += region.X;
				sy += region.Y;
			}
			var tex = src.GetImage();
			if (tex != null && tex.width > 0 && tex.height > 0)
			{
				float tu = (float)sx / tex.width, tw = (float)sw / tex.width;
				float tv = 1f - (float)(sy + sh) / tex.height, th = (float)sh / tex.height;
				if (flipH)
				{
					tu += tw;
					tw = -tw;
				}
				if (flipV)
				{
					tv += th;
					th = -th;
				}
				float a = GetRenderAlpha();
				renderQueue_ = image.renderQueue_;
				AddQuad(src, p, tu, tv, tw, th, new Color(1, 1, 1, a), true);
				renderQueue_ = 0;
			}
			image.checkCount_ = bririlin.common.cfg.Config.checkCount_;
			if (region != null && src != image)
			{
				sx -= region.X;
				sy -= region.Y;
			}
			if (image != render_ && image.textRenderTasks_.Count > 0 && sw > 0 && sh > 0)
			{
				float rx = width / sw, ry = height / sh;
				foreach (var t0 in image.textRenderTasks_)
				{
					float tx = x + (t0.X - sx) * rx, ty = y + (t0.Y - sy) * ry;
					if (t0.X < sx || t0.Y < sy || t0.X >= sx + sw || t0.Y >= sy + sh)
					{
						continue;
					}
					Transform(x, y, ref tx, ref ty);
					AddText(t0.Text, tx, ty, t0.Color, t0.Font);
				}
			}
			if (image != render_ && sw > 0 && sh > 0)
			{
				// イメージに積まれたタッチコンポーネントを描画位置へ移してサーフェースに登録
				foreach (var task in image.touchTasks_)
				{
					var c = new TouchComponent(task.Component);
					c.x = (int)(x + (c.x - sx) * width / sw);
					c.y = (int)(y + (c.y - sy) * height / sh);
					c.width = (int)(c.width * width / sw);
					c.height = (int)(c.height * height / sh);
					task.Surface.AddTouchComponent(c);
				}
			}
		}

		/// <summary>
		/// 描画先イメージにタッチコンポーネントを積みます. イメージが画面に描かれたときにサーフェースへ登録されます.
		/// </summary>
		internal TouchComponent AddTouchTask(SurfaceBase surface, TouchComponent component)
		{
			render_.touchTasks_.Add(new Image.TouchTask(surface, component));
			component.hasCount++;
			if (component.option != null)
			{
				component.option.hasCount++;
			}
			return component;
		}

		// 画面座標の4頂点の四角をメッシュへ
		private void AddQuad(Image image, float[] p, float tu, float tv, float tw, float th, Color color, bool isImage)
		{
			if (!isImage)
			{
				float l = Math.Min(Math.Min(p[0], p[2]), Math.Min(p[4], p[6]));
				float t = Math.Min(Math.Min(p[1], p[3]), Math.Min(p[5], p[7]));
				float r = Math.Max(Math.Max(p[0], p[2]), Math.Max(p[4], p[6]));
				float b = Math.Max(Math.Max(p[1], p[3]), Math.Max(p[5], p[7]));
				if (!IsVisible(l, t, r, b, false))
				{
					return;
				}
				color.a *= GetRenderAlpha();
			}
			var material = MaterialManager.GetInstance().GetMaterial(this, image, new Color[] { color }, clipEnable_);
			var builder = GetMeshManager().GetMeshBuilder(material);
			var v = new Vector3[4];
			for (int i = 0; i < 4; i++)
			{
				v[i] = new Vector3(p[i * 2], -p[i * 2 + 1], 0);
			}
			// AddQuadは左下から反時計回りの順
			builder.AddQuad(new Vector3[] { v[3], v[2], v[1], v[0] }, tu, tv, tw, th, color);
		}

		//---------------------------------------------------------------
		// 文字列
		//---------------------------------------------------------------

		public void DrawString(string text, float x, float y)
		{
			DrawString(text, x, y, LEFT | TOP);
		}

		/// <summary>
		/// 文字列を描きます. 座標はアンカーの位置
		/// </summary>
		public void DrawString(string text, float x, float y, int anchor)
		{
			if (text == null)
			{
				return;
			}
			if (PeekAutoTextLayout() && text.IndexOf('<') != -1)
			{
				DrawString2(text, x, y, anchor);
				return;
			}
			DrawText(text, x, y, anchor, color_, font_);
		}

		/// <summary>
		/// 色タグ付きの文字列を描きます.
		/// </summary>
		public void DrawString2(string text, float x, float y)
		{
			DrawString2(text, x, y, LEFT | TOP);
		}

		public void DrawString2(string text, float x, float y, int anchor)
		{
			if (text == null)
			{
				return;
			}
			float width = TextLayout.StringWidthF(null, font_, text);
			float[] pos = GetAnchorPosition(x, y, width, font_.GetHeight(), anchor);
			float cx = pos[0];
			foreach (var run in TextLayout.SplitColorTag(text, color_))
			{
				DrawText((string)run[0], cx, pos[1], LEFT | TOP, (int)run[1], font_);
				cx += font_.StringWidthF((string)run[0]);
			}
		}

		/// <summary>
		/// 縁取りした文字列を描きます. 文字は今の色、縁はedgeColor
		/// </summary>
		public void DrawStringBold(string text, float x, float y, int edgeColor, int anchor)
		{
			DrawStringBold(null, text, x, y, edgeColor, anchor);
		}

		public void DrawStringBold(TextFormat lf, string text, float x, float y, int edgeColor, int anchor)
		{
			if (text == null)
			{
				return;
			}
			Font font = GetFont(lf);
			if (lf != null)
			{
				x = lf.GetX(x);
				y = lf.GetY(y);
				anchor = lf.GetAnchor(anchor);
			}
			int color = color_;
			DrawText(text, x, y, anchor, color, font);
		}

		// 文字列タスクを積む(画面座標へ変換し、クリップ外は捨てる)
		private void DrawText(string text, float x, float y, int anchor, int color, Font font)
		{
			float width = font.StringWidthF(text);
			float height = font.GetHeight();
			float[] pos = GetAnchorPosition(x, y, width, height, anchor);
			float[] p = TransformRect(pos[0], pos[1], width, height);
			float l = Math.Min(p[0], p[4]), t = Math.Min(p[1], p[5]);
			float r = Math.Max(p[0], p[4]), b = Math.Max(p[1], p[5]);
			if (!IsVisible(l, t, Math.Max(r, l + 1), Math.Max(b, t + 1), false))
			{
				return;
			}
			AddText(text, l, t, color, font);
		}

		private void AddText(string text, float x, float y, int color, Font font)
		{
			var task = new Image.TextRenderTask(text, x, y, LEFT | TOP, color, font);
			if (isGUI_)
			{
				SendText(task);
				return;
			}
			render_.textRenderTasks_.Add(task);
		}
	}
}
