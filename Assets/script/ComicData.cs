/*
 * Holds one comic element (a theme, stage, setting or event), chosen by the type passed to the
 * text Load, and the record layout read depends on that type. Theme and stage records share one
 * layout, a setting record holds a list of sub-entries with their own levels and counts, and an
 * event record holds only a name. Save and the binary Load handle only the per-type progress
 * values, selected by type_, so the text Load must run first to set type_. GetPopular derives
 * popularity from the base value and the rank.
 */
using System;


namespace script
{
	public class ComicData
	{
		/// <summary>
		/// テーマ
		/// </summary>
		public const int	TYPE_THEME			= 0;
		
		/// <summary>
		/// 舞台
		/// </summary>
		public const int	TYPE_STAGE			= 1;
		
		/// <summary>
		/// 設定
		/// </summary>
		public const int	TYPE_SETTING		= 2;
		
		/// <summary>
		/// 出来事
		/// </summary>
		public const int 	TYPE_EVENT			= 3;

		/// <summary>
		/// 組み合わせ
		/// TYPE_THEME	×	TYPE_STAGE
		/// </summary>
		public static int[][]	combiList;
		
		public int		type_;
		public int		ID;
		public string	name;
		
		/// <summary>
		/// 単行本の巻数
		/// </summary>
		public int		volume;
		
		/// <summary>
		/// 基本人気度
		/// </summary>
		private int		popular;
		
		public int[]	defEquip_;

		/// <summary>
		/// ランク
		/// </summary>
		public int		Lv;

		public int		createNum;

		//*** EVENT ***

		public int[][]	eventScript;

		//*** THEME ***
		
		// 相性
		public int[][]	affinity;

		//*** STAGE ***

		public int		goodFan_;
		public int		badFan_;
		public int		price_;

		//*** SETTING ***
		public string[]	settingName;
		public int[]	settingLv;
		public int[]	settingCreateNum;
		public int[]	settingDefEquip;
		public string[]	explain;

		public ComicData()
		{
		}

		/// <summary>
		/// ランクアップテーブル
		/// </summary>
		public static readonly int[] LvUpTable = { 1, 10, 20, 50, 100 };
		public static readonly int[] settingLvUpTable = { 5, 20, 50, 500 };

		public void Load( int type, string text )
		{
			type_ = type;

			mySystem.io.MyConnection.SetStrStream( text, ",");

			// Count-prefixed lists follow the scalars; affinity is read row by row, each row with
			// its own length.
			if( type == TYPE_THEME )
			{
				// 名前
				name = mySystem.io.MyConnection.GetStrStreamStr();
				
				// 単行本巻数
				volume	= mySystem.io.MyConnection.GetStrStreamInt();
				
				// 人気度
				popular	= mySystem.io.MyConnection.GetStrStreamInt();

				// 相性の読み込み
				affinity = new int[mySystem.io.MyConnection.GetStrStreamInt() ][];
				for( int j = 0 ; j < affinity.Length ; j ++ )
				{
					affinity[j] = new int[mySystem.io.MyConnection.GetStrStreamInt()];
					for( int i = 0 ; i < affinity[j].Length ; i ++ )
					{
						affinity[j][i]	= mySystem.io.MyConnection.GetStrStreamInt();
					}
				}
				
				// 基礎パラメータの読み込み
				defEquip_	= new int[mySystem.io.MyConnection.GetStrStreamInt()];
				for( int i = 0 ; i < defEquip_.Length ; i ++ )
				{
					defEquip_[i] = mySystem.io.MyConnection.GetStrStreamInt();
				}

				goodFan_	= mySystem.io.MyConnection.GetStrStreamInt();
				badFan_		= mySystem.io.MyConnection.GetStrStreamInt();
				price_		= mySystem.io.MyConnection.GetStrStreamInt();
			}


			if( type == TYPE_STAGE )
			{
				// 名前
				name = mySystem.io.MyConnection.GetStrStreamStr();
				
				// 単行本巻数
				volume	= mySystem.io.MyConnection.GetStrStreamInt();
				
				// 人気度
				popular	= mySystem.io.MyConnection.GetStrStreamInt();

				// 相性の読み込み
				affinity = new int[mySystem.io.MyConnection.GetStrStreamInt() ][];
				for( int j = 0 ; j < affinity.Length ; j ++ )
				{
					affinity[j] = new int[mySystem.io.MyConnection.GetStrStreamInt()];
					for( int i = 0 ; i < affinity[j].Length ; i ++ )
					{
						affinity[j][i]	= mySystem.io.MyConnection.GetStrStreamInt();
					}
				}
				
				// 基礎パラメータの読み込み
				defEquip_	= new int[mySystem.io.MyConnection.GetStrStreamInt()];
				for( int i = 0 ; i < defEquip_.Length ; i ++ )
				{
					defEquip_[i] = mySystem.io.MyConnection.GetStrStreamInt();
				}

				
				goodFan_	= mySystem.io.MyConnection.GetStrStreamInt();
				badFan_		= mySystem.io.MyConnection.GetStrStreamInt();
				price_		= mySystem.io.MyConnection.GetStrStreamInt();
			}

			if( type == TYPE_SETTING )
			{
				name = mySystem.io.MyConnection.GetStrStreamStr();

				// One count sizes all five setting arrays, then each entry reads its name, explain
				// text and default-equip value in that order.
				settingName	= new string[ mySystem.io.MyConnection.GetStrStreamInt() ];
				settingLv	= new int[ settingName.Length ];
				settingCreateNum	= new int[ settingName.Length ];
				settingDefEquip		= new int[ settingName.Length ];
				explain				= new string[ settingName.Length ];
				for( int i = 0 ; i < settingName.Length ; i ++ )
				{
					settingName[i]		= mySystem.io.MyConnection.GetStrStreamStr();
					// Tabs become line breaks and semicolons become commas, since a literal comma
					// would split the field.
					explain[i]			= mySystem.io.MyConnection.GetStrStreamStr().Replace('\t', '\n').Replace( ';', ',' );
					settingDefEquip[i]	= mySystem.io.MyConnection.GetStrStreamInt();

					// Progress starts at zero; the binary Load later replaces these arrays whole,
					// so their lengths then come from the saved data.
					settingLv[i] = 0;
					settingCreateNum[i]=0;
				}
			}

			if( type == TYPE_EVENT )
			{
				name = mySystem.io.MyConnection.GetStrStreamStr();
			}
		}

		public void Save(  java.io.DataOutputStream var_out )
		{
			// Theme and stage save rank then creation count; a setting saves its two arrays; an
			// event writes nothing.
			if( type_ == TYPE_THEME || type_ == TYPE_STAGE )
			{
				mySystem.io.MyConnection.WriteInt( var_out, Lv );
				mySystem.io.MyConnection.WriteInt( var_out, createNum );
			}
			
			if( type_ == TYPE_SETTING )
			{
				mySystem.io.MyConnection.WriteIntArray( var_out, settingLv );
				mySystem.io.MyConnection.WriteIntArray( var_out, settingCreateNum );
			}
		}
		
		public void Load( java.io.DataInputStream var_in )
		{
			// Must read in the same order Save writes.
			if( type_ == TYPE_THEME || type_ == TYPE_STAGE )
			{
				Lv					= mySystem.io.MyConnection.ReadInt( var_in );
				createNum			= mySystem.io.MyConnection.ReadInt( var_in );
			}
			
			if( type_ == TYPE_SETTING )
			{
				settingLv			= mySystem.io.MyConnection.ReadIntArray( var_in );
				settingCreateNum	= mySystem.io.MyConnection.ReadIntArray( var_in );	
			}
		}

		/// <summary>
		/// 人気度を取得します。
		/// add：加算値
		/// </summary>
		public int GetPopular( int add )
		{
			// 基本人気度+(ランク-1)*８＋加算値
			int LvUpPopular	= Lv - 1;
			// A rank below 1 adds no bonus rather than a negative one.
			if( LvUpPopular < 0 )
				LvUpPopular = 0;

			// Example: base 30, rank 4 and add 5 give 30 + 3*8 + 5 = 59; base 100 at rank 5 gives
			// 132, which is capped to 119 below.
			int pop	= popular + LvUpPopular * 8 + add;

			// 人気度が上限を超えるとき
			if( 119 <= pop )
			{
				pop	= 119;
			}

			// 人気度が負の数になるとき
			if( pop < 0 )
			{
				pop = 0;
			}
			
			return pop;
		}
	}

}
