// Stand-in for the Unity engine (UnityEngine.Texture2D): the engine can't run here; a texture keeps its pixels,
// bottom row first and at its format's precision, as Unity does. PNG and JPEG decoding goes to StbImageSharp and
// PNG encoding to StbImageWriteSharp.
using System;
using System.IO;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
	public sealed class Texture2D : Texture
	{
		private TextureFormat format_;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
		{
		}

		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
		{
			format_ = textureFormat;
			Resize(width, height);
		}

		public TextureFormat format
		{
			get { return format_; }
		}

		public void Apply()
		{
		}

		private static float Level(float v, float steps)
		{
			v = v < 0f ? 0f : (v > 1f ? 1f : v);
			return (float)Math.Round(v * steps) / steps;
		}

		private Color Store(Color c)
		{
			switch (format_)
			{
				case TextureFormat.RGB24:
					return new Color(Level(c.r, 255f), Level(c.g, 255f), Level(c.b, 255f), 1f);
				case TextureFormat.ARGB4444:
					return new Color(Level(c.r, 15f), Level(c.g, 15f), Level(c.b, 15f), Level(c.a, 15f));
				case TextureFormat.RGB565:
					return new Color(Level(c.r, 31f), Level(c.g, 63f), Level(c.b, 31f), 1f);
				default:
					return new Color(Level(c.r, 255f), Level(c.g, 255f), Level(c.b, 255f), Level(c.a, 255f));
			}
		}

		private int Wrap(int v, int size)
		{
			if (wrapMode == TextureWrapMode.Repeat)
			{
				v %= size;
				return v < 0 ? v + size : v;
			}
			return v < 0 ? 0 : (v >= size ? size - 1 : v);
		}

		public Color GetPixel(int x, int y)
		{
			lock (this)
			{
				if (width_ == 0 || height_ == 0)
				{
					return new Color();
				}
				return pixels_[Wrap(y, height_) * width_ + Wrap(x, width_)];
			}
		}

		public Color GetPixelBilinear(float u, float v)
		{
			float fx = u * width_ - 0.5f;
			float fy = v * height_ - 0.5f;
			int x0 = (int)Math.Floor(fx);
			int y0 = (int)Math.Floor(fy);
			float tx = fx - x0;
			float ty = fy - y0;
			Color c00 = GetPixel(x0, y0), c10 = GetPixel(x0 + 1, y0);
			Color c01 = GetPixel(x0, y0 + 1), c11 = GetPixel(x0 + 1, y0 + 1);
			return new Color(
				Mix(Mix(c00.r, c10.r, tx), Mix(c01.r, c11.r, tx), ty),
				Mix(Mix(c00.g, c10.g, tx), Mix(c01.g, c11.g, tx), ty),
				Mix(Mix(c00.b, c10.b, tx), Mix(c01.b, c11.b, tx), ty),
				Mix(Mix(c00.a, c10.a, tx), Mix(c01.a, c11.a, tx), ty));
		}

		private static float Mix(float a, float b, float t)
		{
			return a + (b - a) * t;
		}

		public Color[] GetPixels()
		{
			lock (this)
			{
				return (Color[])pixels_.Clone();
			}
		}

		private void CheckBlock(int x, int y, int blockWidth, int blockHeight)
		{
			if (x < 0 || y < 0 || blockWidth < 0 || blockHeight < 0 || x + blockWidth > width_ || y + blockHeight > height_)
			{
				throw new ArgumentException("Texture rectangle is out of bounds (" + x + " + " + blockWidth + " > " + width_
					+ " or " + y + " + " + blockHeight + " > " + height_ + ")");
			}
		}

		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			lock (this)
			{
				CheckBlock(x, y, blockWidth, blockHeight);
				Color[] block = new Color[blockWidth * blockHeight];
				for (int row = 0; row < blockHeight; row++)
				{
					Array.Copy(pixels_, (y + row) * width_ + x, block, row * blockWidth, blockWidth);
				}
				return block;
			}
		}

		public void SetPixel(int x, int y, Color color)
		{
			lock (this)
			{
				if (x >= 0 && y >= 0 && x < width_ && y < height_)
				{
					pixels_[y * width_ + x] = Store(color);
				}
			}
		}

		public void SetPixels(Color[] colors)
		{
			SetPixels(0, 0, width_, height_, colors);
		}

		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
		{
			if (colors == null || colors.Length < blockWidth * blockHeight)
			{
				throw new ArgumentException("Array size must be at least width*height");
			}
			lock (this)
			{
				CheckBlock(x, y, blockWidth, blockHeight);
				for (int row = 0; row < blockHeight; row++)
				{
					for (int col = 0; col < blockWidth; col++)
					{
						pixels_[(y + row) * width_ + x + col] = Store(colors[row * blockWidth + col]);
					}
				}
			}
		}

		public void ReadPixels(Rect source, int destX, int destY)
		{
			RenderTexture from = RenderTexture.active;
			int sx = (int)source.x, sy = (int)source.y, w = (int)source.width, h = (int)source.height;
			lock (this)
			{
				for (int row = 0; row < h; row++)
				{
					for (int col = 0; col < w; col++)
					{
						int dx = destX + col, dy = destY + row, fx = sx + col, fy = sy + row;
						if (dx < 0 || dy < 0 || dx >= width_ || dy >= height_)
						{
							continue;
						}
						Color c = new Color();
						if (from != null && fx >= 0 && fy >= 0 && fx < from.width_ && fy < from.height_)
						{
							c = from.pixels_[fy * from.width_ + fx];
						}
						pixels_[dy * width_ + dx] = Store(c);
					}
				}
			}
		}

		public bool LoadImage(byte[] data)
		{
			ImageResult image;
			try
			{
				image = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
			}
			catch (Exception)
			{
				return false;
			}
			if (image == null || image.Data == null)
			{
				return false;
			}
			bool png = data.Length > 4 && data[0] == 0x89 && data[1] == (byte)'P';
			lock (this)
			{
				format_ = png ? TextureFormat.ARGB32 : TextureFormat.RGB24;
				Resize(image.Width, image.Height);
				for (int y = 0; y < height_; y++)
				{
					int src = (height_ - 1 - y) * width_ * 4;
					for (int x = 0; x < width_; x++, src += 4)
					{
						pixels_[y * width_ + x] = Store(new Color(image.Data[src] / 255f, image.Data[src + 1] / 255f,
							image.Data[src + 2] / 255f, image.Data[src + 3] / 255f));
					}
				}
			}
			return true;
		}

		private static byte Byte(float v)
		{
			return (byte)Math.Round((v < 0f ? 0f : (v > 1f ? 1f : v)) * 255f);
		}

		public byte[] EncodeToPNG()
		{
			byte[] rgba;
			int w, h;
			lock (this)
			{
				w = width_;
				h = height_;
				rgba = new byte[w * h * 4];
				for (int y = 0; y < h; y++)
				{
					int dst = (h - 1 - y) * w * 4;
					for (int x = 0; x < w; x++, dst += 4)
					{
						Color c = pixels_[y * w + x];
						rgba[dst] = Byte(c.r);
						rgba[dst + 1] = Byte(c.g);
						rgba[dst + 2] = Byte(c.b);
						rgba[dst + 3] = Byte(c.a);
					}
				}
			}
			using (MemoryStream stream = new MemoryStream())
			{
				new ImageWriter().WritePng(rgba, w, h, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
				return stream.ToArray();
			}
		}
	}
}
