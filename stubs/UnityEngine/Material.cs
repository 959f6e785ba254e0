// Stand-in for the Unity engine (UnityEngine.Material): the engine can't run here and there is no renderer; a
// material keeps the shader and the values set on it, and takes any pass it is asked to draw with.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		internal readonly Dictionary<string, object> values_ = new Dictionary<string, object>();

		public Material(Shader shader)
		{
			this.shader = shader;
			name = shader == null ? "" : shader.name;
		}

		public Shader shader { get; set; }

		private void Put(string name, object value)
		{
			lock (values_)
			{
				values_[name] = value;
			}
		}

		public void SetFloat(string name, float value) { Put(name, value); }

		public void SetInt(string name, int value) { Put(name, value); }

		public void SetColor(string name, Color value) { Put(name, value); }

		public void SetVector(string name, Vector4 value) { Put(name, value); }

		public void SetMatrix(string name, Matrix4x4 value) { Put(name, value); }

		public void SetTexture(string name, Texture value) { Put(name, value); }

		public void SetBuffer(string name, ComputeBuffer value) { Put(name, value); }

		public bool SetPass(int pass) { return true; }
	}
}
