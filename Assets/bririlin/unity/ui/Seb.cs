using System;
using bririlin.unity.util;

namespace bririlin.unity.ui
{
	/// <summary>
	/// スプライトアニメーション(seb).<br/>
	/// データはビッグエンディアンで
	/// [short フレーム数] { [short ウエイト][short スプライト数] { [short 属性][short イメージ番号][short u][short v][short 幅][short 高さ][short x][short y] }... }...
	/// の並び。属性のbit0は左右反転、bit1は上下反転。
	/// </summary>
	public class Seb
	{
		/** スプライト情報の要素 */
		public const int SP_ATTR = 0, SP_IMAGE = 1, SP_U = 2, SP_V = 3, SP_W = 4, SP_H = 5, SP_X = 6, SP_Y = 7, SP_END = 8;

		internal ResourceManager manager_;

		private short[][] frames_;		// フレーム毎のスプライト情報
		private short[] waits_;			// フレーム毎のウエイト
		private string name_ = "";
		private bool flipH_, flipV_;
		private float offsetX_, offsetY_;
		private int curFrame_;
		private int waitCount_;
		private int cacheSize_;
		private int[] sprite_ = new int[SP_END];

		public Seb(byte[] src)
		{
			Parse(src);
		}

		public Seb(java.io.InputStream stream)
		{
			Parse(StreamUtil.Read(stream));
		}

		/// <summary>
		/// データを共有し、状態を別に持つ複製を作ります.
		/// </summary>
		public Seb(Seb seb)
		{
			frames_ = seb.frames_;
			waits_ = seb.waits_;
			name_ = seb.name_;
			manager_ = seb.manager_;
		}

		private void Parse(byte[] src)
		{
			int pos = 0;
			Func<short> read = () =>
			{
				short v = (short)((src[pos] << 8) | (src[pos + 1] & 0xff));
				pos += 2;
				return v;
			};
			int count = read();
			frames_ = new short[count][];
			waits_ = new short[count];
			for (int i = 0; i < count; i++)
			{
				waits_[i] = read();
				int num = read();
				frames_[i] = new short[num * SP_END];
				for (int j = 0; j < frames_[i].Length; j++)
				{
					frames_[i][j] = read();
				}
			}
		}

		public void SetName(string name)
		{
			name_ = name;
		}

		/// <summary>
		/// 全体を左右(un)・上下(uv)に反転します.
		/// </summary>
		public void Reverse(bool horizontal, bool vertical)
		{
			flipH_ = horizontal;
			flipV_ = vertical;
		}

		public bool IsFlipHorizontal()
		{
			return flipH_;
		}

		public bool IsFlipVertical()
		{
			return flipV_;
		}

		public void SetCacheSize(int size)
		{
			cacheSize_ = size;
		}

		public void SetOffset(float x, float y)
		{
			offsetX_ = x;
			offsetY_ = y;
		}

		public void ClearOffset()
		{
			offsetX_ = offsetY_ = 0;
		}

		public int GetMaxFrame()
		{
			return frames_ == null ? 0 : frames_.Length;
		}

		public int GetCurFrame()
		{
			return curFrame_;
		}

		/// <summary>
		/// フレームのスプライト情報[属性, イメージ番号, u, v, 幅, 高さ, x, y]を返します(反転込み).
		/// </summary>
		public int[] GetSprite(int frame, int index)
		{
			short[] f = frames_[frame];
			int o = index * SP_END;
			for (int i = 0; i < SP_END; i++)
			{
				sprite_[i] = f[o + i];
			}
			if (flipH_)
			{
				sprite_[SP_X] = -sprite_[SP_X] - sprite_[SP_W];
				sprite_[SP_ATTR] ^= 1;
			}
			if (flipV_)
			{
				sprite_[SP_Y] = -sprite_[SP_Y] - sprite_[SP_H];
				sprite_[SP_ATTR] ^= 2;
			}
			return sprite_;
		}

		private int GetSpriteCount(int frame)
		{
			return frames_[frame].Length / SP_END;
		}

		/// <summary>
		/// フレームの外接矩形[x, y, 幅, 高さ]を返します.
		/// </summary>
		public short[] GetBoundingRect(int frame)
		{
			int l = int.MaxValue, t = int.MaxValue, r = int.MinValue, b = int.MinValue;
			int num = GetSpriteCount(frame);
			for (int i = 0; i < num; i++)
			{
				int[] sp = GetSprite(frame, i);
				l = Math.Min(l, sp[SP_X]);
				t = Math.Min(t, sp[SP_Y]);
				r = Math.Max(r, sp[SP_X] + sp[SP_W]);
				b = Math.Max(b, sp[SP_Y] + sp[SP_H]);
			}
			if (num == 0)
			{
				return new short[4];
			}
			return new short[] { (short)l, (short)t, (short)(r - l), (short)(b - t) };
		}

		/// <summary>
		/// フレームの深度情報を返します. 全スプライトを深度0の一つの組とします.
		/// </summary>
		public DepthInfo[] GetDepthInfo(int frame, int scale, int depth)
		{
			var info = new DepthInfo(this);
			info.depth = depth;
			info.start = 0;
			info.length = GetSpriteCount(frame);
			info.scale = scale;
			short[] rect = GetBoundingRect(frame);
			info.SetBoundingRect(rect[0], rect[1], rect[2], rect[3]);
			return new DepthInfo[] { info };
		}

		/// <summary>
		/// 今のフレームを描き、ウエイトに従ってフレームを進めます.
		/// </summary>
		public void Draw(Graphics g, float x, float y, Image[] images, int layer)
		{
			if (GetMaxFrame() == 0)
			{
				return;
			}
			DrawFrame(g, x, y, images, curFrame_, layer);
			if (++waitCount_ >= Math.Max(1, (int)waits_[curFrame_]))
			{
				waitCount_ = 0;
				curFrame_ = (curFrame_ + 1) % GetMaxFrame();
			}
		}

		/// <summary>
		/// フレームを描きます. layerが-1なら全スプライト、それ以外はその番号のスプライトだけ
		/// </summary>
		public void DrawFrame(Graphics g, float x, float y, Image[] images, int frame, int layer)
		{
			if (frames_ == null || frame < 0 || frame >= frames_.Length || images == null)
			{
				return;
			}
			int num = GetSpriteCount(frame);
			for (int i = 0; i < num; i++)
			{
				if (layer != -1 && layer != i)
				{
					continue;
				}
				int[] sp = GetSprite(frame, i);
				if (sp[SP_IMAGE] < 0 || sp[SP_IMAGE] >= images.Length)
				{
					continue;
				}
				g.DrawRegion(images[sp[SP_IMAGE]], x + offsetX_ + sp[SP_X], y + offsetY_ + sp[SP_Y], sp[SP_W], sp[SP_H],
					sp[SP_U], sp[SP_V], sp[SP_W], sp[SP_H], (sp[SP_ATTR] & 1) != 0, (sp[SP_ATTR] & 2) != 0);
			}
		}

		public void Dispose()
		{
			frames_ = null;
			waits_ = null;
			manager_ = null;
		}
	}
}
