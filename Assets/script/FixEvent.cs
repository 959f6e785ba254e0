/*
 * Holds a fixed event: a script of command/parameter pairs plus a wait counter. The text Load sets
 * the script and the wait, keeping the starting wait in defWait_. Save and the binary Load carry
 * only wait_ and exeCount_, so the text Load must run first to fill the script and defWait_.
 */
namespace script
{
	public class FixEvent
	{
		public const int EVENT_TYPE_TALK		= 0;
		public const int EVENT_TYPE_MESSAGE		= 1;
		public const int EVENT_TYPE_MONEY		= 2;
		public const int EVENT_TYPE_STR_PARAM	= 3;
		public const int EVENT_TYPE_DIALOG		= 4;
		public const int EVENT_TYPE_NEWS		= 5;
		public const int EVENT_TYPE_POPUP		= 6;
		public const int EVENT_TYPE_FIND		= 7;

		public const int SCR_COMMAND	= 0;
		public const int SCR_PARAM		= 1;


		public int[][]	script;
		
		public int wait_;
		public int defWait_;
		public int exeCount_;

		
		public FixEvent()
		{
		}
		
		public void Load(string data)
		{
			mySystem.io.MyConnection.SetStrStream( data , ",");
			
			// Script取得
			script = new int[ mySystem.io.MyConnection.GetStrStreamInt() ][];
			for( int i = 0 ; i < script.Length ; i ++ )
			{
				// Each row is always two values, command then parameter, with no length prefix for
				// the row.
				script[i]		= new int[ 2 ];
				script[i][0]	= mySystem.io.MyConnection.GetStrStreamInt();
				script[i][1]	= mySystem.io.MyConnection.GetStrStreamInt();
			}
			
			wait_ = mySystem.io.MyConnection.GetStrStreamInt();

			defWait_ = wait_;
		}
	
		public void Save(  java.io.DataOutputStream var_out )
		{
			mySystem.io.MyConnection.WriteInt( var_out, wait_ );
			mySystem.io.MyConnection.WriteInt( var_out, exeCount_ );
		}
		
		public void Load( java.io.DataInputStream var_in )
		{
			wait_ = mySystem.io.MyConnection.ReadInt( var_in );
			exeCount_ = mySystem.io.MyConnection.ReadInt( var_in );
		}
	}

}
