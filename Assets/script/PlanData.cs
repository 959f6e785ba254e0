/*
 * Holds one plan definition read from a comma-separated text row, plus its saved level and use
 * count. Load(int, string) fills the definition and resets progress to level 1 with zero uses, so
 * the binary Load must run after it to restore saved progress. ExeScript takes the current level's
 * cost from the player and then opens the plan's event window. GetUsePoint, GetMoveScript and
 * addUseNum all turn level_ into an array index through the same clamp, level_ - 1 held to 0..4.
 */
using bririlin.unity.ui;
using main;
using mySystem.io;

namespace script
{
	/*
	 ********************************************************
	 *	企画書データ 
	 ********************************************************
	*/
	public class PlanData
	{
		public string name;
		public int rank;
		public int[] defEquip_;	/* 初期装備のための配列 */
		public int useTime_;
		public string expTxt_;
		public int attribute_;		/* 補助|要望|普通*/
		public int price_;			/* コミックの売り値 */

		public int id_;				/* 企画書ＩＤ */
		public int[] levelUpNum_;	/* 企画書級上がる必要量 */
		public int level_;			/* 企画書のレベル */
		public int useNum_;			/* 企画書の使用回数 */
		/* 使用ポイント（レベル別） */
		public int[][] usePoint = new int[5][];
		/// <summary>
		/// Separate from id_: the text Load sets id_ but leaves ID at int.MinValue, and ExeScript
		/// checks ID, not id_.
		/// </summary>
		public int ID = int.MinValue;
		/* 移動スクリプト（レベル別） */
		public int[][][] moveScr_ = new int[5][][];

		public static readonly string[] useTypeStr = { "お金", "知識", "体力" };

		/// <summary>
		/// Fields must appear in exactly this order, and every array is preceded by its length, so
		/// one missing value shifts every later field.
		/// </summary>
		public void Load( int id, string txt ){
			mySystem.io.MyConnection.SetStrStream( txt, "," );
			id_ = id;
			name = mySystem.io.MyConnection.GetStrStreamStr();
			rank = mySystem.io.MyConnection.GetStrStreamInt();
			useTime_ = mySystem.io.MyConnection.GetStrStreamInt();
			// n sets the number of level-up thresholds; with n = 2 the plan can rise from level 1
			// to 3 and no further.
			int n = mySystem.io.MyConnection.GetStrStreamInt();
			levelUpNum_ = new int[ n ];
			for( int i = 0; i < n; i++ ){
				levelUpNum_[ i ] = mySystem.io.MyConnection.GetStrStreamInt();
			}
			/* 使用ポイントの読み込み */
			for( int i = 0; i < usePoint.Length; i++ ){
				// Each level gets a pair: [0] is the cost type (USE_MONEY, USE_KNOW or USE_POW)
				// and [1] is the amount.
				usePoint[ i ] = new int[ 2 ];
				usePoint[ i ][ 0 ] = mySystem.io.MyConnection.GetStrStreamInt();
				usePoint[ i ][ 1 ] = mySystem.io.MyConnection.GetStrStreamInt();
			}
			/* 移動スクリプトの読み込み */
			for( int i = 0; i < moveScr_.Length; i++ ){
				// Each level's move script is a row count, then for each row a value count
				// followed by that many values.
				int[][] mVec = new int[ mySystem.io.MyConnection.GetStrStreamInt() ][];
				for( int j = 0; j < mVec.Length; j++ ){
					mVec[ j ] = new int[ mySystem.io.MyConnection.GetStrStreamInt() ];
					for( int k = 0; k < mVec[ j ].Length; k++ ){
						mVec[ j ][ k ] = mySystem.io.MyConnection.GetStrStreamInt();
					}
				}
				moveScr_[ i ] = mVec;
			}
			/* ターン終了の初期装備の読み込み */
			defEquip_ = new int[ mySystem.io.MyConnection.GetStrStreamInt() ];
			// The flag is inverted on read: a 0 in the text stores 1, and any nonzero value stores
			// 0.
			for( int i = 0; i < defEquip_.Length; i++ ){
				defEquip_[ i ] = 1;
				if( mySystem.io.MyConnection.GetStrStreamInt() != 0 ){
					defEquip_[ i ] = 0;
				}
			}

			/* ネーム補い説明テキストの読み込み */
			expTxt_ = mySystem.io.MyConnection.GetStrStreamStr().Replace( '\t', '\n' );
			// Tabs in the description become line breaks on the line above.
			attribute_ = mySystem.io.MyConnection.GetStrStreamInt();
			price_ = mySystem.io.MyConnection.GetStrStreamInt();
			
			/* セーブに関する初期化 */
			level_ = 1;
			// These two values are all that Save writes, so everything else is rebuilt from text
			// on each load.
			useNum_ = 0;
		}

		/* 企画書のスクリプト実行 */
		public void ExeScript( resource.Comic com ){
			// A plan whose ID is 0 skips cost checks and opens no window.
			if( ID == 0 ) return;	/* 漫画企画書はなにもしない */
			Canvas app = Canvas.GetInstance();
			AppData ap = AppData.GetInstance();
			/* 現在の企画書レベル(1開始配列は0開始で1レベルアップしたので-1) */
			int pLevel = AppData.Clamp( level_-1, 0, 5 -1 );
			/* 使用ポイント（お金、知識、体力）のポイント計算 */
			if( usePoint[ pLevel ][ 0 ] == USE_MONEY ){
				if( ap.player.haveMoney - usePoint[ pLevel ][ 1 ] < 0 ){
					ap.popUpMessasge.AddElement( resource.EventWindow.CreatePopUpMessage( -1, ap.player.headID_,
						   ap.player.bodyID_, system.KairoText.LT( "", name ), 0, 0 ) );
					return;
				}
				ap.player.haveMoney -= usePoint[ pLevel ][ 1 ];
			}else if( usePoint[ pLevel ][ 0 ] == USE_KNOW ){
				if( ap.player.stateList[ 8 ] - usePoint[ pLevel ][ 1 ] < 0 ){
					ap.popUpMessasge.AddElement( resource.EventWindow.CreatePopUpMessage( -1, ap.player.headID_,
						   ap.player.bodyID_, system.KairoText.LT( "", name ), 0, 0 ) );
					return;
				}
				ap.player.stateList[ 8 ] -= usePoint[ pLevel ][ 1 ];
			}else if( usePoint[ pLevel ][ 0 ] == USE_POW ){
				// Stamina is charged at ten times the listed amount and must leave at least 20;
				// with an amount of 3, 30 is taken, so the player needs at least 50.
				if( ap.player.physicalPoint_ - usePoint[ pLevel ][ 1 ] * 10 < 20 ){
					ap.popUpMessasge.AddElement( resource.EventWindow.CreatePopUpMessage( -1, ap.player.headID_,
						   ap.player.bodyID_, system.KairoText.LT( "", name ), 0, 0 ) );
					return;
				}
				ap.player.physicalPoint_ -= usePoint[ pLevel ][ 1 ] * 10;
			}
			// On success the message goes to subEvent with 1 as its fifth argument, where the
			// failure pop-ups use popUpMessasge with 0.
			ap.subEvent.AddElement( resource.EventWindow.CreatePopUpMessage( -1, ap.player.headID_,
						   ap.player.bodyID_, system.KairoText.LT( "", name ), 1, 0 ) );
			/* イベントウィンドウの生成 */
			ap.workWindow_ = resource.EventWindow.CreateExePlan( -1, this, com );
		}

		/// <summary>
		/// Returns the stored {type, amount} pair itself, so any change to it alters the plan.
		/// </summary>
		public int[] GetUsePoint(){
			int p = AppData.Clamp( level_-1, 0, 5 -1 );
			return usePoint[ p ];
		}
		/// <summary>
		/// Level 1 maps to index 0, and any level of 5 or higher maps to index 4.
		/// </summary>
		public int[][] GetMoveScript(){
			int p = AppData.Clamp( level_-1, 0, 5 -1 );
			return moveScr_[ p ];
		}
		/* スクリプトを実行したので使用回数を追加 */
		public bool addUseNum( int add = 1 ){
			// useNum_ is never reset, so thresholds are cumulative. With levelUpNum_ = {3, 8},
			// level 2 comes at the 3rd use and level 3 at the 8th. A call rises at most one level
			// and returns true only when it does.
			useNum_ += add;
			int level = AppData.Clamp( level_-1, 0, 5 -1 );
			if( level < levelUpNum_.Length ){
				if( useNum_ >= levelUpNum_[ level ] ){
					++level_;
					return true;
				}
			}
			return false;
		}
		/* セーブ/ロード関数 変数は２つしかないので */
		public void Save( java.io.DataOutputStream output ){
			// Save and the binary Load must keep the same order: level_, then useNum_.
			MyConnection.WriteInt( output, level_ );
			MyConnection.WriteInt( output, useNum_ );
		}
		public void Load( java.io.DataInputStream input ){
			level_ = MyConnection.ReadInt( input );
			useNum_ = MyConnection.ReadInt( input );
		}

		public const int ATT_NORMAL = 0;
		public const int ATT_ASSI = 1;
		public const int ATT_REQUEST = 2;

		/// <summary>
		/// Equals the five slots in usePoint and moveScr_ and the top index 5 - 1 used by the
		/// clamps.
		/// </summary>
		public const int MAX_LEVEL = 5;

		/* 使用ポイント番号 */
		public const int USE_MONEY = 0;
		/// <summary>
		/// Values stored in usePoint[level][0].
		/// </summary>
		public const int USE_KNOW = 1;
		public const int USE_POW = 2;
		/* コントロールタイプ番号 */
		public const int TYPE_RECOVER = 0;
		public const int TYPE_GET_KNOW = 1;
		public const int TYPE_COMIC = 2;
		public const int TYPE_ADD_KNOW = 3;	/* ネーム補い用 */
		public const int TYPE_EVENT = 4;
		public const int TYPE_NONE = 5;
		public const int TYPE_LIST = 6;	/* リストから商品、漫画、企画書を出荷 */
		public const int TYPE_COMMODITY_UP = 7;
		public const int TYPE_ANIME_UP = 8;
		public const int TYPE_MOVE_UP = 9;
		public const int TYPE_GOOD_UP = 10;
		public const int TYPE_HOLLYWOOD = 11;
		public const int TYPE_CREATE_UP = 12;
		public const int TYPE_SALE_RATE = 13;
		
		/* スクリプトの値の意味 */
		public const int SCR_COMMAND = 0;
		public const int SCR_PARAM_1 = 1;
		public const int SCR_PARAM_2 = 2;
		public const int SCR_PARAM_3 = 3;
	}
}
