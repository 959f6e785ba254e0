using bririlin.unity.m3d4.util3d;
namespace bririlin.unity.ui
{
	/// <summary>
	/// 行列.<br/>
	/// xとyは座標　aは拡大縮小(scale_x)　bとcは回転(skew)　dは拡大縮小(scale_y)　txとtyは移動(transform)<br/>
	/// 3x3の行列で、配列要素は[a][b][0][c][d][0][tx][ty][1]の順に並んでいる。<br/>
	/// 座標は x' = a*x + c*y + tx, y' = b*x + d*y + ty で変換される。<br/>
	/// </summary>
	public class Matrix
	{
		// 関数
		// SetValues		// 行列を設定
		// PostConcat		// 後行列を乗算
		// PreConcat		// 前行列を乗算
		// SetConcat		// 行列を乗算
		// PostRotate		// 後で回転
		// PreRotate		// 前で回転
		// SetRotate		// 回転行列を作る
		// SetScale			// 拡大行列を作る
		// SetTranslate		// 移動行列を作る
		// MapPoints		// 座標を行列で変換する

		private static readonly float[] identityMatrix_ = new float[] { 1f, 0f, 0f, 0f, 1f, 0f, 0f, 0f, 1f };

		private float[] mtx_ = new float[9];
		private float[] mul_ = new float[9];
		private float[] set_ = new float[9];

		//----------------------------------------------------------
		/// <summary>
		/// デフォルトコンストラクタ<br/>
		/// 単位行列を作ります。<br/>
		/// </summary>
		public Matrix()
		{
			Reset();
		}

		//----------------------------------------------------------
		/// <summary>
		/// 行列のコピーコンストラクタ<br/>
		/// 渡された行列をコピーします。<br/>
		/// </summary>
		/// <param name="transform">コピーする行列</param>
		public Matrix(Matrix transform)
		{
			Set(transform);
		}
		//-------------------------------------------------------------------------
		/// <summary>
		/// 単位行列を代入
		/// </summary>
		/// <returns>自分</returns>
		public Matrix Reset()
		{
			System.Array.Copy(identityMatrix_, 0, mtx_, 0, identityMatrix_.Length);
			return this;
		}
		//-------------------------------------------------------------------------
		/// <summary>
		/// 行列を設定
		/// </summary>
		/// <param name="matrix">値 float[9]</param>
		/// <returns>自分</returns>
		public Matrix SetValues(float[] matrix)
		{
			System.Array.Copy(matrix, 0, mtx_, 0, matrix.Length);
			return this;
		}
		//-------------------------------------------------------------------------
		/// <summary>
		/// 行列をコピー
		/// </summary>
		/// <param name="transform">値</param>
		/// <returns>自分</returns>
		public Matrix Set(Matrix transform)
		{
			System.Array.Copy(transform.mtx_, 0, this.mtx_, 0, this.mtx_.Length); 
			return this;
		}
		//-------------------------------------------------------------------------
		/// <summary>
		/// 行列の値を取る
		/// </summary>
		/// <param name="matrix">値を返すための配列</param>
		public void GetValues(float[] matrix)
		{
			System.Array.Copy(mtx_, 0, matrix, 0, matrix.Length);
		}
		//-------------------------------------------------------------------------
		/// <summary>
		/// 単位行列かどうか
		/// </summary>
		/// <returns>true=単位行列</returns>
		public bool IsIdentity()
		{
			for (int i = 0; i < identityMatrix_.Length; ++i)
			{
				if (identityMatrix_[i] != mtx_[i]) {
					return false;
				}
			}
			return true;
		}
		//-------------------------------------------------------------------------
		/// <summary>
		/// 後行列を乗算<br/>
		/// [自分の行列] * transform を計算し、自分に代入する<br/>
		/// </summary>
		/// <param name="transform">乗算する行列</param>
		/// <returns>自分</returns>
		public Matrix PostConcat(float[] transform)
		{
			if (transform == null)
			{
				throw new System.NullReferenceException();
			}

			for (int i = 0; i < mul_.Length; ++i) mul_[i] = 0;

			for (int h = 0; h < 3; ++h)
			{
				for (int v = 0; v < 3; ++v)
				{
					mul_[h * 3 + v] = 0;
					for (int c = 0; c < 3; ++c)
					{
						mul_[h * 3 + v] += mtx_[h * 3 + c] * transform[c * 3 + v];
					}
				}
			}

			SetValues(mul_);
			return this;
		}
		//-------------------------------------------------------------------------
		/// <summary>
		/// 前行列を乗算<br/>
		/// transform * [自分の行列] を計算し、自分に代入する<br/>
		/// </summary>
		/// <param name="transform">乗算する行列</param>
		/// <returns>自分</returns>
		public Matrix PreConcat(float[] transform)
		{
			if (transform == null)
			{
				throw new System.NullReferenceException();
			}

			for (int i = 0; i < mul_.Length; ++i) mul_[i] = 0;

			for (int h = 0; h < 3; ++h)
			{
				for (int v = 0; v < 3; ++v)
				{
					mul_[h * 3 + v] = 0;
					for (int c = 0; c < 3; ++c)
					{
						mul_[h * 3 + v] += transform[h * 3 + c] * mtx_[c * 3 + v];
					}
				}
			}

			SetValues(mul_);
			return this;
		}
		//-------------------------------------------------------------------------
		/// <summary>
		/// 行列を乗算<br/>
		/// [a]*[b]を計算し、[自分自身]に上書きする。<br/>
		/// </summary>
		/// <param name="a">乗算される行列 自分にコピーされる</param>
		/// <param name="b">乗算する行列</param>
		/// <returns>自分</returns>
		public Matrix SetConcat(float[] a, float[] b)
		{
			if (b == mtx_) {
				return PreConcat(a);	// bが自分自身の場合はaを前から乗算する
			}
			System.Array.Copy(a, 0, mtx_, 0, a.Length);	// aを自分自身にコピーしてbで乗算する
			PostConcat(b);
			return this;
		}
		//-------------------------------------------------------------------------
		/// <summary>
		/// 後行列を乗算<br/>
		/// [自分の行列] * transform を計算し、自分に代入する<br/>
		/// </summary>
		/// <param name="transform">乗算する行列</param>
		/// <returns>自分</returns>
		public Matrix PostConcat(Matrix transform)
		{
			PostConcat(transform.mtx_);
			return this;
		}
		//-------------------------------------------------------------------------
		/// <summary>
		/// 前行列を乗算<br/>
		/// transform * [自分の行列] を計算し、自分に代入する<br/>
		/// </summary>
		/// <param name="transform">乗算する行列</param>
		/// <returns>自分</returns>
		public Matrix PreConcat(Matrix transform)
		{
			PreConcat(transform.mtx_);
			return this;
		}
		//-------------------------------------------------------------------------
		/// <summary>
		/// 行列を乗算<br/>
		/// [a]*[b]を計算し、[自分自身]に上書きする。<br/>
		/// </summary>
		/// <param name="a">乗算される行列 自分にコピーされる</param>
		/// <param name="b">乗算する行列</param>
		/// <returns>自分</returns>
		public Matrix SetConcat(Matrix a, Matrix b)
		{
			SetConcat(a.mtx_, b.mtx_);
			return this;
		}

		//-------------------------------------------------------------------------
		/// <summary>
		/// 後で回転<br/>
		/// 回転行列を後行列で乗算<br/>
		/// 回転行列は [cos sin 0][-sin cos 0][0 0 1]
		/// </summary>
		/// <param name="angle">角度</param>
		/// <param name="px">中心座標x</param>
		/// <param name="py">中心座標y</param>
		/// <returns>自分</returns>
		public Matrix PostRotate(float angle, float px = 0f, float py = 0f)
		{
			if (float.IsNaN(angle)) {
                throw new System.ArgumentException();
			}

			if(px != 0f || py != 0f) {
				PostTranslate(-px, -py);
			}

			float sin = FastMath.Sin(angle);
			float cos = FastMath.Cos(angle);
			set_[0] = cos; set_[1] =  sin; set_[2] = 0;
			set_[3] = -sin; set_[4] = cos; set_[5] = 0;
			set_[6] = 0; set_[7] = 0; set_[8] = 1;

			PostConcat(set_);

			if(px != 0f || py != 0f) {
				PostTranslate(px, py);
			}
			return this;
		}
		//-------------------------------------------------------------------------
		/// <summary>
		/// 前で回転<br/>
		/// 回転行列を前行列で乗算<br/>
		/// 回転行列は [cos sin 0][-sin cos 0][0 0 1]
		/// </summary>
		/// <param name="angle">角度</param>
		/// <param name="px">中心座標x</param>
		/// <param name="py">中心座標y</param>
		/// <returns>自分</returns>
		public Matrix PreRotate(float angle, float px = 0f, float py = 0f)
		{
			if( float.IsNaN(angle)) {
				throw new System.ArgumentException();
			}

			if(px != 0f || py != 0f) {
				PreTranslate(px, py);
			}

			float sin = FastMath.Sin(angle);
			float cos = FastMath.Cos(angle);
			set_[0] = cos; set_[1] = sin; set_[2] = 0;
			set_[3] = -sin; set_[4] = cos; set_[5] = 0;
			set_[6] = 0; set_[7] = 0; set_[8] = 1;
			
			PreConcat(set_);

			if(px != 0f || py != 0f) {
				PreTranslate(-px, -py);
			}
			return this;
		}
		//-------------------------------------------------------------------------
		/// <summary>
		/// 回転行列を作る
		/// </summary>
		/// <param name="angle">角度</param>
		/// <param name="px">中心座標x</param>
		/// <param name="py">中心座標y</param>
		/// <returns>自分</returns>
		public Matrix SetRotate(float angle, float px = 0f, float py = 0f)
		{
			Reset();
			PostRotate(angle, px, py);
			return this;
		}
		
		//-------------------------------------------------------------------------
		/// <summary>
		/// 回転行列を返す
		/// </summary>
		/// <param name="angle">角度</param>
		/// <param name="px">中心座標x</param>
		/// <param name="py">中心座標y</param>
		/// <returns>生成した行列</returns>
		public static Matrix Rotate(float angle, float px = 0f, float py = 0f)
		{
			Matrix matrix = new Matrix();
			matrix.SetRotate(angle, px, py);
			return matrix;
		}
		static Matrix RotateTempMatrix_ = new Matrix();

		public static Matrix RotateTemporary(float angle, float px = 0f, float py = 0f)
		{
			return RotateTempMatrix_.SetRotate(angle, px, py);
		}
		//-------------------------------------------------------------------------
		/// <summary>
		/// 拡大行列を後行列で乗算<br/>
		/// </summary>
		/// <param name="x">拡大倍率x</param>
		/// <param name="y">拡大倍率y</param>
		/// <param name="px">拡大の中心点x</param>
		/// <param name="py">拡大の中心点y</param>
		/// <returns>自分</returns>
		public Matrix PostScale(float x, float y, float px = 0f, float py = 0f)
		{
			if( float.IsNaN(x) || float.IsNaN(y)) {
				throw new System.ArgumentException();
			}

			if(px != 0f || py != 0f) {
				PostTranslate(-px, -py);
			}

			mtx_[0] *= x;
			mtx_[1] *= y;
			mtx_[3] *= x;
			mtx_[4] *= y;
			mtx_[6] *= x;
			mtx_[7] *= y;

			if(px != 0f || py != 0f) {
				PostTranslate(px, py);
			}
			return this;
		}
		//-------------------------------------------------------------------------
		/// <summary>
		/// 拡大行列を前行列で乗算
		/// </summary>
		/// <param name="x">拡大倍率x</param>
		/// <param name="y">拡大倍率y</param>
		/// <param name="px">拡大の中心点x</param>
		/// <param name="py">拡大の中心点y</param>
		/// <returns>自分</returns>
		public Matrix PreScale(float x, float y, float px = 0f, float py = 0f)
		{
			if( float.IsNaN(x) || float.IsNaN(y)) {
				throw new System.ArgumentException();
			}
			if(px != 0f || py != 0f) {
				PreTranslate(px, py);
			}
			mtx_[0] *= x;
			mtx_[1] *= x;
			mtx_[2] *= x;
			mtx_[3] *= y;
			mtx_[4] *= y;
			mtx_[5] *= y;
			if(px != 0f || py != 0f) {
				PreTranslate(-px, -py);
			}

			return this;
		}

		/// <summary>
		/// 拡大行列を作る
		/// </summary>
		/// <param name="x">拡大倍率x</param>
		/// <param name="y">拡大倍率y</param>
		/// <param name="px">拡大の中心点x</param>
		/// <param name="py">拡大の中心点y</param>
		/// <returns>自分</returns>
		public Matrix SetScale(float x, float y, float px = 0f, float py = 0f)
		{
			Reset();
			PostScale(x, y, px, py);
			return this;
		}
		//-------------------------------------------------------------------------
		/// <summary>
		/// 拡大行列を返す
		/// </summary>
		/// <param name="x">拡大倍率x</param>
		/// <param name="y">拡大倍率y</param>
		/// <param name="px">拡大の中心点x</param>
		/// <param name="py">拡大の中心点y</param>
		/// <returns>生成した行列</returns>
		public static Matrix Scale(float x, float y, float px = 0f, float py = 0f)
		{
			Matrix matrix = new Matrix();
			matrix.SetScale(x, y, px, py);
			return matrix;
		}
		static Matrix ScaleTemporaryMatrix_ = new Matrix();

		public static Matrix ScaleTemporary(float x, float y, float px = 0f, float py = 0f)
		{
			return ScaleTemporaryMatrix_.SetScale(x, y, px, py);
		}

		//-------------------------------------------------------------------------
		/// <summary>
		/// 移動行列を後行列で乗算する<br/>
		/// [自分の行列] * Transform を計算する<br/>
		/// </summary>
		/// <param name="x">移動する距離x</param>
		/// <param name="y">移動する距離y</param>
		/// <returns>自分</returns>
		public Matrix PostTranslate(float x, float y)
		{
			if( float.IsNaN(x) || float.IsNaN(y)) {
				throw new System.ArgumentException();
			}

			mtx_[0] += mtx_[2] * x;
			mtx_[1] += mtx_[2] * y;

			mtx_[3] += mtx_[5] * x;
			mtx_[4] += mtx_[5] * y;

			mtx_[6] += mtx_[8] * x;
			mtx_[7] += mtx_[8] * y;
			return this;
		}
		//-------------------------------------------------------------------------
		/// <summary>
		/// 移動行列を前行列で乗算する<br/>
		/// Transform * [自分の行列] を計算する<br/>
		/// </summary>
		/// <param name="x">移動する距離x</param>
		/// <param name="y">移動する距離y</param>
		/// <returns>自分</returns>
		public Matrix PreTranslate(float x, float y)
		{
			if( float.IsNaN(x) || float.IsNaN(y)) {
				throw new System.ArgumentException();
			}

			mtx_[6] += mtx_[0] * x + mtx_[3] * y;
			mtx_[7] += mtx_[1] * x + mtx_[4] * y;
			mtx_[8] += mtx_[2] * x + mtx_[5] * y;
			return this;
		}
		//-------------------------------------------------------------------------
		/// <summary>
		/// 移動行列を作る
		/// </summary>
		/// <param name="x">移動する距離x</param>
		/// <param name="y">移動する距離y</param>
		/// <returns>自分</returns>
		public Matrix SetTranslate(float x, float y)
		{
			Reset();
			PostTranslate(x, y);
			return this;
		}
		//-------------------------------------------------------------------------
		/// <summary>
		/// 移動行列を返す
		/// </summary>
		/// <param name="x">移動する距離x</param>
		/// <param name="y">移動する距離y</param>
		/// <returns>生成した行列</returns>
		public static Matrix Translate(float x, float y)
		{
			Matrix matrix = new Matrix();
			matrix.SetTranslate(x, y);
			return matrix;
		}
		static Matrix TranslateTempMatrix_ = new Matrix();

		public static Matrix TranslateTemporary(float x, float y)
		{
			return TranslateTempMatrix_.SetTranslate(x, y);
		}

		//-------------------------------------------------------------------------
		/// <summary>
		/// 指定した座標に行列を乗算する
		/// </summary>
		/// <param name="x">代入先</param>
		/// <param name="y">代入先</param>
		public void MapPoints(ref float x, ref float y) {
			float pointX = x, pointY = y;	// 座標

			x = mtx_[0] * pointX + mtx_[3] * pointY + mtx_[6];
			y = mtx_[1] * pointX + mtx_[4] * pointY + mtx_[7];
		}
		//-------------------------------------------------------------------------
		/// <summary>
		/// 座標に対して行列を乗算<br/>
		/// MapPoints(pts, pts)を呼び、結果で上書きする<br/>
		/// </summary>
		/// <param name="pts">x,y座標の並び</param>
		public void MapPoints(float[] pts)
		{
			MapPoints(pts, pts);
		}
		//-------------------------------------------------------------------------
		/// <summary>
		/// 座標[x,y]に対して行列を乗算し、マッピングした先の座標[x,y]を返す。<br/>
		///|a c tx|   |x * a + y * c + tx|<br/>
		///|b d ty| * |x * b + y * d + ty|<br/>
		/// </summary>
		/// <param name="src">x,y座標の並び</param>
		/// <param name="dst">座標を代入(2つずつ増える)</param>
		public void MapPoints(float[] src, float[] dst)
		{
			int count = src.Length;
			for (int i = 0; i < count; i += 2) {
				float pointX = src[i], pointY = src[i+ 1];
				dst[i] = mtx_[0] * pointX + mtx_[3] * pointY + mtx_[6];
				dst[i+ 1] = mtx_[1] * pointX + mtx_[4] * pointY + mtx_[7];
			}
		}
		//-------------------------------------------------------------------------
		/// <summary>
		/// オブジェクトが等しいかどうか取得する
		/// </summary>
		/// <param name="obj">比較対象</param>
		/// <returns>true=等しい</returns>
		public override bool Equals(object obj)
		{
			if(obj != null && obj is Matrix) {
		   	 	Matrix matrix = (Matrix)obj;
				for (int i = 0; i < mtx_.Length; ++i) {
					if (mtx_[i] != matrix.mtx_[i]) {
						return false;
					}
				}
				return true;
			}
			return base.Equals (obj);
		}
		//-------------------------------------------------------------------------
		/// <summary>
		/// 行列のハッシュ値を返す
		/// </summary>
		/// <returns>ハッシュ値</returns>
		public override int GetHashCode ()
		{
			return base.GetHashCode ();
		}
	}
}
