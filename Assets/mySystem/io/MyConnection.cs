using System;
using java.io;
using bririlin.unity.io;
using bririlin.unity.system;
using bririlin.unity.util;

namespace mySystem.io
{
	/// <summary>
	/// セーブデータの読み書き、テキストデータの読み出し、通信
	/// 数値はビッグエンディアン（Java の DataStream と同じ並び）
	/// </summary>
	public static class MyConnection
	{
		/// <summary>
		/// URL中のユーザIDの置き換え位置
		/// </summary>
		public const string UID_PLACEHOLDER = "NULLGWDOCOMO";

		/// <summary>
		/// 最後の通信のエラーコード（0:正常）
		/// </summary>
		public static int errorCode_ = 0;

		private static string errorText_ = string.Empty;

		//*** 文字列ストリーム ***
		private static string[] strStream_ = new string[0];
		private static int strStreamPos_ = 0;

		//==============================================================
		// 通信
		//==============================================================

		/// <summary>
		/// URL に接続して受信データを返す。URL 中の NULLGWDOCOMO はユーザIDに置き換える
		/// </summary>
		public static byte[] Connect( string url, byte[] send, bool check )
		{
			errorCode_ = 0;
			errorText_ = string.Empty;
			if( url.IndexOf( UID_PLACEHOLDER ) != -1 )
			{
				BririlinBase service = BririlinBase.GetInstance();
				string uid = ( service != null ) ? service.GetUserId() : null;
				if( uid == null || uid.Length == 0 )
				{
					// ユーザIDが無ければ通信しない
					errorCode_ = Http.HTTP_NG;
					errorText_ = Language.TranslateText( "通信に失敗しました。", true );
					throw new System.IO.IOException( errorText_ );
				}
				url = url.Replace( UID_PLACEHOLDER, uid );
			}
			try
			{
				return Http.Connect( url, send, check );
			}
			catch( Exception )
			{
				errorCode_ = Http.GetErrorCode();
				if( errorCode_ == 0 )
				{
					errorCode_ = Http.HTTP_NG;
				}
				errorText_ = Http.GetErrorText();
				throw;
			}
		}

		/// <summary>
		/// 最後の通信のエラー文
		/// </summary>
		public static string GetHttpErrorText()
		{
			if( errorText_ == null || errorText_.Length == 0 )
			{
				return Language.TranslateText( "通信に失敗しました。", true );
			}
			return errorText_;
		}

		//==============================================================
		// テキストデータ
		//==============================================================

		/// <summary>
		/// jar 内のテキストファイルを区切り文字で分けて返す（空行は除く）
		/// </summary>
		public static string[] LoadStringArray( JarInflater jar, string fileName, string sep )
		{
			byte[] data = jar.GetData( fileName );
			if( data == null )
			{
				return new string[0];
			}
			string text = System.Text.Encoding.UTF8.GetString( data ).TrimStart( '\uFEFF' ).Replace( "\r", string.Empty );
			string[] sp = text.Split( new string[]{ sep }, StringSplitOptions.None );
			System.Collections.Generic.List<string> ans = new System.Collections.Generic.List<string>();
			foreach( string s in sp )
			{
				if( s.Length != 0 )
				{
					ans.Add( s );
				}
			}
			return ans.ToArray();
		}

		/// <summary>
		/// 文字列ストリームを設定する。以後 GetStrStream* で区切りごとに読み出す
		/// </summary>
		public static void SetStrStream( string text, string sep )
		{
			strStream_ = text.Split( new string[]{ sep }, StringSplitOptions.None );
			strStreamPos_ = 0;
		}

		/// <summary>
		/// 次の項目を文字列で読む
		/// </summary>
		public static string GetStrStreamStr()
		{
			if( strStream_.Length <= strStreamPos_ )
			{
				throw new IndexOutOfRangeException( "string stream is over" );
			}
			return strStream_[ strStreamPos_++ ];
		}

		/// <summary>
		/// 次の項目を数値で読む（空の項目は０）
		/// </summary>
		public static int GetStrStreamInt()
		{
			string s = GetStrStreamStr().Trim();
			if( s.Length == 0 )
			{
				return 0;
			}
			return int.Parse( s, System.Globalization.CultureInfo.InvariantCulture );
		}

		//==============================================================
		// バイナリ読み込み
		//==============================================================

		public static byte ReadByte( DataInputStream var_in )
		{
			return var_in.ReadByte();
		}

		public static int ReadInt( DataInputStream var_in )
		{
			return var_in.ReadInt();
		}

		public static long ReadLong( DataInputStream var_in )
		{
			return var_in.ReadLong();
		}

		public static string ReadString( DataInputStream var_in )
		{
			return var_in.ReadUTF();
		}

		public static byte[] ReadByteArray( DataInputStream var_in )
		{
			int len = ReadInt( var_in );
			if( len < 0 )
			{
				return null;
			}
			byte[] ans = new byte[ len ];
			var_in.ReadFully( ans );
			return ans;
		}

		/// <summary>
		/// 符号付きのバイト配列を読む
		/// </summary>
		public static sbyte[] ReadByteArray( DataInputStream var_in, bool signed )
		{
			byte[] b = ReadByteArray( var_in );
			if( b == null )
			{
				return null;
			}
			sbyte[] ans = new sbyte[ b.Length ];
			for( int i = 0 ; i < b.Length ; i ++ )
			{
				ans[i] = unchecked( (sbyte)b[i] );
			}
			return ans;
		}

		public static byte[][] ReadByteDoubleArray( DataInputStream var_in )
		{
			int len = ReadInt( var_in );
			if( len < 0 )
			{
				return null;
			}
			byte[][] ans = new byte[ len ][];
			for( int i = 0 ; i < len ; i ++ )
			{
				ans[i] = ReadByteArray( var_in );
			}
			return ans;
		}

		public static int[] ReadIntArray( DataInputStream var_in )
		{
			int len = ReadInt( var_in );
			if( len < 0 )
			{
				return null;
			}
			int[] ans = new int[ len ];
			for( int i = 0 ; i < len ; i ++ )
			{
				ans[i] = ReadInt( var_in );
			}
			return ans;
		}

		public static int[][] ReadIntDoubleArray( DataInputStream var_in )
		{
			int len = ReadInt( var_in );
			if( len < 0 )
			{
				return null;
			}
			int[][] ans = new int[ len ][];
			for( int i = 0 ; i < len ; i ++ )
			{
				ans[i] = ReadIntArray( var_in );
			}
			return ans;
		}

		public static int[][][] ReadIntTripleArray( DataInputStream var_in )
		{
			int len = ReadInt( var_in );
			if( len < 0 )
			{
				return null;
			}
			int[][][] ans = new int[ len ][][];
			for( int i = 0 ; i < len ; i ++ )
			{
				ans[i] = ReadIntDoubleArray( var_in );
			}
			return ans;
		}

		//==============================================================
		// バイナリ書き込み
		//==============================================================

		public static void WriteByte( DataOutputStream var_out, byte b )
		{
			var_out.WriteByte( b );
		}

		public static void WriteInt( DataOutputStream var_out, int n )
		{
			var_out.WriteInt( n );
		}

		public static void WriteLong( DataOutputStream var_out, long n )
		{
			var_out.WriteLong( n );
		}

		/// <summary>
		/// 文字列を書く（null は空文字）
		/// </summary>
		public static void WriteString( DataOutputStream var_out, string s )
		{
			var_out.WriteUTF( s ?? string.Empty );
		}

		/// <summary>
		/// 配列は要素数を前置。null は要素数 -1
		/// </summary>
		public static void WriteByteArray( DataOutputStream var_out, byte[] a )
		{
			if( a == null )
			{
				WriteInt( var_out, -1 );
				return;
			}
			WriteInt( var_out, a.Length );
			var_out.Write( a, 0, a.Length );
		}

		public static void WriteByteArray( DataOutputStream var_out, sbyte[] a )
		{
			if( a == null )
			{
				WriteInt( var_out, -1 );
				return;
			}
			WriteInt( var_out, a.Length );
			for( int i = 0 ; i < a.Length ; i ++ )
			{
				var_out.WriteByte( a[i] );
			}
		}

		public static void WriteByteDoubleArray( DataOutputStream var_out, byte[][] a )
		{
			if( a == null )
			{
				WriteInt( var_out, -1 );
				return;
			}
			WriteInt( var_out, a.Length );
			for( int i = 0 ; i < a.Length ; i ++ )
			{
				WriteByteArray( var_out, a[i] );
			}
		}

		public static void WriteIntArray( DataOutputStream var_out, int[] a )
		{
			if( a == null )
			{
				WriteInt( var_out, -1 );
				return;
			}
			WriteInt( var_out, a.Length );
			for( int i = 0 ; i < a.Length ; i ++ )
			{
				WriteInt( var_out, a[i] );
			}
		}

		public static void WriteIntDoubleArray( DataOutputStream var_out, int[][] a )
		{
			if( a == null )
			{
				WriteInt( var_out, -1 );
				return;
			}
			WriteInt( var_out, a.Length );
			for( int i = 0 ; i < a.Length ; i ++ )
			{
				WriteIntArray( var_out, a[i] );
			}
		}

		public static void WriteIntTripleArray( DataOutputStream var_out, int[][][] a )
		{
			if( a == null )
			{
				WriteInt( var_out, -1 );
				return;
			}
			WriteInt( var_out, a.Length );
			for( int i = 0 ; i < a.Length ; i ++ )
			{
				WriteIntDoubleArray( var_out, a[i] );
			}
		}

		/// <summary>
		/// 例外を出さずに閉じる
		/// </summary>
		public static void StreamSafeClose( DataInputStream var_in )
		{
			if( var_in == null )
			{
				return;
			}
			try
			{
				var_in.Close();
			}
			catch( Exception )
			{
			}
		}
	}
}
