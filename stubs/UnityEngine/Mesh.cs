// Stand-in for the Unity engine (UnityEngine.Mesh): the engine can't run here and there is no renderer; a mesh
// keeps the vertices, uvs, colours and triangles it is given.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Mesh : Object
	{
		private readonly List<int[]> triangles_ = new List<int[]>();

		public Mesh()
		{
		}

		public Vector3[] vertices { get; set; } = new Vector3[0];

		public Vector2[] uv { get; set; } = new Vector2[0];

		public Color[] colors { get; set; } = new Color[0];

		public void SetTriangles(List<int> triangles, int submesh)
		{
			while (triangles_.Count <= submesh)
			{
				triangles_.Add(new int[0]);
			}
			triangles_[submesh] = triangles.ToArray();
		}

		public void Clear()
		{
			vertices = new Vector3[0];
			uv = new Vector2[0];
			colors = new Color[0];
			triangles_.Clear();
		}

		public void MarkDynamic() { }

		public void Optimize() { }

		public void RecalculateBounds() { }
	}
}
