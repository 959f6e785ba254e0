using bririlin.unity.surface;
using bririlin.unity.ui;
using bririlin.unity.util;

namespace surface
{
	/// <summary>
	/// ゲーム画面の外側（ボタン欄）のサーフェイス
	/// </summary>
	public class GamePad : SurfaceBase
	{
		/// <summary>
		/// ボタン欄の高さ（全面パッド）
		/// </summary>
		public static float SIZE_FULL = 160f;

		/// <summary>
		/// ボタン欄の高さ（簡易）
		/// </summary>
		public static float SIZE_PLAIN = 60f;

		/// <summary>
		/// ボタン欄の高さ（簡易の最小）
		/// </summary>
		public static float SIZE_PLAIN_MIN = 40f;

		/// <summary>
		/// 0:全面パッド 1:簡易 2:全画面（横のソフトキー）
		/// </summary>
		private int mode_ = 1;

		/// <summary>
		/// 非表示
		/// </summary>
		public bool hide_ = false;

		/// <summary>
		/// タッチ範囲を表示する
		/// </summary>
		public bool visibleTouchRange_ = false;

		private static GamePad instance_;

		/// <summary>
		/// ボタン欄の画像
		/// </summary>
		private static Image[] images_;

		internal readonly static string[] FILENAMES = new string[] { "pad.png" };

		private GamePad()
		{
		}

		public static GamePad GetInstance()
		{
			if( instance_ == null )
			{
				instance_ = new GamePad();
			}
			return instance_;
		}

		/// <summary>
		/// ボタン欄の画像を読み込む
		/// </summary>
		public static void Load( JarInflater jar )
		{
			images_ = new Image[ FILENAMES.Length ];
			for( int i = 0 ; i < images_.Length ; i ++ )
			{
				if( jar.Exist( FILENAMES[i] ) )
				{
					images_[i] = Image.Load( jar.GetData( FILENAMES[i] ) );
				}
			}
		}

		public int GetMode()
		{
			return mode_;
		}

		protected override void OnTouchEvent( TouchEvent evt )
		{
		}

		public override void Draw( Graphics g )
		{
			if( hide_ || GetWidth() <= 0 || GetHeight() <= 0 )
			{
				return;
			}
			g.SetColor( 0, 0, 0 );
			g.FillRect( GetX(), GetY(), GetWidth(), GetHeight() );
			if( images_ != null && images_[0] != null )
			{
				g.DrawImage( images_[0], GetX() + ( GetWidth() - images_[0].GetWidth() ) / 2, GetY() );
			}
		}

		public override bool IsGameSurface()
		{
			return false;
		}

		public override void RotateClear()
		{
		}
	}
}
