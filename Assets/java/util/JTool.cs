using System;

namespace java.util
{
	/// <summary>
	/// Java の配列生成の代わりとなる関数
	/// </summary>
	public static class JTool
	{
		/// <summary>
		/// Java の new X[a][b] と同じように多次元の配列を作る
		/// 指定した次元まで全て確保し、それより深い要素は null (値型は 0) のままにする
		/// </summary>
		/// <typeparam name="T">作る配列の型 (例: int[][])</typeparam>
		/// <param name="dims">各次元の長さ</param>
		public static T MakeArray<T>(params int[] dims)
		{
			if (!typeof(T).IsArray || dims.Length == 0)
			{
				throw new ArgumentException("MakeArray: " + typeof(T));
			}
			return (T)(object)_make(typeof(T), dims, 0);
		}

		private static Array _make(Type type, int[] dims, int depth)
		{
			Type elementType = type.GetElementType();
			Array ary = Array.CreateInstance(elementType, dims[depth]);
			if (depth + 1 < dims.Length)
			{
				if (!elementType.IsArray)
				{
					throw new ArgumentException("MakeArray: " + dims.Length + " dimensions for " + type);
				}
				for (int i = 0; i < ary.Length; i++)
				{
					ary.SetValue(_make(elementType, dims, depth + 1), i);
				}
			}
			return ary;
		}
	}
}
