/*
 * Holds one text entry read from a comma-split record, with semicolons turned into commas.
 */
using System;


namespace script
{
	public class FanLetterTable
	{
		public string	text_;

		public FanLetterTable(){}

		public void	Load( string txt )
		{
			mySystem.io.MyConnection.SetStrStream( txt, "," );

			text_ = mySystem.io.MyConnection.GetStrStreamStr().Replace( ";", "," );
		}
	}

}
