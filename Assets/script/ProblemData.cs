/*
 * Holds one problem definition read from a comma-separated text row: tiered condition and move
 * scripts, a sub script, a placement coordinate and two flags. The constructor gives every script
 * array a single entry of -1, so the getters work before Load runs. The public getters choose a
 * tier from the player's comic rank, clamped to the tiers that were actually loaded.
 */
using main;

namespace script
{
	/* 問題点のデータ */
	public class ProblemData {
		/// <summary>
		/// Both strings start empty; Load replaces name, but message is never set here.
		/// </summary>
		public string name = string.Empty;
		public string message = string.Empty;

		public int attribute;
		/* 5,段階スクリプト配列  */
		public int[][][] termScript;
		/* 5,段階スクリプト配列  */
		public int[][][] moveScript;
		/* 副スクリプト配列 */
		public int[][] subScript;


		/// <summary>
		/// Read right after the scripts in Load.
		/// </summary>
		public int u_, v_;	/* 追加企画書の時使用する漫画の配置座標 */

		/// <summary>
		/// Starts at int.MinValue and is not set by Load.
		/// </summary>
		public int ID = int.MinValue;
		
		/* 永続性フラグ */
		public int infinity_ = 1;
		/* ターン終了の初期装備を設定する OFF = 0 */
		public int defEquip_ = 1;

		/* 問題点のスクリプの種類 */
		public const int TERM_SCR_NONE = 0;
		public const int TERM_SCR_MONEY = 1;
		public const int TERM_SCR_KNOW = 2;
		public const int TERM_SCR_POW = 3;
		public const int TERM_SCR_EXP = 4;
		
		/* 移動系スクリプト */
		public const int MOVE_SCR_DATA = 0;	/* データベースから取得 */
		public const int MOVE_SCR_MOVE = 1;
		public const int MOVE_SCR_ADD_DOOR = 2;
		public const int MOVE_SCR_ADD_ROOM = 3;
		public const int MOVE_SCR_ASSISTANT = 4;
		/* 商品・出版社物品購入 */
		public const int MOVE_SCR_BUY_OBJ = 5;
		/* 商品・自作自販物品購入 */
		public const int MOVE_SCR_BUY_EX_OBJ = 6;
		public const int MOVE_SCR_BUY_PLAN = 7;
		public const int MOVE_SCR_BUY_THTME = 8;
		public const int MOVE_SCR_BUY_STAGE = 9;
		
		/* スクリプトの値の意味 */
		public const int SCR_COMMAND = 0;
		public const int SCR_PARAM = 1;
		public const int SCR_PARAM_2 = 2;
		public const int SCR_PARAM_3 = 3;
		
		public const int ATTRIBUTE_PARAM = 0;
		public const int ATTRIBUTE_BUY = 1;
		
		public static string[] termScrList = { "なし", "費用", "知識", "体力", "経験値" };

		/* スクリプトの配列の初期化 */
		public ProblemData() {
			// One tier holding one row {-1}, so a getter called before Load returns [[-1]] at
			// index 0.
			termScript = new int[1][][];
			termScript[0] = new int[1][];
			termScript[0][0] = new int[1];
			termScript[0][0][0] = -1;
			moveScript = new int[1][][];
			moveScript[0] = new int[1][];
			moveScript[0][0] = new int[1];
			moveScript[0][0][0] = -1;
			subScript = new int[1][];		/* 副スクリプト */
			subScript[0] = new int[1];
			subScript[0][0] = -1;
		}
		/* データの初期化 */
		public void Load( string text ){
			// Reads attribute before name, the reverse of PlanData's order. Each array level is
			// length-prefixed.
			mySystem.io.MyConnection.SetStrStream( text, "," );
			attribute = mySystem.io.MyConnection.GetStrStreamInt();
			name = mySystem.io.MyConnection.GetStrStreamStr();
			/* 問題重要度別スクリプト配列を読み込む */
			termScript = new int[ mySystem.io.MyConnection.GetStrStreamInt() ][][];
			// Tier, then row, then value: three nested counts for the condition scripts.
			for( int i = 0; i < termScript.Length; i++ ){
				termScript[ i ] = new int [ mySystem.io.MyConnection.GetStrStreamInt() ][];
				for( int j = 0; j < termScript[ i ].Length; j++ ){
					termScript[ i ][ j ] = new int [ mySystem.io.MyConnection.GetStrStreamInt() ];
					for( int k = 0; k < termScript[ i ][ j ].Length; k++ ){
						termScript[ i ][ j ][ k ] = mySystem.io.MyConnection.GetStrStreamInt();
					}
				}
			}
			/* スクリプト配列を読み込む */
			/* 問題重要度別スクリプト配列を読み込む */
			moveScript = new int [ mySystem.io.MyConnection.GetStrStreamInt() ][][];
			// Same three-level layout as termScript; the two tier counts are read separately and
			// may differ.
			for( int i = 0; i < moveScript.Length; i++ ){
				moveScript[ i ] = new int [ mySystem.io.MyConnection.GetStrStreamInt() ][];
				for( int j = 0; j < moveScript[ i ].Length; j++ ){
					moveScript[ i ][ j ] = new int [ mySystem.io.MyConnection.GetStrStreamInt() ];
					for( int k = 0; k < moveScript[ i ][ j ].Length; k++ ){
						moveScript[ i ][ j ][ k ] = mySystem.io.MyConnection.GetStrStreamInt();
					}
				}
			}
			/* 副スクリプト */
			subScript = new int [ mySystem.io.MyConnection.GetStrStreamInt() ][];
			// Only two levels: a row count, then for each row a value count and its values.
			for( int j = 0; j < subScript.Length; j++ ){
				subScript[ j ] = new int [ mySystem.io.MyConnection.GetStrStreamInt() ];
				for( int k = 0; k < subScript[ j ].Length; k++ ){
					subScript[ j ][ k ] = mySystem.io.MyConnection.GetStrStreamInt();
				}
			}
			/* 漫画の配置座標の読み込み */
			u_ = mySystem.io.MyConnection.GetStrStreamInt();
			// The two flags that follow are inverted: 0 in the text gives 1, nonzero gives 0.
			v_ = mySystem.io.MyConnection.GetStrStreamInt();

			/* 永続性フラグ */
			infinity_ = 1;
			// Nonzero here sets infinity_ to 0.
			if( mySystem.io.MyConnection.GetStrStreamInt() != 0 )
				infinity_ = 0;
				
			/* ターン終了の初期装備を設定する */
			defEquip_ = 1;
			// Nonzero here sets defEquip_ to 0.
			if( mySystem.io.MyConnection.GetStrStreamInt() != 0 )
				defEquip_ = 0;
		}

		/// <summary>
		/// Comic rank 1 selects tier 0. A rank above the number of tiers gets the last tier.
		/// </summary>
		public int[][] GetTermScript(){
			return GetTermScript( AppData.GetInstance().player.comicRank_ - 1 );
		}
		private int[][] GetTermScript( int level ){
			/* 問題点閃きのレベルで挑戦可能スクリプト番号を設定 */
			int p = AppData.Clamp( level, 0, termScript.Length - 1 );
			// Returns the stored tier array itself, not a copy.
			return termScript[ p ];
		}
		public int[][] GetMoveScript(){
			return GetMoveScript( AppData.GetInstance().player.comicRank_ - 1 );
		}
		private int[][] GetMoveScript( int level ){
			/* 問題点閃きのレベルで挑戦可能スクリプト番号を設定 */
			int p = AppData.Clamp( level, 0, moveScript.Length - 1 );
			return moveScript[ p ];
		}
	}
}
