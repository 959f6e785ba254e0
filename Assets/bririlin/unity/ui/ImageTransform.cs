/*
 * Builds a 2x3 affine matrix in fixed point, scaled by 4096, from a position, scale, rotation,
 * local offset and an image-level offset and scale. It can also reduce that matrix to a single
 * transformed point. Sine and cosine are cached in static fields shared by every instance and are
 * recomputed only when the angle differs from the last one. GetTransform returns the instance's
 * own array and GetPoint a static one, so each call overwrites the previous result.
 */
using System;
using UnityEngine;
using bririlin.unity.m3d4.util3d;

namespace bririlin.unity.ui {
	public class ImageTransform {
		/// <summary>
		/// NaN never compares equal, so the first GetTransform call always computes sin and cos.
		/// </summary>
		private static float  cacheRotate = Single.NaN;
		private static float  cacheSin;
		private static float  cacheCos;

		private static int[] getPoint_result = new int[2];
		private static ImageTransform getPoint_transform = new ImageTransform();

		/// <summary>
		/// The layout is row-major: [0] [1] [2] is the first row and [3] [4] [5] the second, with
		/// [2] and [5] holding the translation.
		/// </summary>
		protected int[]  transform = new int[6];

		public int  x;
		public int  y;
		public float  scaleX;
		public float  scaleY;
		public float  rotate;
		public int  localX;
		public int  localY;

		protected int  imageTransX_;
		protected int  imageTransY_;
		protected float  imageScaleX_;
		protected float  imageScaleY_;


		public ImageTransform() {
			Init();
		}


		public void  Init() {
			x = y = 0;
			scaleX = scaleY = 1f;
			rotate = 0f;
			localX = localY = 0;
			imageTransX_ = imageTransY_ = 0;
			imageScaleX_ = imageScaleY_ = 1f;
		}


		public void  Copy(ImageTransform from) {
			x = from.x;
			y = from.y;
			scaleX = from.scaleX;
			scaleY = from.scaleY;
			rotate = from.rotate;
			localX = from.localX;
			localY = from.localY;
			imageTransX_ = from.imageTransX_;
			imageTransY_ = from.imageTransY_;
			imageScaleX_ = from.imageScaleX_;
			imageScaleY_ = from.imageScaleY_;
		}


		public void  Set(int x, int y, float scaleX, float scaleY, float rotate) {
			Set(x, y, scaleX, scaleY, rotate, 0, 0, 0, 0, 1f, 1f);
		}

		public void  Set(int x, int y, float scaleX, float scaleY, float rotate, int localX, int localY) {
			Set(x, y, scaleX, scaleY, rotate, localX, localY, 0, 0, 1f, 1f);
		}

		protected void  Set(int x, int y, float scaleX, float scaleY, float rotate, int localX, int localY, int imageTransX, int imageTransY, float imageScaleX, float imageScaleY) {
			this.x = x;
			this.y = y;
			this.scaleX = scaleX;
			this.scaleY = scaleY;
			this.rotate = rotate;
			this.localX = localX;
			this.localY = localY;
			imageTransX_ = imageTransX;
			imageTransY_ = imageTransY;
			imageScaleX_ = imageScaleX;
			imageScaleY_ = imageScaleY;
		}


		public void  SetPosition(int x, int y) {
			this.x = x;
			this.y = y;
		}

		public void  SetScale(float scale) {
			scaleX = scale;
			scaleY = scale;
		}
		public void  SetScale(float sx, float sy) {
			scaleX = sx;
			scaleY = sy;
		}

		public void  SetRotate(float angle) {
			rotate = angle;
		}

		public void  SetLocalOffset(int x, int y) {
			localX = x;
			localY = y;
		}


		public int[] GetTransform() {
			return GetTransform(false);
		}
		protected int[] GetTransform(bool translate) {
			if( cacheRotate != rotate ) {
				cacheRotate = rotate;
				cacheSin = FastMath.Sin(cacheRotate);
				cacheCos = FastMath.Cos(cacheRotate);
			}

			float cos = cacheCos;
			float sin = cacheSin;

			int[] t = transform;
			// With translate true only the translation entries are rewritten. The scale and
			// rotation entries keep values from an earlier call.
			if( !translate ) {
				t[0] = (int)( cos * scaleX * imageScaleX_ * 4096f);
				t[1] = (int)(-sin * scaleY * imageScaleY_ * 4096f);
				t[3] = (int)( sin * scaleX * imageScaleX_ * 4096f);
				t[4] = (int)( cos * scaleY * imageScaleY_ * 4096f);
			}
			// The image offset and the local offset are scaled and rotated, then x is added.
			// Example: cos 1, sin 0, scaleX 2, localX 5 and x 10 give (10+10)*4096 = 81920.
			t[2] = (int)( ( (cos * scaleX * imageTransX_) + (-sin * scaleY * imageTransY_)
					+ (cos * scaleX * localX) + (-sin * scaleY * localY)
					+ x ) * 4096f );
			t[5] = (int)( ( (sin * scaleX * imageTransX_) + ( cos * scaleY * imageTransY_)
					+ (sin * scaleX * localX) + ( cos * scaleY * localY)
					+ y ) * 4096f );

			return t;
		}


		public int[] GetPoint() {
			int[] result = getPoint_result;
			int[] ret = GetTransform(true);
			// Integer division truncates toward zero, so 81920 yields 20.
			result[0] = ret[2] / 4096;
			result[1] = ret[5] / 4096;
			return result;
		}
		

		public static int[] GetPoint(int x, int y, float scaleX, float scaleY, float rotate, int localX, int localY) {
			// Uses one shared static instance, and this Set resets the image offset and scale to 0
			// and 1 before computing.
			getPoint_transform.Set(x, y, scaleX, scaleY, rotate, localX, localY);
			return getPoint_transform.GetPoint();
		}
	}
}
