using bririlin.unity.util;
using java.lang;
using java.io;
namespace bririlin.unity.m3d4.util3d {
	/// <summary>
	/// 3次元ベクトル用の処理クラス
	/// </summary>
	public class Vector3D : ISerializable {
			/// <summary>
			/// Public fields so that Transform.TransVector can pass them by ref.
			/// </summary>
			public float x_;
			public float y_;
			public float z_;
	
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public Vector3D() {
			x_ = y_ = z_ = 0;
		}
	
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public Vector3D(float x, float y, float z) {
			Set(x, y, z);
		}
	
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public Vector3D(Vector3D v) {
			Set(v);
		}
	
		/// <summary>
		/// 加算
		/// </summary>
		public void Add(float x, float y, float z) {
			this.x_ += x;
			this.y_ += y;
			this.z_ += z;
		}
	
		/// <summary>
		/// 加算
		/// </summary>
		/// <param name="v">加算するベクトル</param>
		public void Add(Vector3D v) {
			this.Add(v.x_, v.y_, v.z_);
		}
	
		/// <summary>
		/// 外積を求める
		/// </summary>
		public void Cross(Vector3D v) {
			Cross(this, v);
		}
	
		/// <summary>
		/// 外積を求める
		/// </summary>
		public void Cross(Vector3D u, Vector3D v) {
			// All three components are computed before Set, so this may be u or v. Cross(v) relies
			// on that.
			Set(u.y_ * v.z_ - u.z_ * v.y_,
					u.z_ * v.x_ - u.x_ * v.z_,
					u.x_ * v.y_ - u.y_ * v.x_);
		}
	
		/// <summary>
		/// 内積を求める
		/// </summary>
		public float Dot(Vector3D v) {
			return this.x_ * v.x_ + this.y_ * v.y_ + this.z_ * v.z_;
		}
	
		/// <summary>
		/// 内積を求める
		/// </summary>
		public static float Dot(Vector3D v1, Vector3D v2) {
			return v1.x_ * v2.x_ + v1.y_ * v2.y_ + v1.z_ * v2.z_;
		}
	
		/// <summary>
		/// X座標を返す
		/// </summary>
		public float GetX() {
			return x_;
		}
	
		/// <summary>
		/// Y座標を返す
		/// </summary>
		public float GetY() {
			return y_;
		}
	
		/// <summary>
		/// Z座標を返す
		/// </summary>
		public float GetZ() {
			return z_;
		}
	
		/// <summary>
		/// 正規化を行う
		/// </summary>
		public void Normalize() {
			// Only an exactly zero vector throws. Tiny components can still underflow: 1e-30
			// squared is 0 in float, and L == 0 then leaves the vector unchanged.
			if (x_ == 0 && y_ == 0 && z_ == 0) {
				throw new System.ArithmeticException();
			}
			float L = (float)(FastMath.Sqrt(x_ * x_ + y_ * y_ + z_ * z_));
			if (L == 0) {
				return;
			}
			x_ /= L;
			y_ /= L;
			z_ /= L;
		}
	
		public void Set(float x, float y, float z) {
			this.x_ = x;
			this.y_ = y;
			this.z_ = z;
		}
	
		public void Set(Vector3D v) {
			Set(v.x_, v.y_, v.z_);
		}
	
		public void SetX(float x) {
			this.x_ = x;
		}
	
		public void SetY(float y) {
			this.y_ = y;
		}
	
		public void SetZ(float z) {
			this.z_ = z;
		}

		/// <summary>
		/// Writes x, y, z in this order, and Deserialize must read them in the same order.
		/// </summary>
		public void Serialize(OutputStream stream) {
			StreamUtil.WriteFloat(stream, x_);
			StreamUtil.WriteFloat(stream, y_);
			StreamUtil.WriteFloat(stream, z_);
		}
		
		public void Deserialize(InputStream stream) {
			x_ = StreamUtil.ReadFloat(stream);
			y_ = StreamUtil.ReadFloat(stream);
			z_ = StreamUtil.ReadFloat(stream);
		}
		/// <summary>
		/// The operators return new vectors and never change their operands. Dividing by 0 yields
		/// infinities or NaN instead of throwing.
		/// </summary>
		public static Vector3D operator +(Vector3D z, Vector3D w) {
			return new Vector3D(z.x_ + w.x_, z.y_ + w.y_, z.z_ + w.z_);
		}
		
		public static Vector3D operator -(Vector3D z, Vector3D w) {
			return new Vector3D(z.x_ - w.x_, z.y_ - w.y_, z.z_ - w.z_);
		}
		public static Vector3D operator *(Vector3D z, float w) {
			return new Vector3D(z.x_ * w, z.y_ * w, z.z_ * w);
		}
		public static Vector3D operator /(Vector3D z, float w) {
			return new Vector3D(z.x_ / w, z.y_ / w, z.z_ / w);
		}
	}
	
}
