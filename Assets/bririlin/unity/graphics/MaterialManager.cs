/*
 * Caches materials per image so that a repeated request with the same image, shader and settings
 * returns the same material object. The main GetMaterial overload has a shared ShaderBuilder
 * derive a shader name from the graphics state. It turns that name, the blend color and the
 * render-queue offset into a key, and on a miss finds or builds the shader through ShaderManager
 * and wraps it in a new Material. Every hit resets the material's NotAccessFrame counter, which
 * RemoveInvalidMaterials ages to dispose idle entries and everything tied to disposed images.
 */
using bririlin.unity.ui;
using System.Collections.Generic;
using UnityEngine;
using Graphics = bririlin.unity.ui.Graphics;

namespace bririlin.unity.graphics
{
	public class MaterialManager
	{
		private static MaterialManager instance_;
		/// <summary>
		/// Two-level cache: image, then a key string, then material. A null image is filed under
		/// empty_ because Dictionary keys cannot be null.
		/// </summary>
		private Dictionary<Image, Dictionary<string, Material>> materlas_ = new Dictionary<Image, Dictionary<string, Material>>();

		protected MaterialManager()
		{
		}

		/// <summary>
		/// Created lazily on the first call; the protected constructor routes other code through
		/// here.
		/// </summary>
		public static MaterialManager GetInstance()
		{
			if (instance_ == null)
			{
				instance_ = new MaterialManager();
			}
			return instance_;
		}

		/// <summary>
		/// The first partly transparent color (alpha from 0.01 up to 0.99) sets the alpha and stops
		/// the scan, and a nearly invisible one sets it only provisionally. For alphas 1, 0.5, 0.3
		/// the result is 0.5; for 1, 0.005 it is 0.005; for all-opaque or empty arrays it is 1.
		/// </summary>
		public Material GetMaterial(Graphics g, Image image, Color[] colors, bool clipRegion = false)
		{
			var colorAlpha = 1f;
			for (var i = 0; i < colors.Length; i++)
			{
				if (colors[i].a < 0.01f)
				{
					colorAlpha = colors[i].a;
				}
				else if (colors[i].a < 0.99f)
				{
					colorAlpha = colors[i].a;
					break;
				}
			}
			return GetMaterial(g, image, colors, colorAlpha, clipRegion, -1, false, false, false);
		}

		private static Image empty_ = new Image();
		public Material GetMaterial(Graphics g, bool clearDepth, bool clearColor, bool clearStencil)
		{
			return GetMaterial(g, null, 1f, false, -1, clearDepth, clearColor, clearStencil);
		}
		public Material GetMaterial(Graphics g, Image image = null, float alpha = 1f, bool clipRegion = false, int opaTransOrder = -1,
			bool clearDepth = false, bool clearColor = false, bool clearStencil = false)
		{
			return GetMaterial(g, image, null, alpha, clipRegion, opaTransOrder, clearDepth, clearColor, clearStencil);
		}
		/// <summary>
		/// Shared by every call below; its state is only meaningful between Init and the reads of
		/// GetName, ToShader and untiColor within one call.
		/// </summary>
		private static ShaderBuilder GetMaterial_sb = new ShaderBuilder();
		public Material GetMaterial(Graphics g, Image image, Color[] colors, float alpha, bool clipRegion, int opaTransOrder,
			bool clearDepth, bool clearColor, bool clearStencil)
		{
			var img = image != null ? image : empty_;
			// The graphics state overrides the argument, so the shader name and the blend-color
			// part of the key both see the final clip flag.
			if (g.setFigureClip_)
			{
				clipRegion = true;
			}

			var sb = GetMaterial_sb;
			sb.Init(g, image, colors, alpha, clipRegion, opaTransOrder, clearDepth, clearColor, clearStencil);

			var shaderName = sb.GetName();

			Dictionary<string, Material> dic;
			if (!materlas_.TryGetValue(img, out dic))
			{
				materlas_[img] = dic = new Dictionary<string, Material>();
			}

			string key = shaderName;

			// Blend values are set on the material only when it is created, so blended, unclipped
			// materials must be kept apart per blend color through the key.
			if (!clipRegion && g.blendMode_ == 1)
			{
				key += ":" + g.blendColor_;
			}

			// The offset is appended with its sign: 3 gives ",q+3", -2 gives ",q-2"; zero adds
			// nothing.
			int queue = g.GetRenderQueue();
			if (queue != 0)
			{
				key += ",q" + (queue > 0 ? "+" : "") + queue;
			}

			Material material = null;
			if (!dic.TryGetValue(key, out material))
			{
				var sm = ShaderManager.GetInstance();
				// Shaders are shared by name across images; only an unknown name causes a shader
				// to be generated and registered.
				var shader = sm.Find(shaderName);
				if (shader == null)
				{
					shader = sb.ToShader();
					sm.Regist(shader);
				}

				dic[key] = material = new Material(shader, image);
				material.key_ = key;
				material.UntiColor = sb.untiColor;
				material.RenderQueueOffset = queue;

				if (!clipRegion && g.blendMode_ == 1)
				{
					var mat = material.GetMaterial();
					var blendColor = g.blendColor_;
					mat.SetFloat("_BlendAlpha", blendColor.a);
					mat.SetColor("_BlendColor", new Color(blendColor.r, blendColor.g, blendColor.b, 1));
				}
			}
			material.NotAccessFrame = 0;
			return material;
		}

		/// <summary>
		/// 指定のマテリアルを取得
		/// </summary>
		/// <param name="shader">使用するシェーダー</param>
		/// <param name="image">使用するイメージ</param>
		/// <param name="args">置き換える参数[名前1, 値1, 名前2, 値2, ...]</param>
		public Material GetMaterial(Shader shader, Image image, params object[] args)
		{
			var img = image != null ? image : empty_;
			var shaderName = shader.name;

			Dictionary<string, Material> dic;
			if (!materlas_.TryGetValue(img, out dic))
			{
				materlas_[img] = dic = new Dictionary<string, Material>();
			}

			string key = shaderName;
			// Names and values are both joined in, so args ("_A", 1) give the shader name followed
			// by ":_A:1", and different values get separate materials.
			for (var i = 0; i < args.Length; i++)
			{
				key += ":" + args[i];
			}

			Material material = null;
			if (dic.TryGetValue(key, out material))
			{
				material.NotAccessFrame = 0;
				return material;
			}

			var sm = ShaderManager.GetInstance();
			if (sm.Find(shader.name) == null)
			{
				sm.Regist(shader);
			}

			dic[key] = material = new Material(shader, image);
			material.key_ = key;
			var mat = material.GetMaterial();
			// Arguments are read as name/value pairs; a value of a type not listed here is left
			// unset even though it still shaped the key.
			for (var i = 0; i < args.Length; i += 2)
			{
				var name = (string)args[i];
				var obj = args[i + 1];
				if (obj is int)
				{
					mat.SetInt(name, (int)obj);
				}
				else if (obj is float)
				{
					mat.SetFloat(name, (float)obj);
				}
				else if (obj is Color)
				{
					mat.SetColor(name, (Color)obj);
				}
				else if (obj is Vector4)
				{
					mat.SetVector(name, (Vector4)obj);
				}
				else if (obj is Matrix4x4)
				{
					mat.SetMatrix(name, (Matrix4x4)obj);
				}
				else if (obj is Texture)
				{
					mat.SetTexture(name, (Texture)obj);
				}
				else if (obj is Image)
				{
          mat.SetTexture(name, ((Image)obj).GetImage());
        }
				else if (obj is ComputeBuffer)
				{
					mat.SetBuffer(name, (ComputeBuffer)obj);
				}
			}
			return material;
		}

		/// <summary>
		/// 指定のマテリアルを取得
		/// </summary>
		/// <param name="image">使用するイメージ</param>
		/// <param name="material">複製元のマテリアル</param>
		public Material GetMaterial(Material material, Image image)
		{
			var img = image != null ? image : empty_;
			Dictionary<string, Material> dic;
			if (!materlas_.TryGetValue(img, out dic))
			{
				materlas_[img] = dic = new Dictionary<string, Material>();
			}

			Material cached;
			// The copy is stored under the source's key for the new image, so each source is
			// copied at most once per image.
			if (dic.TryGetValue(material.key_, out cached))
			{
				cached.NotAccessFrame = 0;
				return cached;
			}

			Material newMaterial;
			dic[material.key_] = newMaterial = new Material(material.GetMaterial(), image);
			newMaterial.RenderQueueOffset = material.RenderQueueOffset;

			return newMaterial;
		}

		/// <summary>
		/// 現在有効でないマテリアルを削除する
		/// </summary>
		public void RemoveInvalidMaterials()
		{
			IApplication.GetCurrentApp().GetTotalFrames();

			List<Image> removeImages = null;
			// Disposed images lose all their materials. For other images, each idle counter grows
			// by one per call, and at most one expired material per image is disposed per call.
			foreach (var image in materlas_.Keys)
			{
				if (image != null && image != empty_ && image.IsDisposed)
				{
					foreach (var value in materlas_[image])
					{
						value.Value.Dispose();
					}
					if (removeImages == null)
					{
						removeImages = new List<Image>();
					}
					removeImages.Add(image);
				}
				else
				{
					var materials = materlas_[image];
					string removeKey = null;
					foreach (var material in materials)
					{
						material.Value.NotAccessFrame++;
						// A counter of 51 expires a plain material, but an UntiColor one is kept
						// until the counter reaches 500.
						if (material.Value.NotAccessFrame > 50)
						{
							var remove = true;
							if (material.Value.UntiColor && material.Value.NotAccessFrame < 500)
							{
								remove = false;
							}
							if (remove)
							{
								material.Value.Dispose();
								removeKey = material.Key;
								break;
							}
						}
					}

					if (removeKey != null)
					{
						materials.Remove(removeKey);
					}
				}
			}

			// Images are removed after the loop because changing a dictionary while enumerating
			// its keys throws.
			if (removeImages != null)
			{
				foreach (var image in removeImages)
				{
					materlas_.Remove(image);
				}
			}
		}

		/// <summary>
		/// キャッシュを全て削除
		/// </summary>
		public void Clear()
		{
			// Disposes every cached material, including those under empty_; later lookups create
			// new ones.
			foreach (var image in materlas_.Keys)
			{
				foreach (var value in materlas_[image])
				{
					value.Value.Dispose();
				}
			}
			materlas_.Clear();
		}
	}
}
