/*
 * Holds one rank's definition, parsed from a comma-separated text record: its name, rank number,
 * mode and three jagged integer tables. Load must run before either shop method, since both walk
 * shopList_. In each shopList_ row, the first value is a COMMAND_ code and the second is an index
 * into arrays on the player held by the AppData singleton. UpdataShopList applies those rows to
 * the player's shop lists, and GetList copies the rows of one command into a caller's vector.
 */
using UnityEngine;
using mySystem.io;
using java.io;
using java.util;
using main;

namespace script
{
	public class RankData
	{
		public  const int TERM_SCR_NONE           = 0;
		public  const int TERM_SCR_COMIC          = 1;
		public  const int TERM_SCR_CONFIDENCE     = 2;
		
		public  const int MOVE_SCR_NONE           = 0;
		public  const int MOVE_SCR_FIND           = 1;
		public  const int MOVE_SCR_MONEY          = 2;
		
		/// <summary>
		/// These name positions within a row, but the shop methods below index data[0] and data[1]
		/// directly.
		/// </summary>
		public  const int SCR_COMMAND             = 0;
		public  const int SCR_PARAM_1             = 1;
		public  const int SCR_PARAM_2             = 2;
		public  const int SCR_PARAM_3             = 3;
		
		/// <summary>
		/// Command codes found at index 0 of each shopList_ row; a row with COMMAND_NONE or any
		/// other code matches no branch below and is skipped.
		/// </summary>
		public  const int COMMAND_NONE            = 0;
		public  const int COMMAND_PROBLEM         = 1;
		public  const int COMMAND_PLAN            = 2;
		public  const int COMMAND_THEME           = 3;
		public  const int COMMAND_STAGE           = 4;
		
		public     string name_;
		public     int    mode_;
		public     int    rank_;
		public     int[][]termScr_;
		public     int[][]moveScr_;
		public     int[][]shopList_;
		
		//-------------------------------------
		public RankData ()
		{
		}	
		
		/// <summary>
		/// Reads values in a fixed order from the shared stream set up by SetStrStream: name, rank,
		/// three tables, then mode. Each table is a row count followed, for each row, by its length
		/// and its values; for example the termScr_ part "2,1,7,0" gives rows {7} and {}. A field
		/// out of order in the text shifts every value read after it.
		/// </summary>
		public void Load(string txt)
		{
			MyConnection.SetStrStream( txt, "," );
			name_        = MyConnection.GetStrStreamStr();
			rank_        = MyConnection.GetStrStreamInt();
			termScr_     = new int[MyConnection.GetStrStreamInt()][];
			for( int i = 0; i < termScr_.Length; i ++ )
			{
				termScr_[i] = new int[MyConnection.GetStrStreamInt()];
				for( int j = 0; j < termScr_[i].Length; j ++ )
				{
					termScr_[i][j] = MyConnection.GetStrStreamInt();
				}
			}
			moveScr_    = new int[MyConnection.GetStrStreamInt()][];
			for( int i = 0; i < moveScr_.Length; i ++ )
			{
				moveScr_[i] = new int[MyConnection.GetStrStreamInt()];
				for( int j = 0; j < moveScr_[i].Length; j ++ )
				{
					moveScr_[i][j] = MyConnection.GetStrStreamInt();
				}
			}
			shopList_    = new int[MyConnection.GetStrStreamInt()][];
			for( int i = 0; i < shopList_.Length; i ++ )
			{
				shopList_[i] = new int[MyConnection.GetStrStreamInt()];
				for( int j = 0; j < shopList_[i].Length; j ++ )
				{
					shopList_[i][j] = MyConnection.GetStrStreamInt();
				}
			}
			mode_        = MyConnection.GetStrStreamInt();
		}
		
		/// <summary>
		/// Walks shopList_ once. A PROBLEM row sets problemList[index][0] to 1 with no check. PLAN,
		/// THEME and STAGE rows append {index} to the matching shop list only when the player's
		/// flag at that index is 1. Nothing is cleared here.
		/// </summary>
		public void UpdataShopList()
		{
			AppData appData = AppData.GetInstance();
			
			for( int i = 0; i < shopList_.Length; i ++ )
			{
				int[] data = shopList_[i];
				if( data[0] == COMMAND_PROBLEM )
				{
					appData.player.problemList[data[1]][0] = 1;
				}
				if( data[0] == COMMAND_PLAN && appData.player.openPlan_[data[1]] == 1 )
				{
					appData.player.shopPlanList_.AddElement( new int[1]{data[1]} );
				}
				if( data[0] == COMMAND_THEME && appData.player.comicTheme_[data[1]] == 1 )
				{
					appData.player.shopThemeList_.AddElement( new int[1]{data[1]} );
				}
				if( data[0] == COMMAND_STAGE && appData.player.comicStage_[data[1]] == 1 )
				{
					appData.player.shopStageList_.AddElement( new int[1]{data[1]} );
				}
			}
		}
		
		/// <summary>
		/// Uses the same flag checks as UpdataShopList, but adds {index} arrays to the caller's
		/// vector only for rows whose code equals command. PROBLEM rows never add anything here.
		/// </summary>
		public void GetList( Vector v, int command )
		{
			AppData appData = AppData.GetInstance();
			
			for( int i = 0; i < shopList_.Length; i ++ )
			{
				int[] data = shopList_[i];
				if( data[0] == COMMAND_PLAN && command == COMMAND_PLAN && appData.player.openPlan_[data[1]] == 1 )
				{
					v.AddElement( new int[1]{data[1]} );
				}
				if( data[0] == COMMAND_THEME && command == COMMAND_THEME && appData.player.comicTheme_[data[1]] == 1 )
				{
					v.AddElement( new int[1]{data[1]} );
				}
				if( data[0] == COMMAND_STAGE && command == COMMAND_STAGE && appData.player.comicStage_[data[1]] == 1 )
				{
					v.AddElement( new int[1]{data[1]} );
				}
			}
		}
	}
}
