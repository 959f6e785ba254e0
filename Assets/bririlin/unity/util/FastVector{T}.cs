using System;
using System.Collections.Generic;

namespace bririlin.unity.util
{
	/// <summary>
	/// 配列をそのまま公開する、ロックしない可変長配列
	/// elementData の先頭 elementCount 個が要素
	/// </summary>
	public class FastVector<T>
	{
		public T[] elementData;
		public int elementCount;

		public FastVector()
		{
			elementData = new T[10];
			elementCount = 0;
		}

		public int Size()
		{
			return elementCount;
		}

		public T ElementAt(int index)
		{
			if (index < 0 || index >= elementCount)
			{
				throw new ArgumentOutOfRangeException("index", index + " >= " + elementCount);
			}
			return elementData[index];
		}

		public void AddElement(T obj)
		{
			if (elementCount >= elementData.Length)
			{
				Array.Resize(ref elementData, elementData.Length * 2 + 1);
			}
			elementData[elementCount++] = obj;
		}

		public bool Add(T obj)
		{
			AddElement(obj);
			return true;
		}

		private int _indexOf(T obj)
		{
			EqualityComparer<T> comparer = EqualityComparer<T>.Default;
			for (int i = 0; i < elementCount; i++)
			{
				if (comparer.Equals(elementData[i], obj))
				{
					return i;
				}
			}
			return -1;
		}

		public bool Contains(T obj)
		{
			return _indexOf(obj) >= 0;
		}

		public void RemoveElementAt(int index)
		{
			if (index < 0 || index >= elementCount)
			{
				throw new ArgumentOutOfRangeException("index", index + " >= " + elementCount);
			}
			elementCount--;
			Array.Copy(elementData, index + 1, elementData, index, elementCount - index);
			elementData[elementCount] = default(T);
		}

		/// <summary>
		/// obj と等しい最初の要素を取り除く
		/// </summary>
		public bool RemoveElement(T obj)
		{
			int i = _indexOf(obj);
			if (i >= 0)
			{
				RemoveElementAt(i);
				return true;
			}
			return false;
		}

		public bool Remove(T obj)
		{
			return RemoveElement(obj);
		}

		/// <summary>
		/// 全要素を取り除く (確保した配列はそのまま使い続ける)
		/// </summary>
		public void RemoveAllElementsKeep()
		{
			Array.Clear(elementData, 0, elementCount);
			elementCount = 0;
		}
	}
}
