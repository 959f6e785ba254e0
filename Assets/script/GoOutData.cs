/*
 * Describes one outing destination read from a pipe-split record: name, cost, time cost, default
 * open state, event script, named effects with their scripts, run ratio and background. Only
 * playNum is saved and restored in binary, so the text Load must run first to fill the rest.
 */
namespace script
{
	public class GoOutData
	{
		public int ID;
		public string name_;
		public int cost_;
		public int costTime_;

		public int	defOpen_;
		public int	playNum;
		public int	exeRatio_;

		public int[][]	eventScr_;
		public string[]	effectName_;
		public int[][]	effectScr_;

		public int		background_;

		public GoOutData(){}

		public void Load( string txt )
		{
			mySystem.io.MyConnection.SetStrStream( txt, "|" );
			
			name_ 		= mySystem.io.MyConnection.GetStrStreamStr();
			cost_ 		= mySystem.io.MyConnection.GetStrStreamInt();
			costTime_	= mySystem.io.MyConnection.GetStrStreamInt();
			defOpen_    = 1;
			// The flag is inverted: zero leaves defOpen_ at 1, and any other value sets it to 0.
			if( mySystem.io.MyConnection.GetStrStreamInt() != 0 )
				defOpen_ = 0;

			eventScr_	= new int[ mySystem.io.MyConnection.GetStrStreamInt() ][];
			for( int i = 0 ; i < eventScr_.Length ; i ++ )
			{
				eventScr_[i]	= new int[ mySystem.io.MyConnection.GetStrStreamInt() ];
				for( int j = 0 ; j < eventScr_[i].Length ; j ++ )
				{
					eventScr_[i][j]	= mySystem.io.MyConnection.GetStrStreamInt();
				}
			}

			// Effect names and effect scripts are read as separate count-prefixed lists, and the
			// code does not check that their counts match.
			effectName_	= new string[ mySystem.io.MyConnection.GetStrStreamInt() ];
			for( int i = 0 ; i < effectName_.Length ; i ++ )
			{
				effectName_[i] = mySystem.io.MyConnection.GetStrStreamStr();
			}

			effectScr_	= new int[ mySystem.io.MyConnection.GetStrStreamInt() ][];
			for( int i = 0 ; i < effectScr_.Length ; i ++ )
			{
				effectScr_[i]	= new int[ mySystem.io.MyConnection.GetStrStreamInt() ];
				for( int j = 0 ; j < effectScr_[i].Length ; j ++ )
				{
					effectScr_[i][j]	= mySystem.io.MyConnection.GetStrStreamInt();
				}
			}

			exeRatio_	= mySystem.io.MyConnection.GetStrStreamInt();

			background_ = mySystem.io.MyConnection.GetStrStreamInt();
		}


		public void Save(  java.io.DataOutputStream var_out )
		{
			mySystem.io.MyConnection.WriteInt( var_out, playNum );
		}
		
		public void Load( java.io.DataInputStream var_in )
		{
			playNum = mySystem.io.MyConnection.ReadInt( var_in );
		}
	}
}
