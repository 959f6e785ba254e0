namespace bririlin.unity.graph
{
	/// <summary>
	/// 値の変化カーブ
	/// </summary>
	public static class Graph
	{
		/// <summary>
		/// from から to へ steps フレームで変化する値の count フレーム目の値
		/// ease は減速の強さ（0:等速 ～ 100:二次の減速）
		/// </summary>
		public static int Easing( int from, int to, int steps, int count, int ease )
		{
			if( steps <= 0 || steps <= count )
			{
				return to;
			}
			if( count <= 0 )
			{
				return from;
			}
			// 進み具合（0～10000）
			long t = (long)count * 10000 / steps;
			long eased = 10000 - ( 10000 - t ) * ( 10000 - t ) / 10000;
			long p = ( t * ( 100 - ease ) + eased * ease ) / 100;
			return from + (int)( ( to - from ) * p / 10000 );
		}
	}
}
