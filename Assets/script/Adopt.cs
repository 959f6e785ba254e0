/*
 * Parses one comma-split record into an Adopt entry and keeps the result in public fields. Load
 * reads the values in a fixed order, so the text must list them in that order. Each list is stored
 * as its length followed by its items, and each nested list repeats that pattern for every row.
 */
namespace script
{
	public class Adopt
	{
		public const int TYPE_CARRY	= 0;
		public const int TYPE_APPLY	= 1;
		public const int TYPE_READ_ONE_1	= 2;
		public const int TYPE_READ_ONE_2	= 3;
		public const int TYPE_READ_ONE_3	= 4;

		public int 	companyID_;
		public int 	type_;
		public int[][]	judge_;
		public int	deadLine_;
		public int[][]		talkList_;
		public int[]	fanLayer_;
		public int[]	bonusList_;

		public static string[] typeStrList = { "持込", "賞に応募", "読切1", "読切2", "読切3" };

		public Adopt( ){}

		public void	Load( string txt )
		{
			mySystem.io.MyConnection.SetStrStream( txt, "," );

			companyID_	= mySystem.io.MyConnection.GetStrStreamInt();
			type_		= mySystem.io.MyConnection.GetStrStreamInt();


			// Jagged list: first the row count, then for each row its own length and values; for
			// example "2,1,5,2,3,4" yields judge_ = {{5},{3,4}}.
			judge_	= new int[ mySystem.io.MyConnection.GetStrStreamInt() ][];
			for( int i = 0 ; i < judge_.Length ; i ++ )
			{
				judge_[i]		= new int[ mySystem.io.MyConnection.GetStrStreamInt() ];
				for( int j = 0 ; j < judge_[i].Length ; j ++ )
				{
					judge_[i][j]	= mySystem.io.MyConnection.GetStrStreamInt();
				}
			}


			deadLine_	= mySystem.io.MyConnection.GetStrStreamInt();

			talkList_	= new int[ mySystem.io.MyConnection.GetStrStreamInt() ][];
			for( int i = 0 ; i < talkList_.Length ; i ++ )
			{
				talkList_[i]	= new int[ mySystem.io.MyConnection.GetStrStreamInt() ];
				for( int j = 0 ; j < talkList_[i].Length ; j ++ )
				{
					talkList_[i][j] = mySystem.io.MyConnection.GetStrStreamInt();
				}
			}

			fanLayer_	= new int[ mySystem.io.MyConnection.GetStrStreamInt() ];
			for( int i = 0 ; i < fanLayer_.Length ; i ++ )
			{
				fanLayer_[i]	= mySystem.io.MyConnection.GetStrStreamInt();
			}

			bonusList_	= new int[ mySystem.io.MyConnection.GetStrStreamInt() ];
			for( int i = 0 ; i < bonusList_.Length ; i ++ )
			{
				bonusList_[i]	= mySystem.io.MyConnection.GetStrStreamInt();
			}

		}
	}

}
