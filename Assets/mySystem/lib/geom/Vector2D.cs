using java.io;
using mySystem.io;

namespace mySystem.lib.geom
{
	/// <summary>
	/// 整数の２次元座標
	/// </summary>
	public class Vector2D
	{
		public int x;
		public int y;

		/// <summary>
		/// 歩行ポイントの進入方向（1:左 2:右 3:上 4:下）
		/// </summary>
		public int walkState;

		public Vector2D()
		{
		}

		public Vector2D( int x, int y )
		{
			this.x = x;
			this.y = y;
		}

		public Vector2D( Vector2D v )
		{
			Copy( v );
		}

		public void SetPos( int x, int y )
		{
			this.x = x;
			this.y = y;
		}

		public void Copy( Vector2D v )
		{
			x = v.x;
			y = v.y;
			walkState = v.walkState;
		}

		public void Add( Vector2D v )
		{
			x += v.x;
			y += v.y;
		}

		public void Add( int ax, int ay )
		{
			x += ax;
			y += ay;
		}

		public void Mul( int m )
		{
			x *= m;
			y *= m;
		}

		/// <summary>
		/// 同じ座標か
		/// </summary>
		public bool Equals( Vector2D v )
		{
			return v != null && x == v.x && y == v.y;
		}

		public void Save( DataOutputStream var_out )
		{
			MyConnection.WriteInt( var_out, x );
			MyConnection.WriteInt( var_out, y );
		}

		public void Load( DataInputStream var_in )
		{
			x = MyConnection.ReadInt( var_in );
			y = MyConnection.ReadInt( var_in );
		}
	}
}
