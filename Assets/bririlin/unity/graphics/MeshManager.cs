/*
 * Collects per-material triangle batches each frame and draws them in layer and render-queue
 * order, either immediately through GL calls or as Unity meshes when an offscreen target is set. A
 * frame runs BeginMesh, which drops disposed materials and resets every builder, then drawing code
 * that fetches builders by material and positions them with SetDepth and its depth helpers, then
 * EndMesh or EndAlterRender, which rebuild the flat layerMeshes_ draw list that RenderMesh walks.
 * Builders kept empty for long enough are disposed. MeshRecord remembers index ranges written into
 * groups so they can be removed later.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using bririlin.unity.form;
using bririlin.unity.ui;
using bririlin.unity.util;

namespace bririlin.unity.graphics
{
	public class MeshManager
	{
		/// <summary>
		/// Depth values are centred on DEPTH_MAX / 2 (750000): SetDepth maps a caller depth of 0 to
		/// 750000 and larger depths to smaller values.
		/// </summary>
		internal const int DEPTH_MAX = 1500000;
		
		internal bririlin.unity.ui.Graphics graphics_;
		internal bool dynamic_;
		internal Offscreen offscreen_;
		internal bool isLowDepth_;
		
		/// <summary>
		/// Lookup from material to its builder; sortedMeshList_ holds the same pairs in ascending
		/// RenderQueue order, and both must be kept in step on every add and remove.
		/// </summary>
		internal Dictionary<Material, MeshBuilder> meshList_ = new Dictionary<Material, MeshBuilder>();
		internal List<KeyValuePair<Material, MeshBuilder>> sortedMeshList_ = new List<KeyValuePair<Material, MeshBuilder>>();	// Order of layer to be rendered.
		
		/// <summary>
		/// Smallest CurrentDepth overwritten by SetDepth since BeginMesh, which SetDepthFront
		/// returns to.
		/// </summary>
		internal float frontDepth_;
		
		internal float CurrentDepth;
		internal int CurrentDepthLayer;	// Rendering layer

		internal bool AlterStaticMesh;
		/// <summary>
		/// Count of valid entries at the front of layerMeshes_; entries past it are kept for reuse
		/// and not drawn.
		/// </summary>
		internal int layerMeshesNum_;
		internal List<LayerMesh> layerMeshes_ = new List<LayerMesh>();
		internal MeshRecord meshRecord_;
		internal List<MeshRecord> meshRecordList_ = new List<MeshRecord>();
		
		/// <summary>
		/// Copies only the configuration fields; the new manager starts with no builders, layers or
		/// records.
		/// </summary>
		public MeshManager(MeshManager meshMan)
		{
			graphics_ = meshMan.graphics_;
			dynamic_ = meshMan.dynamic_;
			offscreen_ = meshMan.offscreen_;
			isLowDepth_ = meshMan.isLowDepth_;
		}
		
		public MeshManager(bririlin.unity.ui.Graphics g, Offscreen offscreen = null, bool dynamic = true)
		{
			graphics_ = g;
			dynamic_ = dynamic;
			offscreen_ = offscreen;
			// 16-bit or smaller depth buffers turn on the scaling applied in SetDepth and
			// GetDepthBack.
			isLowDepth_ = g.GetDepthBits() <= 16;
		}
		
		internal class LayerMesh
		{
			public Material Material;
			public MeshBuilder.Layer Layer;
			public int Queue;

			public void Init(Material material, MeshBuilder.Layer layer)
			{
				this.Material = material;
				this.Layer = layer;
				// The layer number outweighs the material queue as long as RenderQueue stays below
				// 100000, e.g. layer 2 with queue 3000 gives 203000, which sorts after any layer-1
				// entry.
				this.Queue = layer.layer * 100000 + this.Material.RenderQueue;
			}
		}
		
		public MeshBuilder GetMeshBuilder(Material material)
		{
			MeshBuilder mb;
			if (!meshList_.TryGetValue(material, out mb))
			{
				meshList_[material] = mb = new MeshBuilder(this, !material.UntiColor);
				
				int renderQueue = material.RenderQueue;

				// Inserts before the first entry whose queue is greater or equal, so with queues
				// [2000, 3000] a new 3000 material goes to index 1, ahead of the existing 3000;
				// the extra iteration appends when no such entry exists.
				for (int i=0; i < sortedMeshList_.Count + 1; i++)
				{
					if (i == sortedMeshList_.Count || renderQueue <= sortedMeshList_[i].Key.RenderQueue)
					{
						sortedMeshList_.Insert(i, new KeyValuePair<Material, MeshBuilder>(material, mb));
						break;
					}
				}
			}
			
			return mb;
		}
		
		public void BeginMesh()
		{
			// Must run before the resets so disposed materials are not reset or rendered this
			// frame.
			RemoveInvalidMeshes();
			
			foreach (var pair in meshList_)
			{
				pair.Value.Reset();
			}
			
			for (int i = 0, num = meshRecordList_.Count; i < num; i++)
			{
				// Records from the last frame become unusable here: Delete on them returns false
				// afterwards.
				meshRecordList_[i].Dispose();
			}
			meshRecordList_.Clear();
			
			int depth = 1498976;
			
			CurrentDepth = depth;
			CurrentDepthLayer = 0;
			
			frontDepth_ = depth;
		}
		
		public void EndMesh()
		{
			AlterStaticMesh = false;
			
			FormManagerBase manager = IApplication.GetCurrentApp().GetFormManager();
			// Empty builders are counted and removed only while the top form is the main window;
			// otherwise their counters stay as they are.
			if (manager != null && manager.GetTopForm() != null && manager.GetTopForm().CheckMainWindow())
			{
				// Remove empty MeshBuilder after some frames.
				List<KeyValuePair<Material, MeshBuilder>> removeList = null;
				foreach (var pair in meshList_)
				{
					if (pair.Value.GetTriangleCount() == 0)
					{
						pair.Value.emptyFrames++;
						
						// The counter resets whenever the builder has triangles, so removal needs
						// 100 consecutive empty frames; the equality test adds each builder to the
						// list once.
						if (pair.Value.emptyFrames == 100)
						{
							if (removeList == null)
							{
								removeList = new List<KeyValuePair<Material, MeshBuilder>>();
							}
							removeList.Add(pair);
						}
					}
					else
					{
						pair.Value.emptyFrames = 0;
					}
				}
				
				if (removeList != null)
				{
					foreach (var pair in removeList)
					{
						pair.Value.Dispose();
						
						meshList_.Remove(pair.Key);
						
						// Scans backwards so RemoveAt does not shift entries still to be checked.
						for (int i=sortedMeshList_.Count-1; i >= 0; i--)
						{
							if (sortedMeshList_[i].Key == pair.Key)
							{
								sortedMeshList_.RemoveAt(i);
							}
						}
					}
				}
			}
			
			UpdateLayerMeshes();
		}
		
		public void RenderMesh(Matrix4x4 matrix)
		{
			if (offscreen_ == null) // 非RenderTexture
			{
				RenderMeshGL(matrix);
			}
			else
			{
				// Offscreen path draws the meshes prepared by UpdateLayerMeshes or EndAlterRender
				// with DrawMeshNow; GLClear runs each time the layer number changes between
				// neighbouring entries.
				for (int i=0; i < layerMeshesNum_; i++)
				{
					if (i != 0 && layerMeshes_[i - 1].Layer.layer != layerMeshes_[i].Layer.layer)
					{
						graphics_.GLClear(true, false, false);
					}
					
					var layer = layerMeshes_[i].Layer;
					var mat = layerMeshes_[i].Material;
					
					bool first = false;
					foreach (MeshBuilder.Group group in layer.groups)
					{
						if (group.indexCount > 0)
						{
							// SetPass is issued once per entry and only if some group has indices,
							// so materials with nothing to draw set no pass.
							if (!first)
							{
								mat.NotAccessFrame = 0;
								mat.SetPass(0);
								first = true;
							}
							
							UnityEngine.Graphics.DrawMeshNow(group.mesh, matrix);
							if (Log.IsLoggingDrawCall)
							{
								Log.AddLogDrawCall(mat, 1);
							}
						}
					}
				}
			}
		}
		
		private void RenderMeshGL(Matrix4x4 matrix)
		{
			GL.PushMatrix();
			GL.LoadPixelMatrix();
			GL.Viewport(new Rect(0f, 0f, Screen.width, Screen.height));
			
			for (int i=0; i < layerMeshesNum_; i++)
			{
				if (i != 0 && layerMeshes_[i - 1].Layer.layer != layerMeshes_[i].Layer.layer)
				{
					graphics_.GLClear(true, false, false);
				}
				
				var layer = layerMeshes_[i].Layer;
				var mat = layerMeshes_[i].Material;
				
				bool first = false;
				foreach (MeshBuilder.Group group in layer.groups)
				{
					if (group.indexCount > 0)
					{
						if (!first)
						{
							mat.NotAccessFrame = 0;
							mat.SetPass(0);
							first = true;
						}

						GL.Begin(GL.TRIANGLES);
						for (int j=0; j < group.indexCount; j++)
						{
							int index = group.indicies[j];
							if (group.vertexColor)
							{
								GL.Color(group.colors[index]);
							}
							GL.TexCoord2(group.texcoords[index].x, group.texcoords[index].y);
							// Scales depth into GL space, e.g. z = 750000 becomes 750000 * -99.9 /
							// 1500000 = -49.95.
							GL.Vertex3(group.verticies[index].x, group.verticies[index].y, group.verticies[index].z * -99.9f / DEPTH_MAX);
						}
						GL.End();
						
						if (Log.IsLoggingDrawCall)
						{
							Log.AddLogDrawCall(mat, 1);
						}
					}
				}
			}
			
			GL.PopMatrix();
		}
		
		public void RemoveInvalidMeshes()
		{
			List<Material> removeList = null;

			// Walks backwards so RemoveAt on sortedMeshList_ keeps unvisited indices valid; the
			// matching layerMeshes_ entries are also dropped so RenderMesh cannot reach the
			// disposed material before the list is rebuilt.
			for (int i = sortedMeshList_.Count - 1; i >= 0; i--)
			{
				KeyValuePair<Material, MeshBuilder> pair = sortedMeshList_[i];
				Image image = pair.Key.GetImage();
				if (pair.Key.IsDisposed || (image != null && image.IsDisposed))
				{
					pair.Value.Dispose();
					
					if (removeList == null) removeList = new List<Material>();
					removeList.Add(pair.Key);
					
					for (int j = layerMeshesNum_ - 1; j >= 0; j--)
					{
						if (layerMeshes_[j].Material == pair.Key)
						{
							layerMeshes_.RemoveAt(j);
							layerMeshesNum_--;
						}
					}
					
					sortedMeshList_.RemoveAt(i);
				}
			}

			if (removeList != null)
			{
				foreach (Material mat in removeList)
				{
					meshList_.Remove(mat);
				}
			}
		}
		
		// 壊れたMeshの存在を調べる。
		// Check if MeshBuilder have broken mesh (Renderer might have disposed.)
		public bool CheckBrokenMesh()
		{
			foreach (var pair in meshList_)
			{
				Material mat = pair.Key;
				var image = mat.GetImage();
				if (mat.IsDisposed || (image != null && image.IsDisposed))
				{
					return true;
				}
			}

			return false;
		}
		
		public void SetDepth(int depth, bool back=false)
		{
			// Example without back or low depth: depth 100 gives CurrentDepth 749900. With back,
			// GetDepthBack is added first; in low-depth mode it was divided by the scale, so
			// multiplying here brings it back close to -DEPTH_MAX / 2.
			int offset = depth;
			if (back) offset += GetDepthBack();
			if (isLowDepth_) offset = (int)(offset * Offscreen.lowDepthScaling_);
			
			depth = DEPTH_MAX / 2 - offset;
			
			// Remembers the previous depth if it was the frontmost so far before it is
			// overwritten.
			if (CurrentDepth < frontDepth_)
			{
				frontDepth_ = CurrentDepth;
			}
			
			CurrentDepth = depth;
		}
		
		public void SetDepthLayer(int layer)
		{
			CurrentDepthLayer = layer;
		}
		
		public int GetDepthLayer()
		{
			return CurrentDepthLayer;
		}
		
		public int GetDepthBack()
		{
			int max = -DEPTH_MAX / 2;
			if (isLowDepth_) max = (int)(max / Offscreen.lowDepthScaling_);
			
			return max;
		}
		
		public int GetDepthMin()
		{
			return -DEPTH_MAX / 2 + 1;
		}
		
		public int GetDepthMax()
		{
			return DEPTH_MAX / 2;
		}
		
		public void SetDepthFront()
		{
			if (frontDepth_ < CurrentDepth)
			{
				CurrentDepth = frontDepth_;
			}
		}
		
		public void Clear()
		{
			// Only builders holding triangles are disposed; the rest are simply dropped from both
			// lists.
			foreach (var pair in meshList_)
			{
				if (pair.Value.GetTriangleCount() > 0)
				{
					pair.Value.Dispose();
				}
			}
			
			meshList_.Clear();
			sortedMeshList_.Clear();
			
			// Zeroing the count makes RenderMesh draw nothing while keeping the LayerMesh objects
			// for reuse.
			layerMeshesNum_ = 0;
		}
		
		public bool IsDynamic()
		{
			return dynamic_;
		}
		
		public bririlin.unity.ui.Graphics GetGraphics()
		{
			return graphics_;
		}
		
		public void UpdateLayerMeshes()
		{
			// min and max track the layer numbers seen, so the sort can be skipped when all
			// entries share one layer: they then arrive in sortedMeshList_ order, which already
			// ascends by RenderQueue and therefore by Queue.
			int min = int.MaxValue;
			int max = int.MinValue;
			layerMeshesNum_ = 0;
			
			foreach (var pair in sortedMeshList_)
			{
				var builder = pair.Value;
				foreach (MeshBuilder.Layer layer in builder.layers.Values)
				{
					int indexCount = 0;
					foreach (MeshBuilder.Group group in layer.groups)
					{
						indexCount += group.indexCount;
					}
					
					if (indexCount > 0)
					{
						if (layer.layer < min) min = layer.layer;
						if (layer.layer > max) max = layer.layer;
						
						if (layerMeshesNum_ >= layerMeshes_.Count)
						{
							layerMeshes_.Add(new LayerMesh());
						}
						
						if (offscreen_ != null)
						{
							foreach (MeshBuilder.Group group in layer.groups)
							{
								if (group.indexCount > 0)
								{
								    group.mesh = builder.ConvertMesh(group);
									group.mesh.Optimize();
									group.mesh.RecalculateBounds();
								}
							}
						}
						
						// Reuses the existing LayerMesh object at this slot instead of allocating
						// one per frame.
						layerMeshes_[layerMeshesNum_].Init(pair.Key, layer);
						
						layerMeshesNum_++;
					}
				}
			}
			
			if (layerMeshesNum_ > 0 && min != max)
			{
				QuickSort(layerMeshes_, 0, layerMeshesNum_-1);
			}
		}
		
		internal void EndAlterRender()
		{
			// Same rebuild as UpdateLayerMeshes, except that only groups flagged as changed are
			// handed meshRecordList_ and, offscreen, converted into new meshes; unchanged groups
			// keep the meshes they already had.
			int min = int.MaxValue;
			int max = int.MinValue;
			AlterStaticMesh = false;
			layerMeshesNum_ = 0;

			foreach (var pair in sortedMeshList_)
			{
				var builder = pair.Value;
				foreach (MeshBuilder.Layer layer in builder.layers.Values)
				{
					int indexCount = 0;
					foreach (MeshBuilder.Group group in layer.groups)
					{
						if (group.change)
						{
							group.UpdateRemoveMesh(meshRecordList_);
						}

						indexCount += group.indexCount;
					}

					if (indexCount > 0)
					{
						if (layer.layer < min) min = layer.layer;
						if (layer.layer > max) max = layer.layer;
						
						if (layerMeshesNum_ >= layerMeshes_.Count)
						{
							layerMeshes_.Add(new LayerMesh());
						}

						if (offscreen_ != null)
						{
							foreach (MeshBuilder.Group group in layer.groups)
							{
								if (group.indexCount > 0 && group.change)
								{
								    group.mesh = builder.ConvertMesh(group);
									group.mesh.Optimize();
									group.mesh.RecalculateBounds();
								}
							}
						}
						
						layerMeshes_[layerMeshesNum_].Init(pair.Key, layer);
						
						layerMeshesNum_++;
					}
				}
			}
			
			if (layerMeshesNum_ > 0 && min != max)
			{
				QuickSort(layerMeshes_, 0, layerMeshesNum_-1);
			}
		}
		
		/// <summary>
		/// Sorts entries i..j by Queue. Order among equal Queue values is not preserved, and the
		/// recursion stops once a range holds only one distinct Queue.
		/// </summary>
		private void QuickSort(List<LayerMesh> a, int i, int j)
		{
			if (i == j) return;
			
			int index = Pivot(a, i, j);
			if (index != -1)
			{
				int k = Partition(a, i, j, a[index].Queue);
				
				QuickSort(a, i, k - 1);
				QuickSort(a, k, j);
			}
		}
		
		/// <summary>
		/// Returns -1 when every Queue in the range is equal; otherwise returns the index holding
		/// the larger of the first two distinct values, so both partitions come out non-empty.
		/// </summary>
		private int Pivot(List<LayerMesh> a, int i, int j)
		{
			int key = a[i].Queue;
			int second = i + 1;
			while (second <= j && key == a[second].Queue) second++;

			if (second > j)
			{
				return -1;
			}

			return key >= a[second].Queue ? i : second;
		}
		
		/// <summary>
		/// Moves entries with Queue below x to the left and returns the first index of the part
		/// with Queue &gt;= x. Example [5,3,5] with x = 5: swapping positions 0 and 1 gives [3,5,5]
		/// and returns 1.
		/// </summary>
		private int Partition(List<LayerMesh> a, int i, int j, int x)
		{
			int low = i;
			int high = j;
			while (true)
			{
				while (low <= j && a[low].Queue < x) low++;
				while (high >= i && a[high].Queue >= x) high--;
				
				if (low > high)
				{
					return low;
				}

				LayerMesh temp = a[low];
				a[low] = a[high];
				a[high] = temp;
				low++;
				high--;
			}
		}

	}
	
	public class MeshRecord
	{
		internal List<MeshBuilder.Group> Groups = new List<MeshBuilder.Group>();
		internal List<int[]> Indicies = new List<int[]>();
		
		/// <summary>
		/// Stores the group with its start index and count of indices written.
		/// </summary>
		internal void Add(MeshBuilder.Group group, int index, int length)
		{
			Groups.Add(group);
			Indicies.Add(new int[]{index, length});
		}
		
		internal void Dispose()
		{
			Groups.Clear();
			Indicies.Clear();

			Groups = null;
			Indicies = null;
		}
		
		/// <summary>
		/// Calls RemoveIndex for each recorded range, going over the groups from last to first;
		/// returns false when the record was already disposed.
		/// </summary>
		public bool Delete()
		{
			if (Indicies == null || Groups == null)
			{
				return false;
			}
			
			for (int i = Groups.Count - 1; i >= 0; i--)
			{
				for (int j=0; j < Indicies[i][1]; j++)
				{
					Groups[i].RemoveIndex(Indicies[i][0] + j);
				}
			}

			return true;
		}
		
		/// <summary>
		/// Appends the other record's entries, sharing its index arrays rather than copying them,
		/// and re-creates the lists if this record was disposed.
		/// </summary>
		public void Combine(MeshRecord record)
		{
			if (Groups == null) Groups = new List<MeshBuilder.Group>();
			if (Indicies == null) Indicies = new List<int[]>();
			if (record.Groups == null) return;
			
			for (int i=0; i < record.Groups.Count; i++)
			{
				Groups.Add(record.Groups[i]);
				Indicies.Add(record.Indicies[i]);
			}
		}
		
		public static MeshRecord Combine(MeshRecord record1, MeshRecord record2)
		{
			// When either record is null the other is returned; otherwise record2's entries are
			// merged into record1 and record1 is returned.
			if (record1 == null) return record2;
			if (record1 != null && record2 == null) return record1;
			
			record1.Combine(record2);
			return record1;
		}
	}
}
