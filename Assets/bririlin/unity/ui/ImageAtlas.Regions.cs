/*
 * Holds the bookkeeping records of the atlas: HeightPoint is one column of the height map as an X
 * and its current top Y, and AtlasRegion ties an image to its rectangle in the atlas texture and
 * holds that image's saved pixels while it is repacked. Disposing a region unhooks it from its
 * image and marks it unplaced.
 */
using System;
using UnityEngine;
using bririlin.unity.graphics;

namespace bririlin.unity.ui
{
	//■ImageAtlas
	//
	//アトラスイメージの管理
	public partial class ImageAtlas
	{
		//高さマップの１点
		private class HeightPoint
		{
			public int X;
			public int Y;

			public HeightPoint(int x, int y)
			{
				Set(x,y);
			}

			public void Set(int x, int y)
			{
				X = x;
				Y = y;
			}

			public void Set(int y)
			{
				Y = y;
			}
		}

		internal class AtlasRegion : IDisposable
		{
			public ImageAtlas Atlas;
			
			public Image	Image;
			
			public int X;
			public int Y;
			public int Width;
			public int Height;
			//ピクセルデータを退避して利用します。
			public Color[] Pixels;
			
			public bool Valid;  //エリアが割り当てられた場合にTrueになります。
			/// <summary>
			/// Hint regions keep Valid false, yet Pack's overlap test still treats them as occupied
			/// because of this flag.
			/// </summary>
			public bool Hint;   //Hintによって、位置とサイズが登録されたものの時、True

			internal AtlasRegion(ImageAtlas atlas){
				Atlas = atlas;
			}

			//■公開メソッド
			
			//データの有効判定
			//現時点で、Atlasのどこかにイメージが配置されているかどうか
			internal bool IsValid() {
				return Valid;
			}

			//破棄
			public void Dispose(){
				//イメージからの参照を外す
				if( Image != null ){
					Image.atlasRegion_ = null;
				}
				Atlas = null;
				Image = null;
				Pixels = null;
				Valid = false;
				Hint = false;
			}

			public override int GetHashCode(){
				return base.GetHashCode();
			}
		}
	}
}
