using System;
using bririlin.unity.ui;
using UnityEngine;

namespace bririlin.unity.graphics
{
	/// <summary>
	/// エンジンのマテリアルに、使うイメージと描画順を添えたもの.<br/>
	/// MaterialManagerがシェーダーとイメージの組ごとに作り、使われないフレーム数を数えて破棄します。
	/// </summary>
	public class Material : IDisposable
	{
		private const int QUEUE_OPAQUE = 2000;
		private const int QUEUE_ALPHATEST = 2450;
		private const int QUEUE_TRANSPARENT = 3000;

		internal string key_;
		private UnityEngine.Material material_;
		private Image image_;
		private bool isDisposed_;

		/// <summary>頂点カラーを使わない(一色で描く)</summary>
		public bool UntiColor { get; set; }
		/// <summary>描画順の補正値</summary>
		public int RenderQueueOffset { get; set; }
		/// <summary>使われていないフレーム数</summary>
		public int NotAccessFrame { get; set; }

		public Material(Shader shader, Image image)
		{
			material_ = new UnityEngine.Material(shader);
			SetImage(image);
		}

		public Material(UnityEngine.Material material, Image image)
		{
			material_ = new UnityEngine.Material(material.shader);
			SetImage(image);
		}

		private void SetImage(Image image)
		{
			image_ = image;
			if (image != null && image.GetImage() != null)
			{
				material_.SetTexture("_MainTex", image.GetImage());
			}
		}

		/// <summary>
		/// 描画順. イメージの透過の種類で決まる基準値に補正値を足したもの
		/// </summary>
		public int RenderQueue
		{
			get
			{
				int queue = QUEUE_TRANSPARENT;
				if (image_ != null)
				{
					int type = image_.GetAlphaType();
					if (type == Image.ALPHATYPE_OPAQUE)
					{
						queue = QUEUE_OPAQUE;
					}
					else if (type == Image.ALPHATYPE_ALPHATEST)
					{
						queue = QUEUE_ALPHATEST;
					}
				}
				return queue + RenderQueueOffset;
			}
		}

		public bool IsDisposed
		{
			get { return isDisposed_; }
		}

		public UnityEngine.Material GetMaterial()
		{
			return material_;
		}

		public Shader GetShader()
		{
			return material_ == null ? null : material_.shader;
		}

		public Image GetImage()
		{
			return image_;
		}

		public bool SetPass(int pass)
		{
			if (material_ == null)
			{
				return false;
			}
			if (image_ != null && image_.GetImage() != null)
			{
				material_.SetTexture("_MainTex", image_.GetImage());
			}
			return material_.SetPass(pass);
		}

		public void Dispose()
		{
			if (isDisposed_)
			{
				return;
			}
			isDisposed_ = true;
			if (material_ != null)
			{
				UnityEngine.Object.Destroy(material_);
			}
			material_ = null;
			image_ = null;
		}
	}
}
