using System;
using java.lang;

namespace bririlin.unity.m3d4.util3d {
	/// <summary>
	/// 高速な算術用ライブラリ
	/// </summary>
	public class FastMath {
		private const float SCALE = 4096f;
		private const float SCALE_MAX = int.MaxValue;

		private FastMath() {
		}
	
		/// <summary>
		/// 絶対値を返す
		/// </summary>
		/// <param name="a">値</param>
		/// <returns>aの絶対値</returns>
		public static float Abs(float a) {
			return ((a)<0)?(-(a)):(a);
		}

		/// <summary>
		/// 逆余弦を計算する
		/// </summary>
		/// <param name="a">値</param>
		/// <returns>aの逆余弦</returns>
		public static float Acos(float a) {
			return (float)(JMath.ToDegrees(System.Math.Acos((double)a)));
		}

		/// <summary>
		/// 加法
		/// </summary>
		/// <param name="x">被加数</param>
		/// <param name="y">加数</param>
		/// <returns>x加yの結果</returns>
		public static float Add(float x, float y) {
			return (float)(x + y);
		}

		/// <summary>
		/// 逆正弦を返す
		/// </summary>
		/// <param name="a">値</param>
		/// <returns>aの逆正弦</returns>
		public static float Asin(float a) {
			if (a < -1 || a > 1) {
				throw new System.ArithmeticException("asin OutOfRange:" + a + " / [-1, 1]");
			}
			if (JFloat.IsNaN(a)) {
				throw new System.ArgumentException();
			}
			return (float)(JMath.ToDegrees(System.Math.Asin((double)a)));
		}

		/// <summary>
		/// 逆正接を返す
		/// </summary>
		/// <param name="a">値</param>
		/// <returns>aの逆正接</returns>
		public static float Atan(float a) {
			return (float)(JMath.ToDegrees(System.Math.Atan((double)a)));
		}

		/// <summary>
		/// 二次元空間での逆正接（極座標の変換）を返す
		/// </summary>
		/// <param name="a">値</param>
		/// <param name="b">値</param>
		/// <returns>角度（度数）</returns>
		public static float Atan2(float a, float b) {
			// この計算はラジアン値を返すAPIが用意されているので、度数値に変換する
			float degree = (float)(JMath.ToDegrees(System.Math.Atan2(b, a)));
			if( b < 0 )
				degree += 360;
			return degree;
		}

	
		/// <summary>
		/// 余弦を返す
		/// </summary>
		/// <param name="a">値</param>
		/// <returns>aの余弦</returns>
		public static float Cos(float a) {
			return (float)(System.Math.Cos(JMath.ToRadians(a)));
		}

		/// <summary>
		/// 除法
		/// </summary>
		/// <param name="x">被除数</param>
		/// <param name="y">除数</param>
		/// <returns>x除yの結果</returns>
		public static float Div(float x, float y) {
			return (float)(x / y);
		}

		public static int FloatToInnerInt(float v) {
			if (v * SCALE > SCALE_MAX || v * SCALE < -SCALE_MAX) {
				throw new System.ArgumentException();
			}
			if (float.IsNaN(v) || v == float.PositiveInfinity || v == float.NegativeInfinity) {
				throw new System.ArgumentException();
			}
			return (int)(v * SCALE);
		}

		public static float InnerIntToFloat(int v) {
			return (float)(v / SCALE);
		}

		/// <summary>
		/// 乗法
		/// </summary>
		/// <param name="x">被乗数</param>
		/// <param name="y">乗数</param>
		/// <returns>x乗yの結果</returns>
		public static float Mul(float x, float y) {
			return (float)(x * y);
		}

		/// <summary>
		/// 正弦を返す
		/// </summary>
		/// <param name="a">値</param>
		/// <returns>aの正弦</returns>
		public static float Sin(float a) {
			return (float)(System.Math.Sin(JMath.ToRadians(a)));
		}

		/// <summary>
		/// 平方根を返す
		/// </summary>
		/// <param name="x">値</param>
		/// <returns>xの平方根</returns>
		public static float Sqrt(float x) {
			return (float)(System.Math.Sqrt(x));
		}

		/// <summary>
		/// 減法
		/// </summary>
		/// <param name="x">被減数</param>
		/// <param name="y">減数</param>
		/// <returns>x減yの結果</returns>
		public static float Sub(float x, float y) {
			return (float)(x - y);
		}

		/// <summary>
		/// 正接を返す
		/// </summary>
		/// <param name="a">値</param>
		/// <returns>aの正接</returns>
		public static float Tan(float a) {
			if (JFloat.IsInfinite(a) || JFloat.IsNaN(a)) {
				return 0;
			}
			return (float)(System.Math.Tan(JMath.ToRadians(a)));
		}
	}
}
