/*
 * Holds one publisher: a definition read from a "|"-separated text row, progress values kept in
 * the save file, and the scoring used to judge a submitted comic. Load(string) fills the
 * definition and resets the contribution counts and trophy flags. Load(DataInputStream) then
 * overwrites the saved fields, fanLayer_ included, in the order Save writes them. ColComicPoint
 * turns a comic's parameters into a single score. GetPointJudgment compares that score with
 * passingDefPoint_ and with the rows of the matching Adopt entry from AppData, and first calls
 * ColComicGrade to write per-parameter grades into the comic.
 */
using bririlin.unity.ui;
using bririlin.unity.util;
using main;
using mySystem.io;
using mySystem.lib.graphics;
using resource;

namespace script
{
	/*
	 ********************************************************
	 *	出版社の情報格納クラス
	 *		AppDataからデータの管理を行う
	 ********************************************************
	*/
	public class Publisher {
		public int ID;				/* 出版社ＩＤ */
		public string name;			/* 出版社の名前 */
		public int roadID_;		/* 道路の会社ＩＤ */
		public int attribute_;	/* 下請け会社、レーベル、大企業、国内２、海外３ */
		public string magazineName;/* 刊行物の名前 */
		public int imgID;			/* 出版社を表現するイラストＩＤ*/
		public string explain;		/* 出版社の説明 */
		public int[] releaseDate_;	/* 刊行日 */
		public int policy_;			/* 出版姿勢*/
		/// <summary>
		/// GetFanAllNum and GetCirculation read column 1 of each row as the head count, so every
		/// row needs at least two entries. The saved copy replaces the loaded one.
		/// </summary>
		public int[][] fanLayer_;	/* ファン層の[層][配分],[人数]の配列 */
		public int passingDefPoint_;/* 採用判定基準 */
		public int payDef_;			/* 稿料の初期値 */
		public int defOpen_ = 1;	/* 初期状態 */
		public int headID_;			/* 極ミニ編集ＩＤ */
		public int bodyID_;			/* 極ミニバンテンＩＤ */
		public int[] rankingList_;	/* 満足度リスト（看板３０％、アイドル２０％、新人１０％、有力３０％、外部４０％ */
		public int commodityRatio_; /* 商品の比率 */
		public int maxSerialNum_;	/* 連載可能本数 */
		public int addRoomFlag_;	/* 出版社スクリプト追加部屋を非表示にする */
		

		/* ターン終了ポップューアップで読み切りをおまかせにしているかどうか */
		public int readOneAutoDenial_ = 1;
		/* 出版社ポップアップで、連載の自動却下日初日だけ却下うんぬんのポップアップをおまかせにしているかどうか*/
		public int serialAutoDenial_ = 1;
		public int deadLine_;		/* 企画書の締め切り */
		public int deadLinePlus_;
		/* 企画提出スクリプト */
		public int[][] nominatTerm_, nominatOKMove_, nominatNGMove_;
		/* 企画提出スクリプト */
		public string nominatTermStr_, nominatOKStr_, nominatNGStr_;
		/// <summary>
		/// Saved as a byte with the other flags near the end of Save.
		/// </summary>
		public byte nominatFlag_ = 1;
		
		/* 新人賞受賞 */
		public int[][] winnigTerm_, winnigOKMove_, winnigNGMove_;
		public string winnigTermStr_, winnigOKStr_, winnigNGStr_;

		/* 信頼度 */
		public int confidence_;
		/* 貢献度 */
		public int contributionCount_;
		/* 貢献度のカウント */
		public int[][] fanAddCount_;
		/* 訪問カウンタと訪問待ち変数 */		
		public int visitCount_, visitWait_;
		/* 読み切り掲載小当選初めてフラグ */
		public byte addExpFirstFlag_ = 1;
		/* 新人、ベテラン出版社に持っていかないモードになっているか*/
		public byte noRequestModeFlag_ = 1;
		/* トロフィー獲得フラグ */
		public byte[] getTrophyFlag_;
		public int exeSerialNum_;
		
		/* ポップアップの列挙番号 */
		public const int WORST = 0;
		/// <summary>
		/// Pop-up result levels, ordered from worst (0) to best (4).
		/// </summary>
		public const int BAD = 1;
		public const int OK = 2;
		public const int GOOD = 3;
		public const int VEST = 4;

		/* 出版社イラストの描画情報 */
		public static readonly MySprite[] drawInfo = {
			new MySprite( 18, 38, 59, 1, 23, 17 ),
			new MySprite( 18, 33, 86, 1, 23, 22 ),
			new MySprite( 17, 27, 58, 30, 25, 28 ),
			new MySprite( 16, 22, 84, 25, 27, 33 ),
			new MySprite( 16, 12, 112, 15, 27, 43 ),
			new MySprite( 16, 9, 140, 12, 27, 46 ),
			new MySprite( 16, 2, 168, 5, 27, 53 ),
			new MySprite( 11, 0, 196, 3, 37, 55 ),
		};
		
		/* 掲載で上昇する読者層 */
		public static readonly int[][] readOneAddFanRate = { new int[] { 5, 3, 1 }, new int[] { 7, 5, 3 }, new int[] { 10, 7, 5 } };

		/* 編集部ミニキャラ番号,バンテンミニキャラ番号 */
		public static int[][] miniCharList_;
		
		/// <summary>
		/// Static and not filled anywhere in this class.
		/// </summary>
		public static string[] winningManStrList_;
		public static int[] winningManAgeList_;
		
		public const int POLICY_PICTURE = 0;
		public const int POLICY_PRODUCTION = 1;
		public const int POLICY_DEVELOP = 2;
		public const int POLICY_UNIQUE = 3;
		public const int POLICY_POPULAR = 4;
		/// <summary>
		/// Count of the five policies above, not a policy itself.
		/// </summary>
		public const int POLICY_ALL_NUM = 5;

		

		/// <summary>
		/// Taken from the AppData singleton once, when the object is created. Load uses it to size
		/// fanAddCount_[2], and judging uses it to read adoptList_.
		/// </summary>
		private AppData ap_ = AppData.GetInstance();	
		public static readonly string[] fanLisrStr = 
		{ "少年層", "中高男子層", "大学男子層", "ｻﾗﾘｰﾏﾝ層", "ｵｼﾞｻﾝ層", 
		  "少女層", "中高女子層", "大学女子層", "OL層", "主婦層" };
		
		/*	出版社は毎ターンCSVファイルから読み込む */
		public void Load( string txt ){
			/* 文字列ストリームに入れる */
			mySystem.io.MyConnection.SetStrStream( txt, "|" );
			/* 出版社名 */
			name = mySystem.io.MyConnection.GetStrStreamStr();
			/* 道路の会社ＩＤ */
			roadID_ = mySystem.io.MyConnection.GetStrStreamInt();
			/* 下請け会社、レーベル、大企業、国内２、海外３ */
			attribute_ = mySystem.io.MyConnection.GetStrStreamInt();
			/* 刊行物名 */
			magazineName = mySystem.io.MyConnection.GetStrStreamStr();
			/* 出版社を表現するイラストＩＤ*/
			imgID = mySystem.io.MyConnection.GetStrStreamInt();
			/* 出版社の説明 */
			explain = mySystem.io.MyConnection.GetStrStreamStr().Replace('\t', '\n');
			/* 刊行日 */
			this.releaseDate_ = new int[ mySystem.io.MyConnection.GetStrStreamInt() ];
			// Every array in this row is a count followed by that many values, so the field order
			// here must match the text exactly.
			for( int i = 0; i < this.releaseDate_.Length; i++ )
				this.releaseDate_[i] = mySystem.io.MyConnection.GetStrStreamInt();
			
			/* 出版姿勢 */
			policy_ = mySystem.io.MyConnection.GetStrStreamInt();
			
			/* ファン層の比率 */
			this.fanLayer_ = new int[ mySystem.io.MyConnection.GetStrStreamInt() ][];
			// Two-level array: a layer count, then for each layer a value count and its values.
			for( int i = 0; i < this.fanLayer_.Length; i++ ){
				this.fanLayer_[i] = new int[ mySystem.io.MyConnection.GetStrStreamInt() ];
				for( int j = 0; j < this.fanLayer_[i].Length; j++ )
					this.fanLayer_[i][j] = mySystem.io.MyConnection.GetStrStreamInt();
			}
			/* 採用判定基準 */
			this.passingDefPoint_ = mySystem.io.MyConnection.GetStrStreamInt();
			/* 稿料の初期値 */
			this.payDef_ = mySystem.io.MyConnection.GetStrStreamInt();
			/* 初期状態 */
			this.defOpen_ = 1;
			// Inverted flag: nonzero in the text gives defOpen_ = 0.
			if( mySystem.io.MyConnection.GetStrStreamInt() != 0 )
				this.defOpen_ = 0;
			/* 極ミニ編集ＩＤ */
			this.headID_ = mySystem.io.MyConnection.GetStrStreamInt();
			/* 極ミニバンテンＩＤ */
			this.bodyID_ = mySystem.io.MyConnection.GetStrStreamInt();
		
			/* 満足カーソルの設定値 */
			this.rankingList_ = new int[ mySystem.io.MyConnection.GetStrStreamInt() ];
			// Count-prefixed list of values, read in the same way as releaseDate_.
			for( int i = 0; i < this.rankingList_.Length; i++ ){
				this.rankingList_[i] = mySystem.io.MyConnection.GetStrStreamInt();
			}
					
			/* 商品の比率 */
			/* 連載可能本数（n本以上の連載が決まったら、連載の許可を止める） */
			this.commodityRatio_ = mySystem.io.MyConnection.GetStrStreamInt();
			// The commodity ratio comes first, then the serial limit.
			this.maxSerialNum_ = mySystem.io.MyConnection.GetStrStreamInt();
			/* 出版社スクリプト追加部屋 初期状態 */
			addRoomFlag_ = 1;
			// Inverted flag: nonzero gives 0, which the existing comment marks as hidden.
			if( mySystem.io.MyConnection.GetStrStreamInt() != 0 )
				addRoomFlag_ = 0;	/* 非表示 */
			/* 企画提出スクリプト */
			nominatTerm_ = new int[ mySystem.io.MyConnection.GetStrStreamInt() ][];
			// The six script arrays (three nomination, three award) share one layout: a row count,
			// then per row a value count and values.
			for( int i = 0; i < nominatTerm_.Length; i++ ){
				nominatTerm_[i] = new int[ mySystem.io.MyConnection.GetStrStreamInt() ];
				for( int j = 0; j < nominatTerm_[i].Length; j++ )
					nominatTerm_[i][j] = mySystem.io.MyConnection.GetStrStreamInt();
			}
			/* 企画提出スクリプト */
			nominatOKMove_ = new int[ mySystem.io.MyConnection.GetStrStreamInt() ][];
			for( int i = 0; i < nominatOKMove_.Length; i++ ){
				nominatOKMove_[i] = new int[ mySystem.io.MyConnection.GetStrStreamInt() ];
				for( int j = 0; j < nominatOKMove_[i].Length; j++ )
					nominatOKMove_[i][j] = mySystem.io.MyConnection.GetStrStreamInt();
			}
			/* 企画提出スクリプト */
			nominatNGMove_ = new int[ mySystem.io.MyConnection.GetStrStreamInt() ][];
			for( int i = 0; i < nominatNGMove_.Length; i++ ){
				nominatNGMove_[i] = new int[ mySystem.io.MyConnection.GetStrStreamInt() ];
				for( int j = 0; j < nominatNGMove_[i].Length; j++ )
					nominatNGMove_[i][j] = mySystem.io.MyConnection.GetStrStreamInt();
			}
			/* 新人賞受賞 */
			winnigTerm_ = new int[ mySystem.io.MyConnection.GetStrStreamInt() ][];
			for( int i = 0; i < winnigTerm_.Length; i++ ){
				winnigTerm_[i] = new int[ mySystem.io.MyConnection.GetStrStreamInt() ];
				for( int j = 0; j < winnigTerm_[i].Length; j++ )
					winnigTerm_[i][j] = mySystem.io.MyConnection.GetStrStreamInt();
			}
			/* 新人賞受賞 */
			winnigOKMove_ = new int[ mySystem.io.MyConnection.GetStrStreamInt() ][];
			for( int i = 0; i < winnigOKMove_.Length; i++ ){
				winnigOKMove_[i] = new int[ mySystem.io.MyConnection.GetStrStreamInt() ];
				for( int j = 0; j < winnigOKMove_[i].Length; j++ )
					winnigOKMove_[i][j] = mySystem.io.MyConnection.GetStrStreamInt();
			}
			/* 新人賞受賞 */
			winnigNGMove_ = new int[ mySystem.io.MyConnection.GetStrStreamInt() ][];
			for( int i = 0; i < winnigNGMove_.Length; i++ ){
				winnigNGMove_[i] = new int[ mySystem.io.MyConnection.GetStrStreamInt() ];
				for( int j = 0; j < winnigNGMove_[i].Length; j++ )
					winnigNGMove_[i][j] = mySystem.io.MyConnection.GetStrStreamInt();
			}
			

			/* 企画提出スクリプト */
			nominatTermStr_ = mySystem.io.MyConnection.GetStrStreamStr().Replace(';', ',');
			nominatOKStr_ = mySystem.io.MyConnection.GetStrStreamStr().Replace(';', ',');
			nominatNGStr_ = mySystem.io.MyConnection.GetStrStreamStr().Replace(';', ',');
			/* 新人賞受賞 */
			winnigTermStr_ = mySystem.io.MyConnection.GetStrStreamStr().Replace(';', ',');
			winnigOKStr_ = mySystem.io.MyConnection.GetStrStreamStr().Replace(';', ',');
			winnigNGStr_ = mySystem.io.MyConnection.GetStrStreamStr().Replace(';', ',');

			/* 貢献度のカウント配列 */
			fanAddCount_ = new int[3][];
			// The first two rows hold one counter each, and the third has one slot per entry of
			// ap_.comEvent_. A save restores the whole shape through ReadIntDoubleArray.
			fanAddCount_[0] = new int[1];
			fanAddCount_[1] = new int[1];
			/* 出版社ごとのイベント配列はイベント配列のサイズをとってくる */
			fanAddCount_[2] = new int[ap_.comEvent_.Length];

			// All three trophy flags start at 1 until a save overwrites them.
			getTrophyFlag_ = new byte[3];
			getTrophyFlag_[0] = 1;
			getTrophyFlag_[1] = 1;
			getTrophyFlag_[2] = 1;
		}

		/* セーブ */
		public void Save( java.io.DataOutputStream output ){
			// Byte-for-byte order and width (WriteInt, WriteByte or an array writer) must match
			// Load(DataInputStream) exactly, or every later field is misread.
			MyConnection.WriteInt( output, confidence_ );
			MyConnection.WriteInt( output, contributionCount_ );
			MyConnection.WriteInt( output, visitCount_ );
			/* 読者人数以外の配列 */
			MyConnection.WriteInt( output, deadLine_ );
			MyConnection.WriteInt( output, deadLinePlus_ );
			MyConnection.WriteInt( output, visitWait_ );
			/* 読者人数 */
			MyConnection.WriteIntDoubleArray( output, fanLayer_ );
			/* 貢献度 */
			MyConnection.WriteIntDoubleArray( output, fanAddCount_ );
			/* トロフィーフラグ */
			MyConnection.WriteByteArray( output, getTrophyFlag_ );
			/* スクリプトで部屋追加と、新人ベテラン出版社作品持っていかないモードを使う*/
			MyConnection.WriteInt( output, addRoomFlag_ );
			MyConnection.WriteByte( output, addExpFirstFlag_ );
			MyConnection.WriteByte( output, noRequestModeFlag_ );
			MyConnection.WriteInt( output, exeSerialNum_ );
			/* 提出済み企画フラグ */
			MyConnection.WriteByte( output, nominatFlag_ );
			/* 読み切り掲載おまかせフラグ */
			MyConnection.WriteInt( output, readOneAutoDenial_);
			/* 連載自動却下*/
			MyConnection.WriteInt( output, serialAutoDenial_ );
		}
		/* セーブファイルからデータを読み込む */
		public void Load( java.io.DataInputStream input ){
			// Reads in the same order as Save. It must follow Load(string), which would otherwise
			// reset fanAddCount_, getTrophyFlag_ and addRoomFlag_.
			confidence_ = MyConnection.ReadInt( input );
			contributionCount_ = MyConnection.ReadInt( input );
			visitCount_ = MyConnection.ReadInt( input );
			/* 読者人数以外の配列 */
			deadLine_ = MyConnection.ReadInt( input );
			deadLinePlus_ = MyConnection.ReadInt( input );
			visitWait_ = MyConnection.ReadInt( input );
			/* 読者人数 */
			fanLayer_ = MyConnection.ReadIntDoubleArray( input );
			/* 貢献度 */
			fanAddCount_ = MyConnection.ReadIntDoubleArray( input );
			/* トロフィーフラグ */
			getTrophyFlag_ = MyConnection.ReadByteArray( input );
			/* スクリプトで部屋追加と、新人ベテラン出版社作品持っていかないモードを使う*/
			addRoomFlag_ = MyConnection.ReadInt( input );
			// These three flags are single bytes, unlike the int flags around them.
			addExpFirstFlag_ = MyConnection.ReadByte( input );
			/* ノーリクエストモードフラグ */
			noRequestModeFlag_ = MyConnection.ReadByte( input );
			exeSerialNum_ = MyConnection.ReadInt( input );
			/* 提出済み企画フラグ */
			nominatFlag_ = MyConnection.ReadByte( input );
			/* 読み切り掲載おまかせフラグ */
			readOneAutoDenial_ = MyConnection.ReadInt( input );
			/* 連載自動却下*/
			serialAutoDenial_ = MyConnection.ReadInt( input );
		}
		

		/* 自分の言語の名前を返す */
		public string GetName(){
			// Passes the stored name through KairoText.LT with an empty first argument.
			return system.KairoText.LT( "", name );
		}
		
		/* 漫画のポイントを計算 true：連載の平均値で計算 false：漫画単体で計算 */
		public int ColComicPoint( Comic com, bool flag ){
			/* 初期化 */
			int wLen, point = 0;
			/* 平均を出すための連載回数 */
			int serialCount;
			
			/* 出版姿勢から重視するパラメータを得る */
			int paramType = -1;
			// Policies 0 to 4 pick the parameter of the same index for the larger weight. Any
			// other policy leaves -1, so every parameter gets the smaller weight.
			if( policy_ == POLICY_PICTURE )	paramType = 0;
			if( policy_ == POLICY_PRODUCTION )	paramType = 1;
			if( policy_ == POLICY_DEVELOP )	paramType = 2;
			if( policy_ == POLICY_UNIQUE )	paramType = 3;
			if( policy_ == POLICY_POPULAR )	paramType = 4;

			/* 最終的に比べるパラメータ列を作る */
			int[] compareParams = new int[ com.param_.Length ];
			// Single-comic mode: each parameter is divided by 100, except index 4, which is used
			// as is.
			if( !flag ){
				for( wLen = 0; wLen < compareParams.Length; wLen++ ){
					/* 気運変化ポイント以外は漫画の[規模]で順位をつける*/
					if( wLen != 4 ){
						compareParams[ wLen ] = com.param_[ wLen ] / 100;
					/* 気運変化ポイントはそのまま */
					}else{
						compareParams[ wLen ] = com.param_[ wLen ];
					}
				}
			}else{
				/* 連載平均の比較 */
				serialCount = com.rankHistory.Size() +1 + com.restCount_;
				// Serial mode divides the running totals by the number of episodes (history size +
				// 1 + restCount_) before the same /100 step. Integer division truncates at each
				// step.
				for( wLen = 0; wLen < compareParams.Length; wLen++ ){
					/* 気運変化ポイント以外は漫画の[規模]で順位をつける*/
					if( wLen != 4 ){
						// Example: a total of 9000 over 3 episodes gives 9000 / 3 / 100 = 30.
						compareParams[ wLen ] = com.serialAveParam_[ wLen ] / serialCount / 100;
					/* 気運変化ポイントはそのまま */
					}else{
						compareParams[ wLen ] = com.serialAveParam_[ wLen ] / serialCount;
					}
					if( AppData.DEBUG_INFO ){
						Log.Info( "ave:" + Comic.paramNameStr[ wLen ] + ":" + compareParams[ wLen ], null );
						AppData.debugComicStr_ += "ave:" + Comic.paramNameStr[ wLen ] + ":" + compareParams[ wLen ] + "\n";
					}
				}
			}
			// FILL_COUNT and the /2 below only affect debug text, not the score.
			int FILL_COUNT = 3;
			/* 出版姿勢の比較値の割り増し */
			float pointCompareUp = 0.40f;
			/* それ以外の割り増し */
			float pointCompareDown = 0.25f;
			/* ポイント集計 */
			for( wLen = 0; wLen < compareParams.Length; wLen++ ){
				// The favoured parameter counts at 40%, the others at 25%, and each term is
				// truncated before it is added. For example, 25 favoured gives 10, while 25
				// unfavoured gives 6.
				if( wLen == paramType ){
					point += (int)( compareParams[ wLen ] * pointCompareUp );
					if( AppData.DEBUG_INFO ){
						Log.Info( Comic.paramNameStr[ wLen ] + ":" + compareParams[ wLen ] / 2, null );
						AppData.debugComicStr_ += Comic.paramNameStr[ wLen ] + ":" + compareParams[ wLen ] / 2 + "\n";
					}
				}else{
					point += (int)( compareParams[ wLen ] * pointCompareDown );
					if( AppData.DEBUG_INFO ){
						Log.Info( Comic.paramNameStr[ wLen ] + ":" + compareParams[ wLen ] / FILL_COUNT, null );
					}
					// Unlike its sibling lines, this append sits outside the DEBUG_INFO check, so
					// it runs on every call.
					AppData.debugComicStr_ += Comic.paramNameStr[ wLen ] + ":" + compareParams[ wLen ] / FILL_COUNT + "\n";
				}
			}
			// The result is the sum of truncated weighted parameters.
			return point;
		}

		/* 出版社判定（判定区分，合計点数, 漫画 )を入れて[0]判定[1]稿料を返す */
		public int[] GetPointJudgment( int type, int point, Comic com ){
			/* デバッグ 判定 */
			if( AppData.DEBUG_INFO ){
				// type also indexes Adopt.typeStrList, so it must be a valid index there.
				Log.Info( Adopt.typeStrList[type] + "判定", null );
				AppData.debugComicStr_ += system.KairoText.LT( "<0>判定\n", Adopt.typeStrList[type] );
				Log.Info( "基本判定値=" + passingDefPoint_, null );
				AppData.debugComicStr_ += system.KairoText.LT( "", passingDefPoint_ );
				Log.Info( "漫画値=" + point, null );
				AppData.debugComicStr_ += system.KairoText.LT( "", point );
			}
			/* サブポイントの係数計算 */
			ColComicGrade( type, point, com );
			/* 戻り値 判定、稿料 (判定 1:不採用)*/
			int[] ret = { 1, 0 };
			/* そもそも通過点数でとおらなかったら即リジェクト */
			if( point < passingDefPoint_ ){ return ret; }
			/* とりあえず返却値を採用(2)、稿料初期値に入れておく*/
			ret[0] = 2;
			// Reached only when point meets passingDefPoint_. The result is judgment 2 with base
			// pay unless a judge row below passes.
			ret[1] = payDef_;
			/* ここからは出版社の係数計算 */
			for( int i = 0; i < ap_.adoptList_.Length; i++ ){
				// Every Adopt whose company and type both match is checked, in list order.
				Adopt o = ap_.adoptList_[ i ];
				if( ID == o.companyID_ && o.type_ == type ){
					/* 出版社とランクの条件にあった */
					for( int j = 0; j < o.judge_.Length -2; j++ ){
						// Only the first judge_.Length - 2 rows are tested here, from the
						// strictest down. The first row passed returns at once.
						int[] jg = o.judge_[j];
						/* 計算による合格基準点への割り増し */
						int pass = passingDefPoint_ * jg[0] / 100;
						/* デバッグ */
						if( AppData.DEBUG_INFO ){
							Log.Info( j + ":判定値=" + ( passingDefPoint_ + pass ), null );
							AppData.debugComicStr_ += system.KairoText.LT( "<0>:判定値=<1>\n", j + "\t" + ( passingDefPoint_ + pass ) );
						}
						/* 合格点を満たしていたら */
						if( passingDefPoint_ + pass <= point ){
							// Row 0 gives judgment 4 and row 1 gives 3. A pass on a later row
							// keeps 2 but still replaces the pay.
							if( j == 0 ){ ret[0] = 4; }
							if( j == 1 ){ ret[0] = 3; }
							/* 稿料も計算し、合格した判定の稿料を入れて番号と一緒に出す */
							int pg = payDef_ * jg[1] / 100;
							// Example: base threshold 100 with jg[0] = 50 needs a point of 150,
							// and base pay 200 with jg[1] = 30 pays 260.
							ret[1] = payDef_ + pg;
							/* デバッグ */
							if( AppData.DEBUG_INFO ){
								Log.Info( j + ":稿料=" + ret[1], null );
								AppData.debugComicStr_ += system.KairoText.LT( "<0>:稿料=<1>\n", j + "\t" + ret[1] );
							}
							return ret;
						}
					}
				}
			}
			// No row passed, so the result is {2, payDef_}.
			return ret;
		}
		
		/* ファン人数をすべて足す */
		public int GetFanAllNum(){
			// Sums column 1 of every fan layer. No layers gives 0.
			int num = 0;
			for( int i = 0; i < fanLayer_.Length; i++ ){
				num += fanLayer_[i][1];
			}
			return num;
		}
		
		/* サブ査定グレードの計算(判定区分，漫画のサブポイント)を入れて[]に代入 */
		private void ColComicGrade( int type, int point, Comic com ){
			/* comがnullだったら返す*/
			if( com == null ) return;
			/* とりあえず漫画の数値を漫画規模に合わせる */
			int[] comParams = new int[ com.param_.Length ];
			// Parameters use the same scale as single-comic ColComicPoint: /100 except index 4.
			for( int i = 0; i < comParams.Length; i++ ){
				if( i != 4 ){
					comParams[ i ] = com.param_[ i ] / 100;
				}else{
					comParams[ i ] = com.param_[ i ];
				}
			}
			/* 出版社とランクの条件にあったスクリプトを探す */
			Adopt dPoint = null;
			// A later matching Adopt replaces an earlier one, so the last match in the list is
			// used.
			for( int i = 0; i < ap_.adoptList_.Length; i++ ){
				Adopt o = ap_.adoptList_[ i ];
				if( ID == o.companyID_ && o.type_ == type ){
					/* 出版社とランクの条件にあった */
					dPoint = o;
				}
			}
			
			/* 合格点と比べていく */
			for( int i = 0; i < com.gradePoint_.Length; i++ ){
				// Unlike GetPointJudgment, every judge row is tried here.
				for( int j = 0; j < dPoint.judge_.Length; j++ ){
					int[] jg = dPoint.judge_[j];
					/* 計算による合格基準点への割り増し */
					int pass = passingDefPoint_ * jg[0] / 100;
					int t = 0;
					// Grade 0 is judged from the total point, and grade i from parameter i - 1.
					if( i == 0 ){
						t = point;
					}else{
						t = comParams[ i - 1 ];
					}
					/* 合格点を満たしていたら */
					if( passingDefPoint_ + pass <= t ){
						// The first row passed, j, gives grade 4 - j. A passing row beyond index 4
						// ends the scan without changing the grade.
						if( j == 0 ){
							com.gradePoint_[ i ] = 4;
						}else if( j == 1 ){
							com.gradePoint_[ i ] = 3;
						}else if( j == 2 ){
							com.gradePoint_[ i ] = 2;
						}else if( j == 3 ){
							com.gradePoint_[ i ] = 1;
						}else if( j == 4 ){
							com.gradePoint_[ i ] = 0;
						}
						// If no row passes, the grade keeps whatever value it had before.
						break;
					}
				}
			}
			/* 念のための補正 */
			for( int i = 0; i < com.gradePoint_.Length; i++ ){
				// Any negative grade left in the comic is raised to 0.
				if( com.gradePoint_[ i ] < 0 ){
					com.gradePoint_[ i ] = 0;
				}
			}
		}
		
		/* 出版社のグラフィックを描く */
		public void Draw( Graphics g, int x, int y ){
			// Draws the 58×58 base tile from common image 25, then the imgID sprite from the same
			// image on top. imgID must index one of the eight drawInfo entries.
			mySystem.ui.GraphicsEx.DrawImageEx( g, ap_.commonImg.GetImg( 25 ), x, y, 0, 0, 58, 58 );
			mySystem.ui.GraphicsEx.DrawImageEx( g, ap_.commonImg.GetImg( 25 ), drawInfo[imgID], x, y );
		}
		/* 発売部数を計算 */
		public int GetCirculation(){
			// Example: 1000 fans and 500 player fans give (1000 + 50) / 2 = 525.
			return ( GetFanAllNum() + AppData.GetInstance().player.GetPlayerFan() / 10 ) / 2;
		}
		/* 原稿料を計算 */
		public int GetPayDefault(){
			// Example: payDef_ 200 with a circulation of 525 gives 775.
			return payDef_ + 50 + GetCirculation();
		}
	}
}
