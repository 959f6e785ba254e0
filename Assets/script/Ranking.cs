/*
 * Holds one ranking entry that is read from a comma-separated text record, or saved to and
 * restored from a binary stream as a single long.
 */
using UnityEngine;
using System;
using mySystem.io;
using java.io;
using java.util;
using main;

namespace script
{	
	public class Ranking
	{
		public  int    ID_;
		public  string name_;
		public  long   money_;
		
		//-------------------------------------
		public Ranking ()
		{
		}	
		
		public void Load( String text )
		{
			MyConnection.SetStrStream( text, "," );
			name_  = MyConnection.GetStrStreamStr();
			// The amount is read with the int reader and widened to long.
			money_ = MyConnection.GetStrStreamInt();
		}
		
		
		/// <summary>
		/// Only money_ is written, so the binary Load below restores money_ alone; name_ and ID_
		/// keep whatever they held.
		/// </summary>
		public void Save( DataOutputStream var_out )
		{
			MyConnection.WriteLong( var_out, money_ );
		}

		public void Load(  DataInputStream var_in ) 
		{
			money_ = MyConnection.ReadLong( var_in );
		}
	}
}
