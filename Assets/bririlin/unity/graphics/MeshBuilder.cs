/*
 * Accumulates primitives into vertex, texcoord, color and index arrays, keyed by the manager's
 * depth layer and split into groups that stay below the 65536 mesh limit. Each primitive begins
 * with CheckAndExpandGroup and a step down of the shared MeshManager.CurrentDepth, and vertex z is
 * scaled and offset by that depth. Indices are stored relative to the group's head and reported to
 * meshRecord_ when it exists. ConvertMesh copies a group into its reusable dynamic Mesh. Reset
 * clears counts but keeps storage, and UpdateRemoveMesh compacts a group after RemoveIndex queues
 * deletions.
 */
using System;
using System.Collections.Generic;
using Object = UnityEngine.Object;

using UnityEngine;

namespace bririlin.unity.graphics
{
	/// <summary>
	/// UnityのMesh生成を補助するクラス。
	/// ユーザで直接生成することは少ない。
	/// </summary>
	public class MeshBuilder : IDisposable
	{
		/// <summary>各レイヤーのメッシュデータ</summary>
		internal Dictionary<int, Layer> layers = new Dictionary<int, Layer>();

		private MeshManager meshMan;
		internal Layer currentLayer;
		/// <summary>
		/// When false, colors are neither stored, grown nor handed to the mesh, and Color arguments
		/// are ignored.
		/// </summary>
		internal bool vertexColor;
		internal int emptyFrames;
		/// <summary>
		/// Sum of the final z of every vertex added since Reset; the RectangleF quad adds its
		/// shared depth four times.
		/// </summary>
		internal float DepthTotal;

		/// <summary>
		/// With a depth buffer of 16 bits or fewer, or no offscreen target, the scale is 1024 and
		/// each primitive steps depth by 102.4; otherwise 1 and 0.1.
		/// </summary>
		private float DEPTH_SCALE;
		private float DEPTH_STEP;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="meshMan">メッシュマネージャー</param>
		/// <param name="vertexColor">頂点カラー使用時はtrue</param>
		public MeshBuilder(MeshManager meshMan, bool vertexColor)
		{
			this.meshMan = meshMan;
			this.vertexColor = vertexColor;
			// Layer 0 exists from the start, so the default-layer ConvertMesh and GetMesh find it
			// before any drawing.
			layers[0] = new Layer(this, 0);

			DEPTH_SCALE = meshMan.GetGraphics().GetDepthBits() <= 16 ? 1024 : 1;
			if (meshMan.offscreen_ == null)
			{
				DEPTH_SCALE = 1024;
			}
			DEPTH_STEP = 0.1f * DEPTH_SCALE;

			Reset();
		}

		/// <summary>
		/// メッシュデータをリセット
		/// </summary>
		public void Reset()
		{
			// Counts and heads return to zero while arrays, meshes and extra groups stay allocated
			// for refilling; only the counts say what is valid.
			foreach (var layer in layers.Values)
			{
				layer.currentGroup = 0;
				foreach (var group in layer.groups)
				{
					group.vertexCount = 0;
					group.indexCount = 0;
					group.head = 0;
				}
			}
			DepthTotal = 0;
		}

		/// <summary>
		/// Vertexを追加できる状態にする
		/// </summary>
		public void ReadyAddition()
		{
			// Call before the AddVertex/AddIndex calls of a new primitive. It may switch groups,
			// steps the depth, caches currentLayer and sets head so later indices count from this
			// primitive's first vertex.
			CheckAndExpandGroup();
			meshMan.CurrentDepth -= DEPTH_STEP;
			currentLayer = GetLayer();
			currentLayer.Current.head = currentLayer.Current.vertexCount;
		}

		/// <summary>
		/// レイヤーを取得
		/// </summary>
		private Layer GetLayer()
		{
			Layer layer;
			if (!layers.TryGetValue(meshMan.CurrentDepthLayer, out layer))
			{
				layer = new Layer(this, meshMan.CurrentDepthLayer);
				layers[meshMan.CurrentDepthLayer] = layer;
			}
			return layer;
		}

		/// <summary>
		/// グループチェックと追加
		/// </summary>
		protected void CheckAndExpandGroup()
		{
			// Works on the layer for the manager's current depth layer; callers assign
			// currentLayer themselves afterwards.
			var layer = GetLayer();
			if (layer.Current == null)
			{
				return;
			}
			var group = layer.Current;
			// The check runs before a primitive is added, so a group can pass these marks by one
			// primitive and the margin keeps that in range. A new group is appended only when none
			// remains from before Reset.
			if (group.vertexCount >= 60000 || group.indexCount >= 55000)
			{
				// Meshの容量制限は65536
				if (++layer.currentGroup == layer.groups.Count)
				{
					layer.groups.Add(new Group(this));
				}
				group = layer.Current;	// Resetで空にしたグループを使い回す
			}
			group.change = true;
		}

		/// <summary>
		/// 量チェックと追加
		/// </summary>
		/// <param name="add">追加する頂点数</param>
		protected void CheckAndExpand(int add)
		{
			var group = currentLayer.Current;

			// Grows by half again, capped at 65535 unless the request is larger: 40000+4 grows to
			// 60004, 50000+4 to 65535, 0+1 to 1. Texcoords, and colors when used, grow with the
			// vertices.
			if (group.verticies.Length < group.vertexCount + add)
			{
				int len = Math.Min(group.vertexCount + add + group.vertexCount / 2, Math.Max(65535, group.vertexCount + add));
				var newVerticies = new Vector3[len];
				var newTexcoords = new Vector2[len];
				Array.Copy(group.verticies, 0, newVerticies, 0, group.verticies.Length);
				Array.Copy(group.texcoords, 0, newTexcoords, 0, group.texcoords.Length);
				group.verticies = newVerticies;
				group.texcoords = newTexcoords;

				if (vertexColor)
				{
					var newColors = new Color[len];
					Array.Copy(group.colors, 0, newColors, 0, group.colors.Length);
					group.colors = newColors;
				}
			}
		}

		/// <summary>
		/// 頂点を追加
		/// </summary>
		public void AddVertex(float x, float y, float z, Color color)
		{
			AddVertex(x, y, z, 0, 0, color);
		}

		/// <summary>
		/// 頂点を追加
		/// </summary>
		public void AddVertex(Vector3 vertex, Color color)
		{
			AddVertex(vertex.x, vertex.y, vertex.z, 0, 0, color);
		}

		/// <summary>
		/// 頂点を追加
		/// </summary>
		public void AddVertex(float x, float y, float z, float u, float v)
		{
			AddVertex(x, y, z, u, v, Color.white);
		}

		/// <summary>
		/// 頂点を追加
		/// </summary>
		public void AddVertex(Vector3 vertex, float u, float v)
		{
			AddVertex(vertex.x, vertex.y, vertex.z, u, v, Color.white);
		}

		/// <summary>
		/// 頂点を追加
		/// </summary>
		public void AddVertex(float x, float y, float z, float u, float v, Color color)
		{
			// Uses currentLayer as ReadyAddition left it. CheckAndExpand may replace the arrays,
			// so they are read through the group after the call.
			var group = currentLayer.Current;
			CheckAndExpand(1);
			group.verticies[group.vertexCount].x = x;
			group.verticies[group.vertexCount].y = y;
			// With scale 1024, z 0.5 and CurrentDepth -204.8, the stored z is 512 - 204.8 = 307.2.
			group.verticies[group.vertexCount].z = z * DEPTH_SCALE + meshMan.CurrentDepth;
			group.texcoords[group.vertexCount].x = u;
			group.texcoords[group.vertexCount].y = v;

			if (vertexColor)
			{
				group.colors[group.vertexCount] = color;
			}
			DepthTotal += group.verticies[group.vertexCount].z;
			group.vertexCount++;
		}

		/// <summary>
		/// 頂点を追加
		/// </summary>
		public void AddVertex(Vector3 vertex, float u, float v, Color color)
		{
			AddVertex(vertex.x, vertex.y, vertex.z, u, v, color);
		}

		/// <summary>
		/// 四角を追加
		/// </summary>
		/// <param name="vertices">4頂点の座標</param>
		public void AddQuad(Vector3[] vertices, float tu, float tv, float tw, float th)
		{
			AddQuad(vertices, tu, tv, tw, th, Color.white);
		}

		/// <summary>
		/// 四角を追加
		/// </summary>
		/// <param name="vertices">4頂点の座標</param>
		public void AddQuad(Vector3[] vertices, float tu, float tv, float tw, float th, Color color)
		{
			CheckAndExpandGroup();

			meshMan.CurrentDepth -= DEPTH_STEP;
			var group = (currentLayer = GetLayer()).Current;

			CheckAndExpand(4);
			group.head = group.vertexCount;
			// Corners 0..3 get texcoords (tu, tv+th), (tu+tw, tv+th), (tu+tw, tv) and (tu, tv),
			// and the triangles below are 0-1-2 and 0-2-3.
			for (var i = 0; i < vertices.Length; i++)
			{
				group.verticies[group.vertexCount].x = vertices[i].x;
				group.verticies[group.vertexCount].y = vertices[i].y;
				group.verticies[group.vertexCount].z = vertices[i].z * DEPTH_SCALE + meshMan.CurrentDepth;
				group.texcoords[group.vertexCount].x = tu;
				group.texcoords[group.vertexCount].y = tv;
				if (i == 1 || i == 2)
				{
					group.texcoords[group.vertexCount].x += tw;
				}
				if (i == 0 || i == 1)
				{
					group.texcoords[group.vertexCount].y += th;
				}

				if (vertexColor)
				{
					group.colors[group.vertexCount] = color;
				}
				DepthTotal += group.verticies[group.vertexCount].z;
				group.vertexCount++;
			}
			// Index storage grows to current + needed + 6 + half of current: 100 indices needing 6
			// more become an array of 162.
			if (group.indicies.Length < group.indexCount + 6)
			{
				var ids = new int[group.indexCount + 6 + 6 + group.indexCount / 2];
				Array.Copy(group.indicies, 0, ids, 0, group.indicies.Length);
				group.indicies = ids;
			}

			// Recorded before writing, with the start position and count of the indices about to
			// be added; UpdateRemoveMesh relies on that start.
			if (meshMan.meshRecord_ != null)
			{
				meshMan.meshRecord_.Add(group, group.indexCount, 6);
			}

			group.indicies[group.indexCount] = group.head;
			group.indicies[group.indexCount + 1] = group.head + 1;
			group.indicies[group.indexCount + 2] = group.head + 2;

			group.indicies[group.indexCount + 3] = group.head;
			group.indicies[group.indexCount + 4] = group.head + 2;
			group.indicies[group.indexCount + 5] = group.head + 3;

			group.indexCount += 6;
		}

		/// <summary>
		/// 四角を追加
		/// </summary>
		public void AddQuad(RectangleF dst, float tu, float tv, float tw, float th, Color color)
		{
			CheckAndExpandGroup();
			meshMan.CurrentDepth -= DEPTH_STEP;
			var group = (currentLayer = GetLayer()).Current;

			CheckAndExpand(4);
			group.head = group.vertexCount;
			var depth = meshMan.CurrentDepth;

			// This overload takes no z, so every corner sits exactly at CurrentDepth with no
			// scaling.
			DepthTotal += depth * 4;

			group.verticies[group.vertexCount].x = dst.left;
			group.verticies[group.vertexCount].y = dst.top;
			group.verticies[group.vertexCount].z = depth;
			group.texcoords[group.vertexCount].x = tu;
			group.texcoords[group.vertexCount].y = tv + th;
			if (vertexColor)
			{
				group.colors[group.vertexCount] = color;
			}
			group.vertexCount++;

			group.verticies[group.vertexCount].x = dst.right;
			group.verticies[group.vertexCount].y = dst.top;
			group.verticies[group.vertexCount].z = depth;
			group.texcoords[group.vertexCount].x = tu + tw;
			group.texcoords[group.vertexCount].y = tv + th;
			if (vertexColor)
			{
				group.colors[group.vertexCount] = color;
			}
			group.vertexCount++;

			group.verticies[group.vertexCount].x = dst.right;
			group.verticies[group.vertexCount].y = dst.bottom;
			group.verticies[group.vertexCount].z = depth;
			group.texcoords[group.vertexCount].x = tu + tw;
			group.texcoords[group.vertexCount].y = tv;
			if (vertexColor)
			{
				group.colors[group.vertexCount] = color;
			}
			group.vertexCount++;

			group.verticies[group.vertexCount].x = dst.left;
			group.verticies[group.vertexCount].y = dst.bottom;
			group.verticies[group.vertexCount].z = depth;
			group.texcoords[group.vertexCount].x = tu;
			group.texcoords[group.vertexCount].y = tv;
			if (vertexColor)
			{
				group.colors[group.vertexCount] = color;
			}
			group.vertexCount++;

			if (group.indicies.Length < group.indexCount + 6)
			{
				var ids = new int[group.indexCount + 6 + 6 + group.indexCount / 2];
				Array.Copy(group.indicies, 0, ids, 0, group.indicies.Length);
				group.indicies = ids;
			}

			if (meshMan.meshRecord_ != null)
			{
				meshMan.meshRecord_.Add(group, group.indexCount, 6);
			}

			group.indicies[group.indexCount] = group.head;
			group.indicies[group.indexCount + 1] = group.head + 1;
			group.indicies[group.indexCount + 2] = group.head + 2;

			group.indicies[group.indexCount + 3] = group.head;
			group.indicies[group.indexCount + 4] = group.head + 2;
			group.indicies[group.indexCount + 5] = group.head + 3;

			group.indexCount += 6;
		}

		/// <summary>
		/// 四角を追加
		/// </summary>
		public void AddQuad(RectangleF dst, float tu, float tv, float tw, float th)
		{
			AddQuad(dst, tu, tv, tw, th, Color.white);
		}

		/// <summary>
		/// 頂点インデックスを追加
		/// </summary>
		public void AddIndex(int tris)
		{
			var group = currentLayer.Current;

			if (group.indicies.Length < group.indexCount + 1)
			{
				var ids = new int[group.indexCount + 1 + 6 + group.indexCount / 2];
				Array.Copy(group.indicies, 0, ids, 0, group.indicies.Length);
				group.indicies = ids;
			}

			if (meshMan.meshRecord_ != null)
			{
				meshMan.meshRecord_.Add(group, group.indexCount, 1);
			}

			// The argument is an offset from head, so 0 is the first vertex of the current
			// primitive.
			group.indicies[group.indexCount] = group.head + tris;
			group.indexCount++;
		}

		/// <summary>
		/// 指定してインデックスを追加
		/// </summary>
		public void AddIndicies(params int[] tris)
		{
			var group = currentLayer.Current;

			if (group.indicies.Length < group.indexCount + tris.Length)
			{
				var ids = new int[group.indexCount + tris.Length + 6 + group.indexCount / 2];
				Array.Copy(group.indicies, 0, ids, 0, group.indicies.Length);
				group.indicies = ids;
			}

			if (meshMan.meshRecord_ != null)
			{
				meshMan.meshRecord_.Add(group, group.indexCount, tris.Length);
			}

			for (var t = 0; t < tris.Length; t++)
			{
				group.indicies[group.indexCount] = group.head + tris[t];
				group.indexCount++;
			}	
		}

		/// <summary>
		/// 指定してインデックスを追加
		/// </summary>
		public void AddIndicies(int[] tris, int count)
		{
			var group = currentLayer.Current;

			if (group.indicies.Length < group.indexCount + count)
			{
				var ids = new int[group.indexCount + count + 6 + group.indexCount / 2];
				Array.Copy(group.indicies, 0, ids, 0, group.indicies.Length);
				group.indicies = ids;
			}

			if (meshMan.meshRecord_ != null)
			{
				meshMan.meshRecord_.Add(group, group.indexCount, count);
			}

			for (var t = 0; t < count; t++)
			{
				group.indicies[group.indexCount] = group.head + tris[t];
				group.indexCount++;
			}
		}

		/// <summary>
		/// 最後の頂点を元に三角形を構成
		/// </summary>
		public void AddTriangleIndicies()
		{
			var group = currentLayer.Current;

			if (group.indicies.Length < group.indexCount + 3)
			{
				var ids = new int[group.indexCount + 3 + 6 + group.indexCount / 2];
				Array.Copy(group.indicies, 0, ids, 0, group.indicies.Length);
				group.indicies = ids;
			}

			if (meshMan.meshRecord_ != null)
			{
				meshMan.meshRecord_.Add(group, group.indexCount, 3);
			}

			// Connects head, head+1 and head+2, the first three vertices of the current primitive.
			group.indicies[group.indexCount++] = group.head;
			group.indicies[group.indexCount++] = group.head + 1;
			group.indicies[group.indexCount++] = group.head + 2;
		}

		/// <summary>
		/// 最後の頂点を元に四角を構成
		/// </summary>
		public void AddQuadIndicies()
		{
			var group = currentLayer.Current;

			if (group.indicies.Length < group.indexCount + 6)
			{
				var ids = new int[group.indexCount + 6 + 6 + group.indexCount / 2];
				Array.Copy(group.indicies, 0, ids, 0, group.indicies.Length);
				group.indicies = ids;
			}

			if (meshMan.meshRecord_ != null)
			{
				meshMan.meshRecord_.Add(group, group.indexCount, 6);
			}

			group.indicies[group.indexCount++] = group.head;
			group.indicies[group.indexCount++] = group.head + 1;
			group.indicies[group.indexCount++] = group.head + 2;

			group.indicies[group.indexCount++] = group.head;
			group.indicies[group.indexCount++] = group.head + 2;
			group.indicies[group.indexCount++] = group.head + 3;
		}

		/// <summary>
		/// Canvus用のMeshを作成とする
		/// </summary>
		public Mesh ConvertMesh(int layer = 0)
		{
			// Returns null when no layer with that key has been created.
			foreach (var lay in layers)
			{
				if (lay.Key == layer)
				{
					return ConvertMesh(lay.Value);
				}
			}
			return null;
		}

		internal Mesh ConvertMesh(Layer layer)
		{
			if (layer == null)
			{
				return null;
			}
			// Only the group currently being filled is converted; earlier groups of an overflowing
			// layer are left as they are.
			return ConvertMesh(layer.Current);
		}

		internal Mesh ConvertMesh(Group group)
		{
			if (group == null)
			{
				return null;
			}

			// The triangles list is reused, trimmed or extended to exactly indexCount entries.
			while (group.triangles.Count > group.indexCount)
			{
				group.triangles.RemoveAt(group.triangles.Count - 1);
			}
			for (var i = 0; i < group.indexCount; i++)
			{
				if (i < group.triangles.Count)
				{
					group.triangles[i] = group.indicies[i];
				}
				else
				{
					group.triangles.Add(group.indicies[i]);
				}
			}

			// Clearing first drops the old triangles, so a vertex array of a different length
			// cannot clash with indices from the previous contents.
			group.mesh.Clear();
			// Whole arrays are handed over, so the mesh's vertex count is the array length; slots
			// past vertexCount are referenced by no triangle.
			group.mesh.vertices = group.verticies;
			group.mesh.uv = group.texcoords;
			if (vertexColor)
			{
				group.mesh.colors = group.colors;
			}
			group.mesh.SetTriangles(group.triangles, 0);
			return group.mesh;
		}

		/// <summary>
		/// Canvusに描画するためのメッシュを取得
		/// </summary>
		public Mesh GetMesh(int layer = 0)
		{
			foreach (var lay in layers)
			{
				if (lay.Key == layer)
				{
					// Returns the current group's mesh as last converted; nothing is rebuilt.
					return lay.Value.Current.mesh;
				}
			}
			return null;
		}

		/// <summary>
		/// メッシュデータの三角形の数を数える
		/// </summary>
		public int GetTriangleCount()
		{
			var count = 0;
			foreach (var layer in layers)
			{
				foreach (var group in layer.Value.groups)
				{
					count += group.indexCount;
				}
			}
			// Counts indices in every group of every layer; a partial triangle left by single
			// AddIndex calls is dropped by the integer division.
			return count / 3;
		}

		/// <summary>
		/// メッシュ変数としての頂点数
		/// </summary>
		public int GetVertexCount()
		{
			var count = 0;
			foreach (var layer in layers)
			{
				foreach (var group in layer.Value.groups)
				{
					count += group.vertexCount;
				}
			}
			return count;
		}

		public override bool Equals(object obj)
		{
			// obj is typed object, so == compares references.
			return this == obj;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>
		/// リリースに相当する処理、複数呼ばれても安全
		/// </summary>
		public void Dispose()
		{
			// After the first call every mesh field is null, so later calls destroy nothing; the
			// builder cannot be filled again because its arrays are gone.
			foreach (var layer in layers.Values)
			{
				foreach (var group in layer.groups)
				{
					if (group.mesh != null)
					{
						UnityEngine.Object.Destroy(group.mesh);
					}
					group.mesh = null;
					group.verticies = null;
					group.texcoords = null;
					group.colors = null;
					group.indicies = null;
					group.triangles = null;
				}
			}
		}

		/// <summary>
		/// 頂点カラーの使用有無
		/// </summary>
		public bool HasVertexColor()
		{
			return vertexColor;
		}

		internal class Layer
		{
			internal int layer;
			internal int currentGroup;
			internal List<Group> groups = new List<Group>();

			private const int DEPTH_MAX = 1498976;

			internal Layer(MeshBuilder mb, int layer)
			{
				this.layer = layer;
				groups.Add(new Group(mb));
			}

			/// <summary>
			/// The constructor adds one group, so Current is valid for every layer.
			/// </summary>
			internal Group Current
			{
				get { return groups[currentGroup]; }
			}

			/// <summary>
			/// 全グループのインデックス数の合計を取得
			/// </summary>
			internal int GetIndexCount()
			{
				int len = 0;
				for (var i = 0; i < groups.Count; i++)
				{
					len += groups[i].indexCount;
				}
				return len;
			}
		}

		internal class Group
		{
			internal MeshBuilder builder;
			internal int vertexCount;
			internal int indexCount;
			internal bool vertexColor;
			/// <summary>
			/// Vertex index where the current primitive begins; builder-written indices are head
			/// plus an offset.
			/// </summary>
			internal int head;
			internal bool change;

			internal Mesh mesh = new Mesh();
			internal Vector3[] verticies = new Vector3[0];
			internal Vector2[] texcoords = new Vector2[0];
			internal Color[] colors = new Color[0];
			internal int[] indicies = new int[0];
			internal List<int> triangles = new List<int>();
			/// <summary>
			/// Positions in indicies, not vertex numbers, queued for UpdateRemoveMesh.
			/// </summary>
			internal List<int> removeIndicies = new List<int>();

			internal Group(MeshBuilder mb)
			{
				builder = mb;
				vertexColor = mb.vertexColor;
				mesh.MarkDynamic();
			}

			/// <summary>
			/// Also flags the owning manager through AlterStaticMesh.
			/// </summary>
			internal void RemoveIndex(int index)
			{
				removeIndicies.Add(index);
				change = true;
				builder.meshMan.AlterStaticMesh = true;
			}

			/// <summary>
			/// Drops the queued index positions and every vertex they reference, compacts both
			/// arrays, and moves the start positions of this group's records in list. With quads on
			/// vertices 0-3 and 4-7 and indices 0-11, removing positions 0-5 drops vertices 0-3.
			/// Vertices 4-7 become 0-3, the remaining indices become 0,1,2,0,2,3, and a record
			/// starting at 6 now starts at 0. The queue is emptied as it is used.
			/// </summary>
			public void UpdateRemoveMesh(List<MeshRecord> list)
			{
				if (removeIndicies.Count <= 0)
				{
					return;
				}

				// 不要な頂点を探す
				var indexes = new int[vertexCount];
				for (var i = 0; i < removeIndicies.Count; i++)
				{
					// Marking must happen while indicies still holds old vertex numbers, before
					// the index compaction below.
					indexes[indicies[removeIndicies[i]]] = -1;
				}

				// 頂点を削除
				var newVCount = 0;
				// Kept vertices slide down in order, and indexes becomes an old-to-new vertex map.
				for (var i = 0; i < vertexCount; i++)
				{
					if (indexes[i] != -1)
					{
						indexes[i] = newVCount;
						verticies[newVCount] = verticies[i];
						if (texcoords != null && i < texcoords.Length)
						{
							texcoords[newVCount] = texcoords[i];
						}
						if (colors != null && i < colors.Length)
						{
							colors[newVCount] = colors[i];
						}
						newVCount++;
					}
				}
				vertexCount = newVCount;

				// 削除インデックスを昇順にソート
				for (var i = 0; i < removeIndicies.Count - 1; i++)
				{
					// Ascending order is needed by the back-to-front RemoveAt and by the
					// single-pointer walk over indices below.
					for (var j = removeIndicies.Count - 1; j > i; j--)
					{
						if (removeIndicies[j - 1] > removeIndicies[j])
						{
							int tmp = removeIndicies[j];
							removeIndicies[j] = removeIndicies[j - 1];
							removeIndicies[j - 1] = tmp;
						}
					}
				}

				// 記録リストを作成して登録
				var recordIndices = new List<int[]>();
				// One slot per index position; each record of this group goes in the slot of its
				// first index, and other slots stay null.
				for (var i = 0; i < indexCount; i++)
				{
					recordIndices.Add(null);
				}
				for (var i = 0; i < list.Count; i++)
				{
					for (var j = 0; j < list[i].Groups.Count; j++)
					{
						if (list[i].Groups[j] == this)
						{
							recordIndices[list[i].Indicies[j][0]] = list[i].Indicies[j];
						}
					}
				}

				// 記録リストの削除
				for (var i = removeIndicies.Count - 1; i >= 0; i--)
				{
					// Removing from the highest position down keeps lower positions valid as the
					// list shrinks, so each remaining slot number is its record's new start.
					recordIndices.RemoveAt(removeIndicies[i]);
				}
				for (var i = 0; i < recordIndices.Count; i++)
				{
					if (recordIndices[i] != null)
					{
						recordIndices[i][0] = i;
					}
				}

				// インデックスを削除
				var removeIndex = removeIndicies[0];
				int newICount = 0;
				// removeIndex is the smallest queued position not yet passed; matching positions
				// are skipped and consumed, and all others are copied forward.
				for (var i = 0; i < indexCount; i++)
				{
					if (i == removeIndex)
					{
						removeIndicies.RemoveAt(0);
						if (removeIndicies.Count > 0)
						{
							removeIndex = removeIndicies[0];
						}
					}
					else
					{
						// Kept indices are renumbered through the vertex map built above.
						indicies[newICount] = indexes[indicies[i]];
						newICount++;
					}
				}
				indexCount = newICount;
			}
		}
	}
}
