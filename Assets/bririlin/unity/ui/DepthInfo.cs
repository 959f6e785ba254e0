/*
 * Holds one depth entry's frame range, a bounding rectangle packed into one long, and line
 * segments built from an int array; GetBoundingRect unpacks what SetBoundingRect stored and
 * mirrors it when seb_ reports a flip.
 */
namespace bririlin.unity.ui
{
	public class DepthInfo
	{
		// コンストラクタ ///////////////////////////////////////////////////
		internal DepthInfo(Seb seb)
		{
			seb_ = seb;
		}
		
		// 内部メソッド /////////////////////////////////////////////////////
		internal  void  CreateDepthLines ( int[] sp  ,  int scale )
		{
			// There are eight slots only when both offset pairs sp[2..3] and sp[4..5] are nonzero;
			// otherwise there are four, which the second pair fills when the first pair is zero.
			int count = 0 ;
			if( sp[2]!=0	|| sp[3]!=0	)
			{
				if( sp[4]!=0	|| sp[5]!=0	)
				{
					count = 8 ;
				}
				else
				{
					count = 4 ;
				}
			}
			else
			{
				count = 4 ;
			}
			
			if( depthLines == null || depthLines.Length != count	)
			{
				depthLines = new int[ count ] ;
			}
			int n = 0 ;
			if( sp[2]!=0	|| sp[3]!=0	)
			{
				depthLines[ n + DLINE_X1 ] = sp[6] ;
				depthLines[ n + DLINE_Y1 ] = sp[7] ;
				depthLines[ n + DLINE_X2 ] = sp[6] + sp[2] ;
				depthLines[ n + DLINE_Y2 ] = sp[7] + sp[3] ;
				n += DLINE_SIZE ;
			}
			if( sp[4]!=0	|| sp[5]!=0	)
			{
				depthLines[ n + DLINE_X1 ] = sp[6] ;
				depthLines[ n + DLINE_Y1 ] = sp[7] ;
				depthLines[ n + DLINE_X2 ] = sp[6] + sp[4] ;
				depthLines[ n + DLINE_Y2 ] = sp[7] + sp[5] ;
				n += DLINE_SIZE ;
			}
			// Odd indices are the Y values, so only they are scaled: sp[7]=10, sp[3]=5 and scale 2
			// give Y1=20 and Y2=30.
			for( int i = 1 ; i < depthLines.Length ; i+=2 )
			{
				depthLines[ i ] *= scale ;
			}
			
		}
		
		
		// 公開メソッド /////////////////////////////////////////////////////
		
		// 外接矩形を返す。反転時は seb に従って補正する
		// x, y で主人公（ゲームでは地面など）の座標補正を行う
		public int[] GetBoundingRect(
			int x = 0,
			int y = 0 )
		{
			int[] result = new int[ 4] ;
			// The short casts sign-extend, so x=-3 reads back as -3, while widths above 32767 come
			// back negative.
			ulong data = (ulong)( bound & unchecked((long)0xFFFF000000000000L) ) >> 48 ;
			result[0] = (short)data ;
			result[1] = (short)((bound&0x0000FFFF00000000L )>>32) ;
			result[2] = (short)((bound&0x00000000FFFF0000L )>>16) ;
			result[3] = (short)((bound&0x000000000000FFFFL )>> 0) ;
			if(seb_.IsFlipHorizontal())
			{
				// Mirrors the left edge about zero: x=0 with width 20 gives -10 + (-10 - 0) = -20.
				result[0] = -result[2]/2 + (-result[2]/2 - result[0] ) ;
			}
			if(seb_.IsFlipVertical())
			{
				result[1] = -result[3]/2 + (-result[3]/2 - result[1] ) ;
			}
			result[0] += x ;
			result[1] += y ;
			return result ;
		}
		
		public void SetBoundingRect(
			int x    ,
			int y    ,
			int width  ,
			int height   )
		{
			
			// Each value is cut to 16 bits, leaving x in bits 48-63 and height in bits 0-15.
			this.bound = x & 0xFFFF ;
			this.bound <<= 16 ;
			this.bound |= y & 0xFFFF ;
			this.bound <<= 16 ;
			this.bound |= width & 0xFFFF ;
			this.bound <<= 16 ;
			this.bound |= height & 0xFFFF ;
			
		}
		
		// DepthShow の最終フレームを返す
		public int  GetLast () 
		{
			return start + length - 1 ;
		}
		
		
		// メンバ変数 ///////////////////////////////////////////////////////
		private Seb seb_ ;
		
		public int depth   ;
		public int start   ;
		public int length  ;
		private long bound  ;
		/// <summary>
		/// Field offsets inside each DLINE_SIZE-int record of depthLines.
		/// </summary>
		public  const int DLINE_X1 = 0 ;
		public  const int DLINE_Y1 = 1 ;
		public  const int DLINE_X2 = 2 ;
		public  const int DLINE_Y2 = 3 ;
		public  const int DLINE_SIZE	= 4 ;
		public int[] depthLines ;
		
		public int                         scale = 1 ;  // 倍率
		
	}
}
