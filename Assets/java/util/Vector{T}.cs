using System;
using System.Collections;
using System.Collections.Generic;

namespace java.util
{
	/// <summary>
	/// 可変長配列 (全ての操作はこのオブジェクトでロックしてスレッドセーフに行う)
	/// </summary>
	public class Vector<T> : IEnumerable<T>
	{
		protected List<T> elementData_;

		public Vector()
		{
			elementData_ = new List<T>();
		}

		public Vector(int initialCapacity)
		{
			elementData_ = new List<T>(initialCapacity);
		}

		public int Size()
		{
			lock (this)
			{
				return elementData_.Count;
			}
		}

		public bool IsEmpty()
		{
			return Size() == 0;
		}

		public T ElementAt(int index)
		{
			lock (this)
			{
				return elementData_[index];
			}
		}

		public T FirstElement()
		{
			lock (this)
			{
				if (elementData_.Count == 0)
				{
					throw new InvalidOperationException("Vector is empty");
				}
				return elementData_[0];
			}
		}

		public T LastElement()
		{
			lock (this)
			{
				if (elementData_.Count == 0)
				{
					throw new InvalidOperationException("Vector is empty");
				}
				return elementData_[elementData_.Count - 1];
			}
		}

		public void AddElement(T obj)
		{
			lock (this)
			{
				elementData_.Add(obj);
			}
		}

		public bool Add(T obj)
		{
			AddElement(obj);
			return true;
		}

		/// <summary>
		/// index の位置に obj を挿入し、それ以降の要素を後ろにずらす
		/// </summary>
		public void InsertElementAt(T obj, int index)
		{
			lock (this)
			{
				elementData_.Insert(index, obj);
			}
		}

		/// <summary>
		/// index の位置の要素を obj に置き換える
		/// </summary>
		public void SetElementAt(T obj, int index)
		{
			lock (this)
			{
				elementData_[index] = obj;
			}
		}

		/// <summary>
		/// obj と等しい最初の要素を取り除く
		/// </summary>
		public bool RemoveElement(T obj)
		{
			lock (this)
			{
				return elementData_.Remove(obj);
			}
		}

		public bool Remove(T obj)
		{
			return RemoveElement(obj);
		}

		public void RemoveElementAt(int index)
		{
			lock (this)
			{
				elementData_.RemoveAt(index);
			}
		}

		public void RemoveAllElements()
		{
			lock (this)
			{
				elementData_.Clear();
			}
		}

		public void Clear()
		{
			RemoveAllElements();
		}

		public bool Contains(T obj)
		{
			lock (this)
			{
				return elementData_.Contains(obj);
			}
		}

		/// <summary>
		/// 全要素を anArray の先頭からコピーする
		/// </summary>
		public void CopyInto(object[] anArray)
		{
			lock (this)
			{
				for (int i = 0; i < elementData_.Count; i++)
				{
					anArray[i] = elementData_[i];
				}
			}
		}

		/// <summary>
		/// 呼び出した時点の要素を順に返す
		/// </summary>
		public IEnumerator<T> GetEnumerator()
		{
			T[] snapshot;
			lock (this)
			{
				snapshot = elementData_.ToArray();
			}
			return ((IEnumerable<T>)snapshot).GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
