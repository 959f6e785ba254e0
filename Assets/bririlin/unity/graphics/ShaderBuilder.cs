using System.Text;
using bririlin.unity.ui;
using UnityEngine;
using Graphics = bririlin.unity.ui.Graphics;

namespace bririlin.unity.graphics
{
	/// <summary>
	/// 描画の条件(テクスチャ、頂点カラー、不透明度、クリップ、合成、クリア)から
	/// シェーダーの名前と本体を組み立てる.
	/// </summary>
	public class ShaderBuilder
	{
		/// <summary>頂点カラーを使わない(色が一色で不透明)</summary>
		public bool untiColor;

		private bool texture_;
		private int alphaType_;
		private bool alpha_;
		private bool clipRegion_;
		private int opaTransOrder_;
		private int blendMode_;
		private bool clearDepth_, clearColor_, clearStencil_;

		public ShaderBuilder()
		{
		}

		public void Init(Graphics g, Image image, Color[] colors, float alpha, bool clipRegion, int opaTransOrder,
			bool clearDepth, bool clearColor, bool clearStencil)
		{
			texture_ = image != null;
			alphaType_ = image != null ? image.GetAlphaType() : Image.ALPHATYPE_OPAQUE;
			alpha_ = alpha < 0.99f;
			clipRegion_ = clipRegion;
			opaTransOrder_ = opaTransOrder;
			blendMode_ = clipRegion ? 0 : g.blendMode_;
			clearDepth_ = clearDepth;
			clearColor_ = clearColor;
			clearStencil_ = clearStencil;
			untiColor = true;
			if (colors != null)
			{
				foreach (var c in colors)
				{
					if (c.r < 0.99f || c.g < 0.99f || c.b < 0.99f || c.a < 0.99f)
					{
						untiColor = false;
					}
				}
			}
		}

		/// <summary>
		/// 条件ごとに一意なシェーダー名
		/// </summary>
		public string GetName()
		{
			var sb = new StringBuilder("Bririlin/UI");
			sb.Append(texture_ ? "-Tex" + alphaType_ : "-Fill");
			if (!untiColor) sb.Append("-VColor");
			if (alpha_) sb.Append("-Alpha");
			if (clipRegion_) sb.Append("-Clip");
			if (opaTransOrder_ != -1) sb.Append("-Order" + opaTransOrder_);
			if (blendMode_ != 0) sb.Append("-Blend" + blendMode_);
			if (clearDepth_) sb.Append("-ClearZ");
			if (clearColor_) sb.Append("-ClearC");
			if (clearStencil_) sb.Append("-ClearS");
			return sb.ToString();
		}

		/// <summary>
		/// 名前のシェーダーをリソース(Shaders/名前)から読みます. 無ければnull
		/// </summary>
		public Shader ToShader()
		{
			return Resources.Load<Shader>("Shaders/" + GetName());
		}
	}
}
