/*
 * Holds a help entry: a tag and text split from a pipe-separated line, with tabs turned into line
 * breaks; only the look byte, starting at 1, is saved.
 */
using System;


namespace script
{
	public class Help
	{

		public string	tag;
		public string	text;

		public byte		look = 1;

		public Help()
		{
		}


		public void	Load( string txt )
		{
			string[] sp = mySystem.ui.CanvasEx.Split( txt, "|" );

			int p = 0;
			tag		= sp[p++];
			text	= sp[p++];
			text		= text.Replace( '\t','\n' );
		}

		
		public void Save(  java.io.DataOutputStream var_out )
		{
			mySystem.io.MyConnection.WriteByte( var_out, look );
		}
		
		public void Load( java.io.DataInputStream var_in )
		{
			look = mySystem.io.MyConnection.ReadByte( var_in );
		}
	}
}
