// Stand-in for the Unity engine (UnityEngine.Texture): the engine can't run here; the base of textures, keeping
// size and sampling settings, with pixels stored bottom row first as in Unity.
using System;

namespace UnityEngine
{
	public class Texture : Object
	{
		internal int width_;
		internal int height_;
		internal Color[] pixels_ = new Color[0];

		internal Texture()
		{
		}

		public virtual int width
		{
			get { return width_; }
		}

		public virtual int height
		{
			get { return height_; }
		}

		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;

		public TextureWrapMode wrapMode { get; set; } = TextureWrapMode.Repeat;

		internal void Resize(int w, int h)
		{
			width_ = Math.Max(0, w);
			height_ = Math.Max(0, h);
			pixels_ = new Color[width_ * height_];
		}

		internal void Fill(Color c)
		{
			lock (this)
			{
				for (int i = 0; i < pixels_.Length; i++)
				{
					pixels_[i] = c;
				}
			}
		}

		internal override Object Clone()
		{
			Texture copy = (Texture)base.Clone();
			copy.pixels_ = (Color[])pixels_.Clone();
			return copy;
		}
	}
}
