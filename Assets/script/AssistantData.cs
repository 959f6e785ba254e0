/*
 * Builds an assistant from a comma-split text record, then tracks its level, parameters and pay,
 * which Save and the binary Load carry between sessions. The text Load must run first, because it
 * sets the base values (defParam, defPay_) that the running values start from and that ColLvUpPay
 * recomputes pay from.
 */
using System;


namespace script
{
	public class AssistantData
	{
		public const int MAN	= 0;
		public const int WOMAN	= 1;

		public int		ID;
		public string	name		= string.Empty;
		public int		Lv_			= 1;
		public int		gender;
		public int		headID;
		public int		bodyID;
		public int		employMoney;
		public string	introduce;
		public int[]	adoptTalk;
		public string	dismissWord;
		public int[]	dismissTalk;

		public int pay_;
		public int defPay_;

		public int[]	defParam;
		public int[]	maxParam;
		public int[]	param_;

		public int		defEquip_;
		public int		havePlan_;



		public AssistantData( ){}

		public void Load( string data )
		{
			mySystem.io.MyConnection.SetStrStream( data, "," );
			
			name		= mySystem.io.MyConnection.GetStrStreamStr();
			gender		= mySystem.io.MyConnection.GetStrStreamInt();
			headID		= mySystem.io.MyConnection.GetStrStreamInt();
			bodyID		= mySystem.io.MyConnection.GetStrStreamInt();
			employMoney = mySystem.io.MyConnection.GetStrStreamInt();
			employMoney = 0;

			// Semicolons in the text become commas, since a literal comma would split the field.
			introduce	= mySystem.io.MyConnection.GetStrStreamStr().Replace(";", ",");


			adoptTalk		= new int[ mySystem.io.MyConnection.GetStrStreamInt() ];
			for( int i = 0 ; i < adoptTalk.Length ; i ++ )
			{
				adoptTalk[i]	= mySystem.io.MyConnection.GetStrStreamInt();
			}

			dismissWord		= mySystem.io.MyConnection.GetStrStreamStr();
			dismissTalk		= new int[ mySystem.io.MyConnection.GetStrStreamInt() ];
			for( int i = 0 ; i < dismissTalk.Length ; i ++ )
			{
				dismissTalk[i]	= mySystem.io.MyConnection.GetStrStreamInt();
			}

			pay_ = mySystem.io.MyConnection.GetStrStreamInt();


			defParam	= new int[ mySystem.io.MyConnection.GetStrStreamInt() ];
			for( int i = 0 ; i < defParam.Length ; i ++ )
			{
				defParam[i] = mySystem.io.MyConnection.GetStrStreamInt();
			}
			
			maxParam	= new int[ mySystem.io.MyConnection.GetStrStreamInt() ];
			for( int i = 0 ; i < maxParam.Length ; i ++ )
			{
				maxParam[i] = mySystem.io.MyConnection.GetStrStreamInt();
			}

			havePlan_ = mySystem.io.MyConnection.GetStrStreamInt();
			// The flag is inverted: a zero read leaves defEquip_ at 1, and any other value sets it
			// to 0.
			defEquip_ = 1;
			if( mySystem.io.MyConnection.GetStrStreamInt() != 0 )
				defEquip_ = 0;
			
			// param_ starts as a copy of defParam, so later changes to param_ leave the defaults
			// intact.
			param_ = new int[ defParam.Length ];
			for( int i = 0 ; i < param_.Length ; i ++  )
			{
				param_[i] = defParam[i];
			}
			defPay_ = pay_;
		}

		/// <summary>
		/// Recomputes pay from defPay_ by adding 50% (truncated) lv-1 times; for example base 100
		/// at lv 3 gives 100, 150, then 225, and lv 1 or lower leaves the base unchanged.
		/// </summary>
		public void ColLvUpPay( int lv )
		{
			pay_	= defPay_;
			for( int i = 0 ; i < lv-1  ; i ++ )
			{
				int addPay	= (pay_ * 50 / 100);
				pay_ += addPay;
			}
		}

		
		public void Save(  java.io.DataOutputStream var_out )
		{
			mySystem.io.MyConnection.WriteInt( var_out, Lv_ );
			mySystem.io.MyConnection.WriteIntArray( var_out, param_ );
			mySystem.io.MyConnection.WriteInt( var_out, pay_ );
		}
		
		/// <summary>
		/// Reads back in the same order Save writes: level, parameter array, pay.
		/// </summary>
		public void Load(  java.io.DataInputStream var_in )
		{
			Lv_			= mySystem.io.MyConnection.ReadInt( var_in );
			param_		= mySystem.io.MyConnection.ReadIntArray( var_in );
			pay_		= mySystem.io.MyConnection.ReadInt( var_in );
		}
	}

}
