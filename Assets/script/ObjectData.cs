/*
 * Describes a placeable object loaded from a comma-split record, and tracks its level, per-script
 * meter counters and experience count across sessions. The text Load sets the base parameters, and
 * LvUp, NexGameLvUp and the binary Load all raise them from the level. Save stores only the level
 * and counters, not the parameters, so the binary Load rebuilds the raised values and must follow
 * the text Load exactly once.
 */
using System;


namespace script
{
	public class ObjectData
	{
		public int		type;
		public string	name	= string.Empty;
		
		public objects.ObjectBase.BALLOON[]	touchWord		= new objects.ObjectBase.BALLOON[1];
		
		public int[]	param	= new int[6];
		public int[]	defPram	= new int[6];

		public string imgName			= string.Empty;
		public string effectWord_		= string.Empty;

		public int meterMax;
		public int meterMaxEffect_;
		public int[]	meterMaxCount_;

		public const int METER_MAX_EFFECT_NONE	= 0;
		public const int METER_MAX_EFFECT_POW	= 1;
		public const int METER_MAX_EFFECT_KNOW	= 2;

		public int[][] eventScript;

		public int imgID_;

		public int[][]	LvUpScr_;
		public int	materMaxExpCount_;
		public int Lv;

		//***************************************************************************************

		public ObjectData(){}

		public void Load( string data )
		{
			mySystem.io.MyConnection.SetStrStream( data, ",");
			
			type = mySystem.io.MyConnection.GetStrStreamInt();
			
			name = mySystem.io.MyConnection.GetStrStreamStr();

			LvUpScr_	= new int[ mySystem.io.MyConnection.GetStrStreamInt() ][];
			for( int i = 0 ; i < LvUpScr_.Length ; i ++ )
			{
				LvUpScr_[i] = new int[ mySystem.io.MyConnection.GetStrStreamInt() ];
				for( int j = 0 ; j < LvUpScr_[i].Length ; j ++ )
				{
					LvUpScr_[i][j] = mySystem.io.MyConnection.GetStrStreamInt();
				}
			}

			meterMaxEffect_ = mySystem.io.MyConnection.GetStrStreamInt();

			eventScript			= new int[ mySystem.io.MyConnection.GetStrStreamInt() ][];
			// One counter per event-script row, starting at zero.
			meterMaxCount_ = new int[eventScript.Length];
			for( int i = 0 ; i < eventScript.Length ; i ++ )
			{
				eventScript[i]		= new int[ mySystem.io.MyConnection.GetStrStreamInt() ];
				for( int j = 0 ; j < eventScript[i].Length ; j ++ )
				{
					eventScript[i][j] 	= mySystem.io.MyConnection.GetStrStreamInt();
				}
			}
			
			touchWord	= new objects.ObjectBase.BALLOON[ mySystem.io.MyConnection.GetStrStreamInt() ];
			for( int i = 0 ; i < touchWord.Length ; i ++ )
			{
				touchWord[i] = (objects.ObjectBase.BALLOON)mySystem.io.MyConnection.GetStrStreamInt();
			}

			param	= new int[ mySystem.io.MyConnection.GetStrStreamInt() ];
			for( int i = 0 ; i < param.Length ; i ++ )
			{
				param[i] = mySystem.io.MyConnection.GetStrStreamInt();
			}

			imgName		= mySystem.io.MyConnection.GetStrStreamStr();
			effectWord_	= mySystem.io.MyConnection.GetStrStreamStr().Replace('\t','\n');

			materMaxExpCount_ = 0;
			Lv = 0;

			// Keeps the first six loaded values as defaults, so param must hold at least six
			// entries.
			for( int i = 0 ; i < defPram.Length ; i ++ )
			{
				defPram[i] = param[i];
			}
		}

		public int[] GetParam()
		{
			// Returns a copy, so callers can change it without touching param.
			int[]	ans = new int[param.Length];
			for( int i = 0 ; i < ans.Length ; i ++ )
			{
				ans[i] = param[i];
			}
			return ans;
		}

		public int GetParam( int index )
		{
			return param[index];
		}

		public void LvUp()
		{
			// Adds the new level to every non-zero parameter, and zeros stay zero. Example: 10 at
			// level 0 becomes 11, then 13.
			Lv++;
			for( int i = 0 ; i < param.Length ; i ++ )
			{
				if( param[i] != 0 )
				{
					param[i] += Lv;
				}
			}
		}

		public void NexGameLvUp(int lv)
		{
			Lv	= lv;
			// Adds 1+2+...+lv to each non-zero parameter, the same as lv LvUp calls from level 0;
			// for lv 3 that is +6. It adds on top of the current values.
			for( int j = 0 ; j < Lv ; j ++ )
			{
				for( int i = 0 ; i < param.Length ; i ++ )
				{
					if( param[i] != 0 )
					{
						param[i] += (j+1);
					}
				}
			}
		}
		
		public void Save(  java.io.DataOutputStream var_out )
		{
			mySystem.io.MyConnection.WriteIntArray( var_out, meterMaxCount_ );
			mySystem.io.MyConnection.WriteInt( var_out, materMaxExpCount_ );
			mySystem.io.MyConnection.WriteInt( var_out, Lv );
		}
		
		public void Load(  java.io.DataInputStream var_in )
		{
			meterMaxCount_	= mySystem.io.MyConnection.ReadIntArray( var_in );
			materMaxExpCount_ = mySystem.io.MyConnection.ReadInt( var_in );
			Lv = mySystem.io.MyConnection.ReadInt( var_in );

			// 読み込んだレベル分パラメータを上げる
			for( int i = 0 ; i < Lv ; i ++ )
			{
				for( int j = 0 ; j < param.Length ; j ++ )
				{
					if( param[j] != 0 )
					{
						param[j] += (i+1);
					}
				}
			}
		}
	}
}
