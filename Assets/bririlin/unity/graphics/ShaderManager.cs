using System.Collections.Generic;
using UnityEngine;

namespace bririlin.unity.graphics
{
	/// <summary>
	/// 作ったシェーダーを名前で覚えておく.
	/// </summary>
	public class ShaderManager
	{
		private static ShaderManager instance_;
		private Dictionary<string, Shader> shaders_ = new Dictionary<string, Shader>();

		protected ShaderManager()
		{
		}

		public static ShaderManager GetInstance()
		{
			if (instance_ == null)
			{
				instance_ = new ShaderManager();
			}
			return instance_;
		}

		public Shader Find(string name)
		{
			Shader shader;
			if (shaders_.TryGetValue(name, out shader))
			{
				return shader;
			}
			return null;
		}

		public void Regist(Shader shader)
		{
			if (shader != null)
			{
				shaders_[shader.name] = shader;
			}
		}
	}
}
