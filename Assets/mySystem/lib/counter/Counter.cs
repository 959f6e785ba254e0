using java.io;
using mySystem.io;

namespace mySystem.lib.counter
{
	/// <summary>
	/// フレームカウンター
	/// interval_ フレームごとに経過カウントを１つ進める
	/// </summary>
	public class Counter
	{
		/// <summary>
		/// 経過カウントを進める間隔（フレーム数）
		/// </summary>
		private int interval_;

		/// <summary>
		/// 次の経過カウントまでに数えたフレーム数
		/// </summary>
		private int time_;

		/// <summary>
		/// 経過カウント
		/// </summary>
		private int passCount_;

		/// <summary>
		/// 点滅状態／このフレームでカウントが進んだか
		/// </summary>
		private bool flag_;

		/// <summary>
		/// 停止中
		/// </summary>
		private bool stop_;

		public Counter( int interval )
		{
			interval_ = interval;
		}

		public void Copy( Counter c )
		{
			interval_ = c.interval_;
			time_ = c.time_;
			passCount_ = c.passCount_;
			flag_ = c.flag_;
			stop_ = c.stop_;
		}

		/// <summary>
		/// １フレーム数える。間隔に達したら経過カウントを進める
		/// </summary>
		private bool Step()
		{
			if( stop_ )
			{
				return false;
			}
			time_++;
			if( time_ < interval_ )
			{
				return false;
			}
			time_ = 0;
			passCount_++;
			return true;
		}

		/// <summary>
		/// カウントを進めて経過カウントを返す
		/// </summary>
		public int Count()
		{
			flag_ = Step();
			return passCount_;
		}

		/// <summary>
		/// 間隔ごとに点滅状態を切り替え、点滅状態を返す
		/// </summary>
		public bool BlinkCount()
		{
			if( Step() )
			{
				flag_ = !flag_;
			}
			return flag_;
		}

		/// <summary>
		/// 0～max の間でループするカウント
		/// reverse のときは max から 0 へ向かう
		/// </summary>
		public void CountTypePassCountLoop( bool reverse, int max )
		{
			if( !reverse )
			{
				flag_ = Step();
				if( max < passCount_ )
				{
					passCount_ = 0;
				}
				return;
			}
			if( stop_ )
			{
				flag_ = false;
				return;
			}
			time_++;
			flag_ = ( interval_ <= time_ );
			if( flag_ )
			{
				time_ = 0;
				passCount_--;
				if( passCount_ < 0 )
				{
					passCount_ = max;
				}
			}
		}

		public int GetPassCount()
		{
			return passCount_;
		}

		public void SetPassCount( int count )
		{
			passCount_ = count;
		}

		public void ResetPassCount()
		{
			passCount_ = 0;
		}

		public void ResetNextTime()
		{
			time_ = 0;
		}

		/// <summary>
		/// 初期状態に戻す
		/// </summary>
		public void Reset()
		{
			time_ = 0;
			passCount_ = 0;
			flag_ = false;
		}

		public void SetInterval( int interval )
		{
			interval_ = interval;
		}

		public bool GetFlag()
		{
			return flag_;
		}

		public void SetFlag( bool flag )
		{
			flag_ = flag;
		}

		public void StartCount()
		{
			stop_ = false;
		}

		public void StopCount()
		{
			stop_ = true;
		}

		public void Save( DataOutputStream var_out )
		{
			MyConnection.WriteInt( var_out, interval_ );
			MyConnection.WriteInt( var_out, time_ );
			MyConnection.WriteInt( var_out, passCount_ );
			MyConnection.WriteByte( var_out, (byte)( ( flag_ ? 1 : 0 ) | ( stop_ ? 2 : 0 ) ) );
		}

		public static Counter Load( DataInputStream var_in )
		{
			Counter c = new Counter( MyConnection.ReadInt( var_in ) );
			c.time_ = MyConnection.ReadInt( var_in );
			c.passCount_ = MyConnection.ReadInt( var_in );
			byte f = MyConnection.ReadByte( var_in );
			c.flag_ = ( f & 1 ) != 0;
			c.stop_ = ( f & 2 ) != 0;
			return c;
		}
	}
}
