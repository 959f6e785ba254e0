/*
 * Parses one effect record from a comma-separated string in Load, then checks it against a
 * resource.Comic. CheckExEffect compares termScr_ with the end of the comic's effect history, and
 * CheckUseKnowCheck tests a shifted setting value against the range in useKnow_. Load must run
 * before either check, since both read the arrays it allocates.
 */
namespace script
{
	public class KnowEffect
	{
		public static int	MOVE_SCR_NONE		= 0;

		// 引数０：追加量$プラス
		public static int	MOVE_SCR_COMIC		= 1;
		
		// 引数０：追加パーセント％プラス
		public static int	MOVE_SCR_BUY_RATE	= 2;

		public static int SCR_COMMAND	= 0;
		public static int SCR_PARAM_1	= 1;
		public static int SCR_PARAM_2	= 2;
		public static int SCR_PARAM_3	= 3;
		public static int SCR_PARAM_4	= 4;
		public static int SCR_PARAM_5	= 4;

		
		public int 			ID_;
		public string		name_;
		public int			attribute_;
		public int[]		useKnow_;
		public int[]		termScr_;
		public int[][]		moveScr_;

		// どの箇所の効果を持つかを示す
		public int			effectType_;

		// effectType_ の値（0 は効果の向きなし）
		public enum EFFECT_TYPE { BUFF = 1, DEBUFF = 2 }

		public KnowEffect()
		{
		}

		/// <summary>
		/// Fields are read in a fixed order, and each array is preceded by its length. For example,
		/// "n,1,2,5,8,0,0,2" gives useKnow_ {5,8}, an empty termScr_ and moveScr_, and effectType_
		/// 2. ID_ is not set here.
		/// </summary>
		public void Load( string s )
		{
			mySystem.io.MyConnection.SetStrStream( s, "," );
			
			name_			= mySystem.io.MyConnection.GetStrStreamStr();
			attribute_		= mySystem.io.MyConnection.GetStrStreamInt();

			useKnow_	= new int[ mySystem.io.MyConnection.GetStrStreamInt() ];
			for( int i = 0 ; i < useKnow_.Length ; i ++ )
			{
				useKnow_[i]		= mySystem.io.MyConnection.GetStrStreamInt();
			}

			termScr_	= new int[ mySystem.io.MyConnection.GetStrStreamInt() ];
			for( int i = 0 ; i < termScr_.Length ; i ++ )
			{
				termScr_[i]		= mySystem.io.MyConnection.GetStrStreamInt();
			}

			moveScr_	= new int[ mySystem.io.MyConnection.GetStrStreamInt() ][];
			for( int i = 0 ; i < moveScr_.Length ; i ++ )
			{
				moveScr_[i] 		= new int[ mySystem.io.MyConnection.GetStrStreamInt() ];
				for( int j = 0 ; j <  moveScr_[i].Length ; j ++ )
				{
					moveScr_[i][j] 	= mySystem.io.MyConnection.GetStrStreamInt();
				}
			}

			effectType_	= mySystem.io.MyConnection.GetStrStreamInt();
		}

		/// <summary>
		/// 配置されている状況を判断し、効果を発動できるか判断する
		/// </summary>
		public bool CheckExEffect( resource.Comic com )
		{
			// マイナスエフェクトは解釈しない

			if( attribute_ == 0 )
			{
				return false;
			}

			// Both arrays are compared from their ends, so termScr_ {3,5} matches a history ending
			// in 3,5. The history must be at least as long as termScr_, and an empty termScr_
			// always passes.
			for( int i = 0 ; i < termScr_.Length ; i ++ )
			{
				// 上から見て終了だが、
				// 配置はデータ的に下から勘定する。
				// よって、数える際は逆から数えること。

				if(
					termScr_[termScr_.Length-1-i]
					!=
					com.knowEffectHistory_[com.knowEffectHistory_.Length-1-i]
					)
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// 使用知識が範囲内かどうか
		/// </summary>
		public bool CheckUseKnowCheck( resource.Comic com, int add )
		{
			// マイナスエフェクトは執行しない

			if( attribute_ == 1 )
			{
				return false;
			}

			// The bounds are inclusive: if setting_[3] is 4 and add is 2, use is 6, which lies
			// within {5,8}, so the check passes.
			int use	= com.setting_[3] + add;
			if( useKnow_[0] <= use && use <= useKnow_[1] )
			{
				return true;
			}

			return false;
		}
	}

}
