using System;

namespace java.lang
{
	/// <summary>
	/// 数学関数
	/// </summary>
	public static class JMath
	{
		/// <summary>
		/// 絶対値を返す (int.MinValue はそのまま返す)
		/// </summary>
		public static int Abs(int a)
		{
			return (a < 0) ? unchecked(-a) : a;
		}

		public static long Abs(long a)
		{
			return (a < 0) ? unchecked(-a) : a;
		}

		public static double Sin(double a)
		{
			return Math.Sin(a);
		}

		public static double Sqrt(double a)
		{
			return Math.Sqrt(a);
		}

		/// <summary>
		/// ラジアンを度に変換する
		/// </summary>
		public static double ToDegrees(double angrad)
		{
			return angrad * (180.0 / Math.PI);
		}

		/// <summary>
		/// 度をラジアンに変換する
		/// </summary>
		public static double ToRadians(double angdeg)
		{
			return angdeg * (Math.PI / 180.0);
		}
	}
}
