/*
 * Holds a find script loaded from a comma-split record and runs it against the shared AppData
 * instance. ExeScript first checks the script's mode against the player's current road, then walks
 * the rows in order, unlocking or adding things in the player's state. It returns the {command,
 * id} pairs of the unlocks that actually took effect.
 */
namespace script
{
	public class FindData
	{
		public const int COMMAND_NONE			= 0;
		public const int COMMAND_OBJ			= 1;
		public const int COMMAND_EX_OBJ			= 2;
		public const int COMMAND_PROBLEM		= 3;
		public const int COMMAND_PLAN			= 4;
		public const int COMMAND_PUBLISHER		= 5;
		public const int COMMAND_SETTING		= 6;
		public const int COMMAND_THEME			= 7;
		public const int COMMAND_STAGE			= 8;
		public const int COMMAND_FIND_ASSISTANT	= 9;
		public const int COMMAND_GO_OUT			= 10;
		public const int COMMAND_HIGH_SPEED		= 11;

		public const int SCR_COMMNAD	= 0;
		public const int SCR_PARAM_1	= 1;
		public const int SCR_PARAM_2	= 2;
		public const int SCR_PARAM_3	= 3;
		public const int SCR_PARAM_4	= 4;
		public const int SCR_PARAM_5	= 5;


		public int[][]	getScr;
		public int 		findMode_;

		public static string[] commnadListStr	= {
			"なし",
			"機材",
			"部屋",
			"課題",
			"ﾌﾟﾗﾝ",
			"出版社",
			"設定",
			"ﾃｰﾏ",
			"舞台",
			"ｱｼｽﾀﾝﾄ",
			"外出先",
			"高速化",
		};


		public FindData()
		{
		}


		public void Load( string txt )
		{
			mySystem.io.MyConnection.SetStrStream( txt, "," );
			
			// Jagged script: row count, then for each row its length and values; index 0 of a row
			// is the command and index 1 its target id.
			getScr = new int[ mySystem.io.MyConnection.GetStrStreamInt() ][];
			for( int i = 0 ; i < getScr.Length ; i ++ )
			{
				getScr[i]	= new int[ mySystem.io.MyConnection.GetStrStreamInt() ];
				for( int j = 0 ; j < getScr[i].Length ; j ++ )
				{
					getScr[i][j] = mySystem.io.MyConnection.GetStrStreamInt();
				}
			}
			findMode_	= mySystem.io.MyConnection.GetStrStreamInt();
		}


		public java.util.Vector ExeScript()
		{
			main.AppData appData	= main.AppData.GetInstance();

			java.util.Vector ans = new java.util.Vector();

			bool nowMode = false;
			// Mode 3 matches any road; any other value must equal player.myRoad_, or the script
			// does nothing and the empty vector is returned.
			if( findMode_ == 3 )
			{
				// どのモードでも関係なし。
				nowMode = true;
			}
			else
			{
				// 現在のゲームモードと同じか？
				nowMode	= (appData.player.myRoad_ == findMode_);
			}
			if( !nowMode )
			{
				// 違う場合は何もしない。
				return ans;
			}

			for( int pg = 0 ; pg < getScr.Length ; pg ++ )
			{

				int[] scr	= getScr[pg];

				int 	command	= scr[SCR_COMMNAD];
				// A NONE row ends the whole script and returns what was gathered so far; later
				// rows are not run.
				if( command == COMMAND_NONE )
				{
					return	ans;
				}
				if( command == COMMAND_OBJ || command == COMMAND_EX_OBJ )
				{
					// OBJ targets room 2 and EX_OBJ targets room 4; these additions are not
					// reported in the result.
					int room	= - 1;
					if(	command == COMMAND_OBJ )
					{
						room	= 2;
					}

					if(	command == COMMAND_EX_OBJ )
					{
						room	= 4;
					}

					// 指定のROOMに指定したオブジェクトが増える。
					appData.GetEventRoomObj( room, scr[SCR_PARAM_1], 2);
				}
				else if( command == COMMAND_PROBLEM)
				{
					// Target 2 is counted up every time; any other target is raised only while
					// both of its counters are still zero, so it is reported at most once.
					if( scr[SCR_PARAM_1] == 2 )
					{
						appData.player.problemList[ scr[SCR_PARAM_1] ][0] += 1;
						ans.AddElement( new int[]{command,scr[SCR_PARAM_1]}	);
					}
					else
					{
						if( appData.player.problemList[scr[SCR_PARAM_1]][0] == 0
							 &&
							appData.player.problemList[scr[SCR_PARAM_1]][1] == 0	)
						{
							appData.player.problemList[ scr[SCR_PARAM_1] ][0] += 1;
							ans.AddElement( new int[]{command,scr[SCR_PARAM_1]}	);
						}
					}
				}
				else if( command == COMMAND_PLAN )
				{
					// A flag of 1 is cleared to 0 and reported; a flag already at 0 is left alone,
					// so repeating the same find reports it only once. The branches below follow
					// the same rule.
					if( appData.player.openPlan_[scr[SCR_PARAM_1]] == 1 )
					{
						appData.player.openPlan_[scr[SCR_PARAM_1]] = 0;
						ans.AddElement( new int[]{command,scr[SCR_PARAM_1]}	);
					}
				}
				else if( command == COMMAND_PUBLISHER )
				{
					if( appData.player.openCompany_[scr[SCR_PARAM_1]] == 1 )
					{
						appData.player.openCompany_[scr[SCR_PARAM_1]] = 0;
						ans.AddElement( new int[]{command,scr[SCR_PARAM_1]}	);
					}
				}
				else if( command == COMMAND_SETTING )
				{
					if( appData.player.comicSetting_[scr[SCR_PARAM_1]] == 1 )
					{
						appData.player.comicSetting_[scr[SCR_PARAM_1]] = 0;
						ans.AddElement( new int[]{command,scr[SCR_PARAM_1]}	);
					}
				}
				else if( command == COMMAND_THEME )
				{
					if( appData.player.comicTheme_[scr[SCR_PARAM_1]] == 1 )
					{
						appData.player.comicTheme_[scr[SCR_PARAM_1]] = 0;
						ans.AddElement( new int[]{command,scr[SCR_PARAM_1]}	);
					}
				}
				else if( command == COMMAND_STAGE )
				{
					if( appData.player.comicStage_[scr[SCR_PARAM_1]] == 1 )
					{
						appData.player.comicStage_[scr[SCR_PARAM_1]] = 0;
						ans.AddElement( new int[]{command,scr[SCR_PARAM_1]}	);
					}
				}
				else if( command == COMMAND_FIND_ASSISTANT )
				{
					if( appData.player.openAssi_[ scr[SCR_PARAM_1] ] == 1 )
					{
						appData.player.openAssi_[ scr[SCR_PARAM_1] ] =0;
						ans.AddElement( new int[]{command,scr[SCR_PARAM_1]}	);
					}
				}
				else if( command == COMMAND_GO_OUT )
				{
					if( appData.player.openGoOut_[ scr[SCR_PARAM_1] ] == 1 )
					{
						appData.player.openGoOut_[ scr[SCR_PARAM_1] ] = 0;
						ans.AddElement( new int[]{command,scr[SCR_PARAM_1]}	);
					}
				}
				else if( command == COMMAND_HIGH_SPEED )
				{
					// システム設定を更新する。
					appData.systemSettingInfo_[23] = 0;

					// 保存
					appData.SaveSettingData();
				}
			}
			return ans;
		}
	}
}
