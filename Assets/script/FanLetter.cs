/*
 * Parses a fan-letter rule from a pipe-split record: its name, mode, timing, condition script,
 * ratio settings, maximum, bonus script, letter list and two replacement-parameter strings. Load
 * reads these in a fixed order, and each script is stored as a row count followed by each row's
 * length and values.
 */
using System;


namespace script
{
	public class FanLetter
	{
		public const int	MODE_STORY	= 0;
		public const int	MODE_GIRL	= 1;
		public const int	MODE_GAG	= 2;
		public const int	MODE_ALL	= 3;

		public const int	TIMING_YOMIKIRI_APPEAR_AFTER	= 0;
		public const int	TIMING_REGULAR				= 1;

		public int		ID_;
		public string	name_;
		public int		mode_;
		public int		timing_;
		public int[][]	termScr_;

		public int	ratioType_;
		public int	ratioValue_;
		public int	max_;

		public int[][]	bonusScr_;
		public int[]	letter_;

		public string	termRepParam_;
		public string	bonusRepParam_;

		public FanLetter(){}

		public void Load( string txt )
		{
			mySystem.io.MyConnection.SetStrStream( txt, "|" );

			name_	= mySystem.io.MyConnection.GetStrStreamStr();
			mode_	= mySystem.io.MyConnection.GetStrStreamInt();
			timing_	= mySystem.io.MyConnection.GetStrStreamInt();
			// Example: "2|1|4|2|7|8" gives termScr_ = {{4},{7,8}}.
			termScr_	= new int[ mySystem.io.MyConnection.GetStrStreamInt() ][];
			for( int i = 0 ; i < termScr_.Length ; i ++ )
			{
				termScr_[i]	= new int[ mySystem.io.MyConnection.GetStrStreamInt() ];
				for( int j = 0 ; j < termScr_[i].Length ; j ++ )
				{
					termScr_[i][j]	= mySystem.io.MyConnection.GetStrStreamInt();
				}
			}

			// Three scalars sit between the two scripts, so a wrong row length in termScr_ shifts
			// every later field.
			ratioType_	= mySystem.io.MyConnection.GetStrStreamInt();
			ratioValue_	= mySystem.io.MyConnection.GetStrStreamInt();
			max_		= mySystem.io.MyConnection.GetStrStreamInt();

			bonusScr_	= new int[ mySystem.io.MyConnection.GetStrStreamInt() ][];
			for( int i = 0 ; i < bonusScr_.Length ; i ++ )
			{
				bonusScr_[i]	= new int[ mySystem.io.MyConnection.GetStrStreamInt() ];
				for( int j = 0 ; j < bonusScr_[i].Length ; j ++ )
				{
					bonusScr_[i][j]	= mySystem.io.MyConnection.GetStrStreamInt();
				}
			}

			letter_	= new int[ mySystem.io.MyConnection.GetStrStreamInt() ];
			for( int i = 0 ; i < letter_.Length ; i ++ )
			{
				letter_[i]	= mySystem.io.MyConnection.GetStrStreamInt();
			}

			// Semicolons in both parameter strings are turned into commas after reading.
			termRepParam_	= mySystem.io.MyConnection.GetStrStreamStr().Replace( ';', ',' );
			bonusRepParam_	= mySystem.io.MyConnection.GetStrStreamStr().Replace( ';', ',' );
		}
	}

}
