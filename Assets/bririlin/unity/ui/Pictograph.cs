using bririlin.unity.m3d4.util3d;

namespace bririlin.unity.ui
{
	/// <summary>
	/// 画像一枚の画像を含んだ情報
	/// </summary>
	public class Pictograph
	{
		private string key_;

		/// <summary>キー</summary>
		public string Key { get { return key_; } }

		/// <summary>画像</summary>
		public Seb Seb { get; set; }

		/// <summary>フレーム番号</summary>
		public int Frame { get; set; }

		/// <summary>前のフレームとのウエイト</summary>
		public int Wait { get; set; }

		/// <summary>画像座標左上端</summary>
		public int X { get; set; }

		/// <summary>画像座標左上端</summary>
		public int Y { get; set; }

		/// <summary>マージン</summary>
		public int Margin { get; set; } 
		
		/// <summary>行列</summary>
		public Matrix Transform { get; set; }

		/// <summary>
		/// 画像母体
		/// </summary>
		/// <param name="key">保存用キー</param>
		/// <param name="seb">1画像</param>
		/// <param name="frame">フレーム番号</param>
		/// <param name="wait">現在のフレームから次のフレームの表示時間</param>
		/// <param name="x">X座標 左上端</param>
		/// <param name="y">Y座標　左上端</param>
		/// <param name="margin">マージン</param>
		internal Pictograph(string key, Seb seb, int frame = -1, int wait = 1, int x = 0, int y = 0, int margin = 0)
		{
			key_ = key;
			this.Seb = seb;
			Frame = frame;
			Wait = wait;
			X = x;
			Y = y;
			Margin = margin;
			
			if (Wait < 1) {
				Wait = 1;
			}
			Transform = new Matrix();
		}
	}
}
