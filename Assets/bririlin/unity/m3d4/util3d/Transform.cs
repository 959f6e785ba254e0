using java.lang;

namespace bririlin.unity.m3d4.util3d {
/// <summary>
/// Row-major 4x4 matrix applied to column vectors. Elements 3, 7 and 11 hold the translation, as
/// TransVector shows.
/// </summary>
public class Transform {
	public Transform() {
		// コンストラクタ
		SetIdentity();
	}

	public Transform(Transform transform) {
		// コンストラクタ
		Set(transform);
	}

	/// <summary>
	/// Copies matrix.Length elements, so the array should hold 16.
	/// </summary>
	public void Get(float[] matrix) {
		// 行列の取得
		JSystem.Arraycopy(mtx_, 0, matrix, 0, matrix.Length);
	}

	public float Get(int index) {
		// 行列の要素の取得
		return mtx_[index];
	}
	
	public void Invert() {
	}

	/// <summary>
	/// Builds a view matrix whose rows are the side axis, the negated recomputed up axis and the
	/// forward axis. The caller's up is normalized in place. A position equal to look, or a zero
	/// up, throws ArithmeticException from Normalize.
	/// </summary>
	public void LookAt(Vector3D position, Vector3D look, Vector3D up) {
		Vector3D s = new Vector3D(look.GetX() - position.GetX(), look.GetY() - position.GetY(), look.GetZ() - position.GetZ());
		s.Normalize();
		up.Normalize();
		Vector3D sXup = new Vector3D();
		sXup.Cross(s, up);
		Vector3D upXs = new Vector3D();
		upXs.Cross(sXup, s);

		mtx_[ 0] =  sXup.GetX();
		mtx_[ 1] =  sXup.GetY();
		mtx_[ 2] =  sXup.GetZ();
		mtx_[ 3] = 0.000000f;
		mtx_[ 4] = -upXs.GetX();
		mtx_[ 5] = -upXs.GetY();
		mtx_[ 6] = -upXs.GetZ();
		mtx_[ 7] = 0.000000f;
		mtx_[ 8] =  s.GetX();
		mtx_[ 9] =  s.GetY();
		mtx_[10] =  s.GetZ();
		mtx_[11] = 0.000000f;
		mtx_[12] = 0.000000f;
		mtx_[13] = 0.000000f;
		mtx_[14] = 0.000000f;
		mtx_[15] = 1.000000f;

		// Multiply post-multiplies, so this translation reaches points before the rotation rows
		// do.
		Translate(-position.GetX(), -position.GetY(), -position.GetZ());
	}

	/// <summary>
	/// Computes this = this × transform, so transform acts on vectors first.
	/// </summary>
	public void Multiply(Transform transform) {
		// 行列の掛け算
		if (transform == null) {
			throw new System.NullReferenceException();
		}

		// A separate buffer keeps mtx_ intact while it is still being read. This also lets
		// transform be this.
		float[] result = new float[16];
		for (int i = 0; i < 4; i++) {
			for (int j = 0; j < 4; j++) {
				result[i * 4 + j] = 0;
				for (int k = 0; k < 4; k++) {
					result[i * 4 + j] = result[i * 4 + j] + mtx_[i * 4 + k] * transform.mtx_[k * 4 + j];
				}
			}
		}

		Set(result);
	}

	public void Rotate(float x, float y, float z, float angle) {
		// 回転移動の行列の掛け算
		if (_checkArgumentException(x, y, z) || _checkArgumentException(angle) || (angle != 0 && x == 0 && y == 0 && z == 0)) {
			throw new System.ArgumentException();
		}

		Vector3D a = new Vector3D(x, y, z);
		a.Normalize();
		x = a.GetX();
		y = a.GetY();
		z = a.GetZ();
		float sin = FastMath.Sin(angle);
		float cos = FastMath.Cos(angle);

		Transform t = new Transform();
		// Rotation about the normalized axis (x, y, z) by angle, in Rodrigues form.
		t.Set(new float[]{x * x * (1 - cos) + cos,
			x * y * (1 - cos) - z * sin,
			x * z * (1 - cos) + y * sin,
			0,
					 y * x * (1 - cos) + z * sin,
					 y * y * (1 - cos) + cos,
					 y * z * (1 - cos) - x * sin,
					 0,
					  x * z * (1 - cos) - y * sin,
					  y * z * (1 - cos) + x * sin,
					  z * z * (1 - cos) + cos,
					  0, 0, 0, 0, 1});
		Multiply(t);
	}

	public void Rotate(Vector3D v, float angle) {
		// 回転移動の行列の掛け算
		this.Rotate(v.GetX(), v.GetY(), v.GetZ(), angle);
	}

	public void RotateQuat(float x, float y, float z, float w) {
	}

	public void RotateQuat(Vector3D v, float w) {
	}

	public void Scale(float x, float y, float z) {
		// 拡大・縮小の掛け算
		if (_checkArgumentException(x, y, z)) {
			throw new System.ArgumentException();
		}
		Transform t = new Transform();
		t.Set(new float[]{x, 0, 0, 0, 0, y, 0, 0, 0, 0, z, 0, 0, 0, 0, 1});
		Multiply(t);
	}

	public void Scale(Vector3D v) {
		this.Scale(v.GetX(), v.GetY(), v.GetZ());
	}

	/// <summary>
	/// Copies matrix.Length elements. A shorter array leaves the remaining elements unchanged, and
	/// one longer than 16 fails.
	/// </summary>
	public void Set(float[] matrix) {
		// 行列の設定
		JSystem.Arraycopy(matrix, 0, mtx_, 0, matrix.Length);
	}

	public void Set(int index, float value) {
		// 行列へ、任意の要素の値を代入する
		mtx_[index] = value;
	}

	public void Set(Transform transform) {
		// コピー
		JSystem.Arraycopy(transform.mtx_, 0, mtx_, 0, mtx_.Length);
	}
	
	public void SetIdentity() {
		// 単位行列を格納する
		JSystem.Arraycopy(identityMatrix_, 0, mtx_, 0, identityMatrix_.Length);
	}

	public void Translate(float x, float y, float z) {
		// 平行移動の行列の掛け算
		if (_checkArgumentException(x, y, z)) {
			throw new System.ArgumentException();
		}
		Transform t = new Transform();
		t.Set(new float[]{1, 0, 0, x, 0, 1, 0, y, 0, 0, 1, z, 0, 0, 0, 1});
		Multiply(t);
	}

	public void Translate(Vector3D v) {
		this.Translate(v.GetX(), v.GetY(), v.GetZ());
	}

	public void Transpose() {
		// 転置行列を求める
		float[] matrix = new float[]{mtx_[0], mtx_[4], mtx_[8], mtx_[12],
			mtx_[1], mtx_[5], mtx_[9], mtx_[13],
			mtx_[2], mtx_[6], mtx_[10], mtx_[14],
			mtx_[3], mtx_[7], mtx_[11], 0.000000f};
		matrix[15] = mtx_[15];
		Set(matrix);
	}

	public void TransVector(Vector3D v, Vector3D result) {
		// 行列とベクトルの掛け算
		if (v == null || result == null) {
			throw new System.NullReferenceException();
		}
		// Copying first allows v and result to be the same object.
		result.Set(v);
		TransVector(ref result.x_, ref result.y_, ref result.z_);
	}

	public void TransVector(ref float x, ref float y, ref float z) {
		float backx = x;
		float backy = y;
		float backz = z;

		// The backups are needed because x is overwritten before y and z use it. w is taken as 1
		// and the bottom row is ignored.
		x = mtx_[0] * backx + mtx_[1] * backy + mtx_[2] * backz + mtx_[3];
		y = mtx_[4] * backx + mtx_[5] * backy + mtx_[6] * backz + mtx_[7];
		z = mtx_[8] * backx + mtx_[9] * backy + mtx_[10] * backz + mtx_[11];
	}

	public void TransVectorXY(ref float x, ref float y) {
		float backx = x;
		float backy = y;

		// z is taken as 0.
		x = mtx_[0] * backx + mtx_[1] * backy + mtx_[3];
		y = mtx_[4] * backx + mtx_[5] * backy + mtx_[7];
	}

	public void TransVectorXZ(ref float x, ref float z) {
		float backx = x;
		float backz = z;

		// y is taken as 0.
		x = mtx_[0] * backx + mtx_[2] * backz + mtx_[3];
		z = mtx_[8] * backx + mtx_[10] * backz + mtx_[11];
	}

	private static readonly float[] identityMatrix_ = {1.000000f, 0.000000f, 0.000000f, 0.000000f,
		0.000000f, 1.000000f, 0.000000f, 0.000000f,
		0.000000f, 0.000000f, 1.000000f, 0.000000f,
		0.000000f, 0.000000f, 0.000000f, 1.000000f};
	private float[] mtx_ = new float[16];

	private static bool _checkArgumentException(float x, float y, float z) {
		return (_checkArgumentException(x) || _checkArgumentException(y) || _checkArgumentException(z));
	}

	private static bool _checkArgumentException(float v) {
		// Only NaN and the two infinities are rejected. Zero and negative values pass, so Scale(0,
		// 0, 0) is accepted.
		return (float.IsNaN(v) || v == float.PositiveInfinity || v == float.NegativeInfinity);
	}
}
}
