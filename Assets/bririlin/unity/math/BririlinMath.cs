using System.Linq;

namespace bririlin.unity.math
{
	/// <summary>
	/// 計算の共通処理
	/// </summary>
	public class BririlinMath
	{
		private BririlinMath() { }

		/// <summary>
		/// 2つの矩形が重なっているか(辺が接する場合も含む)
		/// </summary>
		public static bool CheckHitRect(float x1, float y1, float w1, float h1, float x2, float y2, float w2, float h2)
		{
			return x1 <= x2 + w2 && y1 <= y2 + h2 && x1 + w1 >= x2 && y1 + h1 >= y2;
		}

		/// <summary>
		/// 行データを target 列の値で並び替えます(同じ値は元の順)
		/// </summary>
		/// <param name="upOrDown">true: 昇順, false: 降順</param>
		public static int[][] QSort(int[][] data, int target, bool upOrDown)
		{
			if (upOrDown) {
				return data.OrderBy(r => r[target]).ToArray();
			}
			return data.OrderByDescending(r => r[target]).ToArray();
		}
	}
}
