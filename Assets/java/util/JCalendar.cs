using System;

namespace java.util
{
	/// <summary>
	/// 日時の各フィールドを取り出すカレンダー (端末のタイムゾーン、グレゴリオ暦)
	/// </summary>
	public class JCalendar
	{
		public const int YEAR = 1;
		/// <summary>月 (1月が 0)</summary>
		public const int MONTH = 2;
		public const int DATE = 5;
		public const int DAY_OF_MONTH = 5;
		public const int HOUR_OF_DAY = 11;
		public const int MINUTE = 12;
		public const int SECOND = 13;

		private DateTime time_;

		protected JCalendar()
		{
			SetTimeInMillis(java.lang.JSystem.CurrentTimeMillis());
		}

		/// <summary>
		/// 現在時刻のカレンダーを返す
		/// </summary>
		public static JCalendar GetInstance()
		{
			return new JCalendar();
		}

		/// <summary>
		/// 1970/01/01 00:00:00 UTC からのミリ秒で時刻を設定する
		/// </summary>
		public void SetTimeInMillis(long millis)
		{
			time_ = DateTimeOffset.FromUnixTimeMilliseconds(millis).LocalDateTime;
		}

		public int Get(int field)
		{
			switch (field)
			{
			case YEAR:
				return time_.Year;
			case MONTH:
				return time_.Month - 1;
			case DAY_OF_MONTH:
				return time_.Day;
			case HOUR_OF_DAY:
				return time_.Hour;
			case MINUTE:
				return time_.Minute;
			case SECOND:
				return time_.Second;
			default:
				throw new ArgumentException("field " + field);
			}
		}
	}
}
