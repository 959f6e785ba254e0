/*
 * Packs many images into one shared texture and takes them back out again. Pack tries these in
 * order: a hint position, then a freed space with almost no spare area, then the lowest point on a
 * per-column height map, and last any freed space that fits. The height-map candidate is checked
 * against nearby rectangles found through a grid of 32-pixel cells (bspMap_). regions_, spaces_,
 * heightMap_ and bspMap_ must stay in step. Placing adds a rectangle to the grid, removing swaps
 * it for a blank space, and Reset or Compaction rebuild all four. GetHint and SetHint save and
 * restore a layout as text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using bririlin.common.cfg;
using bririlin.unity.graphics;
using bririlin.unity.util;
using UnityEngine;

namespace bririlin.unity.ui
{
	//■ImageAtlas
	//
	//Atlas化された１枚のイメージ情報を管理するクラスです。
	//ImageToAtlasが呼ばれたら、イメージをアトラス内に配置します。
	//配置は高さマップに沿って領域を詰め込む形で行います。
	public partial class ImageAtlas
	{
		private int id_; //アトラスの番号
		/// <summary>
		/// Pack adds the entry before it tries to place the image, so this holds unplaced regions
		/// as well as placed ones.
		/// </summary>
		internal Dictionary<Image,AtlasRegion> regions_; //登録されたイメージ一覧
		/// <summary>
		/// These are rectangles freed by RemoveAtlas. They are marked Valid, so they still block
		/// height-map placement until Pack hands one to another image.
		/// </summary>
		private List<AtlasRegion> spaces_; //アトラス内の空スペース
		private Image imgAtlas_; //ImageAtlasのテクスチャの実体

		/// <summary>
		/// Holds one point per atlas column, sorted so that Pack tries the lowest point first and
		/// then the leftmost. Each point's Y is one row past the bottom of the image below it,
		/// which leaves a one-pixel gap.
		/// </summary>
		private HeightPoint[] heightMap_; //高さマップ

		/// <summary>
		/// Set when Pack reaches its end and when RemoveAtlas frees a placed region. Compaction
		/// does nothing while it is false.
		/// </summary>
		private bool change_ = false; //変更があったかどうか



		const int BSP_WIDTH = 32;
		const int BSP_HEIGHT= 32;
		/// <summary>
		/// Indexed [row][column]. Each cell lists every region, hint or blank space whose
		/// margin-widened rectangle touches it, so an overlap check only looks at nearby entries.
		/// </summary>
		private List<AtlasRegion>[][] bspMap_; //一つのアトラスを32x32の矩形で区切ったマトリックス
		/// <summary>
		/// This is a reused buffer. During one check only its first numBsps entries count, and
		/// later slots keep stale references.
		/// </summary>
		private List<AtlasRegion> bspList_; //配置判定用の作業リスト

		const int MARGIN = 1; //各イメージ間のマージン

		/// <summary>
		/// The key is name, width and height joined with commas, the same key Pack builds. An X of
		/// -1 marks an image that must stay out of the atlas.
		/// </summary>
		private Dictionary<string, AtlasRegion> hintRegions_; //ヒント用アトラス情報
		private HeightPoint[] hintHeightMap_; //ヒント用の高さマップ



		/// <summary>
		/// Shared result buffer that every GetBspRect call fills and returns.
		/// </summary>
		Rectangle GetBspRect_result = new Rectangle();

		//BSPマップ上の範囲取得（マージン込み）
		Rectangle GetBspRect(int x, int y, int width, int height){
			// Returns an inclusive range of cells, widened by MARGIN and clamped to the grid.
			// Example: x=40, y=0, width=20, height=10 give left 39/32=1, top -1/32=0 (integer
			// division truncates toward zero), right 92/32=2 and bottom 42/32=1.
			Rectangle result = GetBspRect_result;
			result.left = (x - MARGIN) / BSP_WIDTH;
			result.top = (y - MARGIN) / BSP_HEIGHT;
			result.right = (x + width + MARGIN + BSP_WIDTH - 1) / BSP_WIDTH;
			result.bottom = (y + height + MARGIN + BSP_HEIGHT - 1) / BSP_HEIGHT;
			
			if( result.left < 0 ){ result.left = 0; }
			if( result.top < 0 ){ result.top = 0; }
			if( result.right >= bspMap_[0].Length ){
				result.right = bspMap_[0].Length - 1;
			}
			if( result.bottom >= bspMap_.Length ){
				result.bottom = bspMap_.Length - 1;
			}
			return result;
		}

		//■生成関連■

		private ImageAtlas(int id){
			id_ = id;
		}

		//基本機能であるImageAtlasの生成
		internal static ImageAtlas CreateImageAtlas(int id, int width, int height, Image.Format format, Image.Filter filterMode)
		{
			// Width and height go through Image.GetPowerOf2Value before anything is sized from
			// them, so the height map and the grid follow the adjusted size. A Default format or
			// filter is replaced with ARGB32 or Image.DEFAULT_FILTER.
			width = Image.GetPowerOf2Value(width);
			height = Image.GetPowerOf2Value(height);
			if( format == Image.Format.Default ){
				format = Image.Format.ARGB32;
			}
			if( filterMode == Image.Filter.Default ){
				filterMode = Image.DEFAULT_FILTER;
			}

			ImageAtlas atlas = new ImageAtlas(id);

			// The texture is built inside RunOnUiThread, and the delegate's result is cast back to
			// Image.
			atlas.imgAtlas_ = (Image)IApplication.GetCurrentApp().RunOnUiThread(
				delegate(){
					Texture2D texture = new Texture2D(width, height, (TextureFormat)format, false);
					texture.wrapMode = TextureWrapMode.Clamp;
					texture.filterMode = (FilterMode)filterMode;
					return new Image(texture);
				}, true);
			atlas.imgAtlas_.SetName("ImageAtlas" + atlas.id_);
			// The atlas starts fully transparent, so areas with no image read as empty.
			atlas.imgAtlas_.Clear(Graphics.GetColorOfRGB(0,0,0,0));

			
			atlas.regions_ = new Dictionary<Image, AtlasRegion>();
			atlas.hintRegions_ = new Dictionary<string, AtlasRegion>();
			// An empty hint height map makes the copy loops in Reset and SetHint do nothing until
			// SetHint loads one.
			atlas.hintHeightMap_ = new HeightPoint[0];
			
			atlas.spaces_ = new List<AtlasRegion>();
			
			//高さマップのテーブル生成（高さ０で初期化）
			atlas.heightMap_ = new HeightPoint[width];
			for( int i=0;i<atlas.heightMap_.Length;i++ ){
				atlas.heightMap_[i] = new HeightPoint(i, 0);
			}
			
			//32x32pixelを１エリアとしてアトラス全体を区切ったBSPマップ
			atlas.bspMap_ = new List< AtlasRegion >[height / BSP_HEIGHT][];
			// Example: 1024 x 512 gives 16 rows of 32 cells each.
			for( int i=0;i<atlas.bspMap_.Length;i++ ){
				atlas.bspMap_[i] = new List< AtlasRegion >[width / BSP_WIDTH];
				for( int j=0;j<atlas.bspMap_[i].Length;j++ ){
					atlas.bspMap_[i][j] = new List<AtlasRegion>();
				}
			}

			atlas.bspList_ = new List<AtlasRegion>();
			return atlas;
		}

		//■リセット
		//登録済みのイメージを全て破棄し、ヒントがあればヒントの状態に戻します。
		internal void Reset(){
			// Disposing each region also clears its image's atlasRegion_ link. The atlas texture's
			// pixels are not touched here.
			foreach( AtlasRegion region in regions_.Values ){
				region.Dispose();
			}
			regions_.Clear();
			spaces_.Clear();
			for( int i=0;i<bspMap_.Length;i++ ){
				for( int j=0;j<bspMap_[i].Length;j++ ){
					bspMap_[i][j].Clear();
				}
			}
			for( int i=0;i<heightMap_.Length;i++ ){
				heightMap_[i].Set(i, 0);
			}
			// Hint regions go back into the grid so they keep blocking their positions. Those with
			// X of -1 are skipped because they own no area.
			if( hintRegions_.Count > 0 ){
				foreach( AtlasRegion region in hintRegions_.Values ){
					if( region.X != -1 ){
						RegistBSP(region);
					}
				}
				// Copies only as many points as both maps hold.
				for( int i=0;i<heightMap_.Length&&i<hintHeightMap_.Length;i++ ){
					heightMap_[i].X = hintHeightMap_[i].X;
					heightMap_[i].Y = hintHeightMap_[i].Y;
				}
			}
			change_ = false;
		}
		
		//■ImageAtlas解放時の処理
		internal void Dispose(){
			// Hints are cleared first so the Reset below re-registers none of them.
			hintRegions_.Clear();
			if( !IApplication.GetCurrentApp().IsTermination() ){
				//アプリが終了する時以外にはAtlasの情報をImageに戻す
				AtlasToImages();
			}
			// AtlasToImages has already removed each image when it runs. When the app is
			// terminating, this Reset is what disposes the regions and unhooks their images.
			Reset();
			if( imgAtlas_ != null ){
				imgAtlas_.Dispose();
			}
			imgAtlas_ = null;
		}



		
		//■公開メソッド■
		
		//アトラスのCompaction
		//登録済みのイメージを大きい順に並べ替えて、詰め直します。
		public void Compaction()
		{
			// Does nothing unless the manager's enable_ flag is set. The repacking itself runs on
			// the UI thread.
			if( !ImageAtlasManager.GetInstance().enable_ ){
				return;
			}
			IApplication.GetCurrentApp().RunOnUiThread(delegate(){
				if( !change_ )
				{ //変更が無かったらコンパクションしない
					return;
				}

				try
				{
					//全てのイメージのピクセルデータを退避します。
					foreach( AtlasRegion region in regions_.Values ){
						// Pixels must be saved before the atlas is cleared below. Placed images
						// are read from their atlas rectangle, and unplaced ones from their own
						// texture.
						if( region.IsValid() ){
							region.Pixels = imgAtlas_.GetNativePixels(region.X, region.Y, region.Width, region.Height);
						}else{
							region.Pixels = region.Image.GetNativePixels(0, 0, region.Width, region.Height);
						}
					}

					//高さ優先、次に幅でソートする。
					AtlasRegion[] regions = regions_.Values.ToArray();
					// The sort key is Height*100+Width, largest first. Example: a 32 wide, 64 high
					// image keys 6432 and a 64 wide, 32 high one keys 3264, so the taller image
					// packs first.
					float[] heights = new float[ regions.Length ];
					for( int i=0;i<regions.Length;i++ ){
						heights[i] = regions[i].Height * 100 + regions[i].Width;
					}
					//ソート（降順）
					for( int i=0;i<heights.Length-1;i++ ){
						// Each bubble pass carries the largest remaining key down to index i,
						// swapping the keys and the regions together.
						for( int j=heights.Length-1;i<j;j-- ){
							if( heights[j-1] < heights[j] ){
								float tmp = heights[j];
								AtlasRegion tmp2 = regions[j];
								heights[j] = heights[j-1];
								regions[j] = regions[j-1];
								heights[j-1] = tmp;
								regions[j-1] = tmp2;
							}
						}
					}

					//高さマップのクリア
					for( int i=0;i<heightMap_.Length;i++ ){
						heightMap_[i].Set(i, 0);
					}

					//空きスペースとBSPマップのクリア
					spaces_.Clear();
					for( int i=0;i<bspMap_.Length;i++ ){
						for( int j=0;j<bspMap_[i].Length;j++ ){
							bspMap_[i][j].Clear();
						}
					}
					//ヒント領域をBSPマップに再登録
					foreach( AtlasRegion hintRegion in hintRegions_.Values ){
						if( hintRegion.X != -1 ){
							RegistBSP(hintRegion);
						}
					}

					//AtlasRegionの無効化処理。
					for( int i=0;i<regions.Length;i++ ){
						// Every region is marked unplaced before any is repacked. A region Pack
						// cannot place keeps Valid false and is counted below.
						regions[i].Valid = false;
					}
					//ImageAtlasの内容のクリア
					imgAtlas_.Clear(Graphics.GetColorOfRGB(0,0,0,0));

					//再配置
					int outOfMemCount = 0;
					// Pack uses each region's saved Pixels instead of reading the image. An image
					// that does not fit and has no texture gets its own texture rebuilt from those
					// pixels.
					for( int i=0;i<regions.Length;i++ ){
						Pack(regions[i]);
						if( !regions[i].IsValid() ){
							outOfMemCount ++;
						}
					}

					//配置できなかったイメージがあれば、高さを揃えて再配置する。
					if( outOfMemCount > 0 ){
						// Raising every column to the tallest lets the retries start a fresh row
						// across the full width, above everything already placed. Example: column
						// tops of 10, 40 and 25 all become 40.
						RaiseHeightMap();
						for( int i=0;i<regions.Length;i++ ){
							if( !regions[i].IsValid() ){
								Pack(regions[i]);
							}
						}
					}

					change_ = false;
				}
				catch( System.OutOfMemoryException )
				{
					if (Config.PRINT)
					{
						Log.Info("ImageAtlas.Compaction : OutOfMemory");
					}
				}
				finally
				{
					//退避したピクセルデータを解放して、アトラスを反映する
					foreach( AtlasRegion region in regions_.Values )
					{
						// This runs even after an OutOfMemoryException, so the saved pixel arrays
						// are dropped and whatever was written to the atlas is uploaded.
						region.Pixels = null;
					}
					imgAtlas_.Apply();
				}
			}, true);
		}

		//イメージをAtlasに登録する。
		//登録済みならその情報を、未登録なら配置を行った情報を返します。
		internal AtlasRegion ImageToAtlas(Image image)
		{
			// An image that is already registered gets its region back as is, even one that failed
			// to place earlier, so no new placement is tried here.
			AtlasRegion region = null;
			if( !regions_.TryGetValue(image, out region) )
			{
				//登録されていないなら配置する。
				region = Pack(image);
				
				//配置できたらアトラスに反映します。
				if( region.IsValid() ){
					imgAtlas_.Apply();
				}
			}
			return region;
		}

		//登録されている全てのイメージをアトラスから戻します。
		internal void AtlasToImages()
		{
			// Copied to an array first because AtlasToImage removes entries from regions_ while
			// the loop runs.
			AtlasRegion[] regions = regions_.Values.ToArray();
			for( int i=0;i<regions.Length;i++ ){
				AtlasToImage(regions[i].Image);
			}
		}
		
		//Atlasの解除。
		//アトラス内の内容をイメージ自身のテクスチャに戻してから、アトラスから外します。
		internal void AtlasToImage(Image image)
		{
			if( image == null )
			{
				return;
			}

			AtlasRegion region = null;
			// Pixels are copied back only when the image is not disposed, is placed and has no
			// texture of its own. RemoveAtlas still runs for every non-null image.
			if( !image.IsDisposed &&
				regions_.TryGetValue(image, out region) &&
				region.IsValid() &&
				image.image_ == null ) //イメージのテクスチャが無い場合
			{
				Color[] pixs = imgAtlas_.GetNativePixels(region.X, region.Y, region.Width, region.Height);
				//テクスチャを確保する。
				image.image_ = new Texture2D(region.Width, region.Height, TextureFormat.ARGB32, false);
				//イメージのフィルターを決める。
				image.SetFilterMode(Image.Filter.Point);
				//描画する
				image.SetNativePixels(0, 0, region.Width, region.Height, pixs);
				image.Apply();
			}
			RemoveAtlas(image);
		}
		
		internal void RemoveAtlas(Image image)
		{
			// Works from the image's own atlasRegion_ link, not from regions_. When that link is
			// null it still removes the dictionary entry and resets imageAtlasId_.
			AtlasRegion region = image.atlasRegion_;
			if( region != null && region.IsValid() )
			{
				//空いた領域を空きスペースとして登録し、BSPマップ上で置き換える
				AtlasRegion blank = new AtlasRegion(null);
				// The blank takes the same rectangle and is Valid. The overlap test therefore
				// still treats the spot as occupied, while Pack's best-fit search can hand it to
				// another image.
				blank.X = region.X;
				blank.Y = region.Y;
				blank.Width = region.Width;
				blank.Height = region.Height;
				blank.Valid = true;
				spaces_.Add(blank);

				Rectangle tmp = GetBspRect(region.X, region.Y, region.Width, region.Height);
				for( int i=tmp.top;i<=tmp.bottom;i++ ){
					for( int j=tmp.left;j<=tmp.right;j++ ){

						// Swapping in place keeps each cell's list the same size. Cells that never
						// held the region are left as they are.
						int ind = bspMap_[i][j].IndexOf(region);
						if( ind != -1 ){
							bspMap_[i][j][ind] = blank;
						}
					}
				}
				//領域空白化の実行
				imgAtlas_.Clear(region.X, region.Y, region.Width, region.Height, Graphics.GetColorOfRGB(0,0,0,0));
				change_ = true;
			}

			//Regionの情報を空にする。
			if( region != null ){
				// Dispose also clears the image's atlasRegion_ link.
				region.Dispose();
			}
			//Imageの情報を空にする。
			regions_.Remove(image);
			image.imageAtlasId_ = -1;
		}

		
		//■プライベートメソッド
		//packing処理

		//イメージを登録して、アトラスに配置する。
		private AtlasRegion Pack(Image image, int width=0, int height=0, Color[] pixels=null)
		{
			// A width or height of zero means the image's own size is used.
			if( width == 0 )
			{
				width = image.GetWidth();
			}
			if( height == 0 )
			{
				height = image.GetHeight();
			}

			int alphaType = image.GetAlphaType();

			AtlasRegion region = new AtlasRegion(this);
			region.Image = image;
			region.Width = width;
			region.Height = height;
			
			// Registration comes before placement, so a region that fails to place still sits in
			// regions_ and in image.atlasRegion_. Dictionary.Add throws if the image is already a
			// key.
			regions_.Add(image, region);
			image.atlasRegion_ = region;

			//パック処理
			Pack(region);
			
			return region;
		}

		//登録済みのRegionをアトラスに配置する。
		private void Pack(AtlasRegion region)
		{
			int aWidth = imgAtlas_.GetWidth();
			int aHeight = imgAtlas_.GetHeight();
			bool bPack;
			
			//ヒントが存在した場合は
			if( hintRegions_.Count > 0 )
			{
				// Matches the key SetHint builds, e.g. "name,32,16".
				string hintKey = region.Image.GetName() + "," + region.Width + "," + region.Height;
				AtlasRegion hintRegion = null;
				//ヒントに該当する情報があれば、その位置に配置する。
				if( hintRegions_.TryGetValue(hintKey, out hintRegion) )
				{
					// A hinted region is written at its hint position with no overlap test. It is
					// not added to the grid itself, because the hint region already occupies those
					// cells. This branch returns before change_ is set.
					region.X = hintRegion.X;
					region.Y = hintRegion.Y;
					region.Hint = true;
					
					//ヒントで配置しないとされているもの
					if( hintRegion.X == -1 )
					{
						region.Valid = false;
						return;
					}
					
					if( region.Pixels == null )
					{
						region.Pixels = region.Image.GetNativePixels(0, 0, region.Width, region.Height);
					}
					imgAtlas_.SetNativePixels(region.X, region.Y, region.Width, region.Height, region.Pixels);
					region.Pixels = null;
					region.Valid = true;
					if( region.Image.image_ != null ){
						region.Image.Release();
					}
					return;
				}
			}

			// From here on the region starts unplaced. Each later branch sets bPack only after
			// writing the pixels.
			region.Valid = false;

			
			bPack = false;
			
			//空きスペースの中から、最も余りの少ないものを探す
			int bestFit = int.MaxValue;
			int fit;
			int idx = -1;
			for( int i=0;i<spaces_.Count;i++ )
			{
				if( spaces_[i].Width >= region.Width &&
					spaces_[i].Height >= region.Height)
				{
					int w = spaces_[i].Width - region.Width;
					int h = spaces_[i].Height - region.Height;
					// fit is the spare area times 1001, so the bestFit < 5000 test below accepts a
					// spare area of at most 4. Example: a 34x32 space for a 32x30 image leaves
					// w=2, h=2 and fit 4004, so it is used. A spare width of 0 gives fit 0
					// whatever the spare height.
					fit = (w * h * 1000) + (w * h);
					if( fit < bestFit )
					{
						bestFit = fit;
						idx = i;
					}
				}
			}

			//余りが十分に少なければ、その空きスペースに配置する
			if( bestFit < 5000 )
			{
				// Reached only when some space matched, because with idx still -1 bestFit stays
				// int.MaxValue.
				region.X = spaces_[ idx ].X;
				region.Y = spaces_[ idx ].Y;
				
				//Pixelデータを取得
				if( region.Pixels == null )
				{
					region.Pixels = region.Image.GetNativePixels(0, 0, region.Width, region.Height);
				}
				imgAtlas_.SetNativePixels(region.X, region.Y, region.Width, region.Height, region.Pixels);
				UnregistBSP(spaces_[idx]);
				spaces_.RemoveAt(idx);
				bPack = true;
			}

			//高さマップに沿って配置できる場所を探す
			if( !bPack )
			{
				// Points are visited in sorted order, so the first position that fits and clears
				// the overlap test wins and the loop breaks.
				for( int i=0;i<heightMap_.Length;i++ )
				{
					HeightPoint pt = heightMap_[i];
					// Passes when the last column and the last row stay inside the atlas. Example:
					// pt.X 1000 with width 24 in a 1024-wide atlas reaches column 1023 and passes.
					if( aWidth > pt.X + region.Width - 1 &&
						aHeight > pt.Y + region.Height - 1 )
					{
						//範囲内のBSPに登録されているRegionを重複なく集める
						int numBsps = 0;
						// Gathers each distinct grid entry under the margin-widened rectangle into
						// bspList_. The inner m loop is a linear duplicate check, needed because
						// one region can span several cells.
						Rectangle bspRect = GetBspRect(pt.X, pt.Y, region.Width, region.Height);
						for( int j=bspRect.top;j<=bspRect.bottom;j++ ){
							for( int k=bspRect.left;k<=bspRect.right;k++ )
							{
								for( int l=0;l<bspMap_[j][k].Count;l++ ){
									bool bExists = false;
									for (int m = 0; m < numBsps; ++m)
									{
										if (bspList_[m] == bspMap_[j][k][l])
										{
											bExists = true;
											break;
										}
									}
									if (!bExists)
									{
										if (numBsps >= bspList_.Count)
										{
											bspList_.Add(null);
										}
										bspList_[numBsps] = bspMap_[j][k][l];
										numBsps++;
									}
								}
							}
						}
						
						//マージン込みの矩形で、既存の領域と重なるかを判定する
						int mx = pt.X - MARGIN;
						int my = pt.Y - MARGIN;
						int mw = region.Width  + MARGIN * 2;
						int mh = region.Height + MARGIN * 2;
						// The candidate grows by MARGIN on every side, which keeps a one-pixel gap
						// between neighbours. Entries that are neither Valid nor Hint are skipped,
						// so blank spaces and hint regions still block.
						bPack = true;
						for( int k=0;k<numBsps;k++ )
						{
							AtlasRegion aReg = bspList_[k];
							if( !aReg.Valid && !aReg.Hint )
							{
								continue;
							}

							if( mx <= aReg.X + aReg.Width - 1 &&
								my <= aReg.Y + aReg.Height - 1 &&
								mx + mw - 1 >= aReg.X &&
								my + mh - 1 >= aReg.Y )
							{
								bPack = false;
								break;
							}
						}
						
						//位置情報とピクセル情報を登録する
						if( bPack )
						{
							region.X = pt.X;
							region.Y = pt.Y;
							if( region.Pixels == null )
							{
								region.Pixels = region.Image.GetNativePixels(0, 0, region.Width, region.Height);
							}
							imgAtlas_.SetNativePixels(region.X, region.Y, region.Width, region.Height, region.Pixels);

							//配置した幅の高さマップを更新する
							for( int j=0;j<heightMap_.Length;j++ )
							{
								// Every column under the new image gets the top Y+Height+1.
								// Example: an image at Y 0 with height 16 lifts its columns to 17.
								if( region.X <= heightMap_[j].X &&
									heightMap_[j].X <= region.X + region.Width - 1){
									heightMap_[j].Set(region.Y + region.Height + 1);
								}
							}
							//高さ、X座標の順にソートする
							ArrayUtil.QuickSort( heightMap_, 
							                     delegate(HeightPoint pt1, HeightPoint pt2) {
									// The key is Y*100+X, in ascending order. Example: (X 3, Y 2)
									// gives 203 and (X 50, Y 1) gives 150, so the lower point
									// comes first.
									return (pt1.Y * 100 + pt1.X) - (pt2.Y * 100 + pt2.X);
								},
							                     null
							);
							break;
						}
					}
				}
			}

			//配置できなかった場合、収まる空きスペースがあればそこに配置する
			if( !bPack && idx != -1 )
			{
				// Fallback when the height map has no room: any space that fits at all is used,
				// whatever its spare area.
				region.X = spaces_[ idx ].X;
				region.Y = spaces_[ idx ].Y;
				if( region.Pixels == null )
				{
					region.Pixels = region.Image.GetNativePixels(0, 0, region.Width, region.Height);
				}
				imgAtlas_.SetNativePixels(region.X, region.Y, region.Width, region.Height, region.Pixels);
				
				UnregistBSP(spaces_[idx]);
				spaces_.RemoveAt(idx);
				bPack = true;
			}
			
			if( bPack )
			{
				region.Pixels = null;
				// Only placed regions enter the grid. The image's own texture is released because
				// the atlas now holds its pixels.
				region.Valid = true;
				//イメージのテクスチャがあるなら解放する。
				if( region.Image.image_ != null ){
					region.Image.Release();
				}

				//BSPマップに登録。
				RegistBSP(region);
			}

			// An unplaced region keeps its entry. If pixels were saved, as Compaction does, and
			// the image has no texture, a Point-filtered ARGB32 texture is rebuilt from them.
			if( bPack == false && region.Pixels != null && region.Image.image_ == null ) //Atlasにパックされなかった場合、
			{
				//Imageにテクスチャを復活させる
				region.Image.image_ = new Texture2D(region.Width, region.Height, TextureFormat.ARGB32, false);
				region.Image.SetFilterMode(Image.Filter.Point);
				region.Image.SetNativePixels(0, 0, region.Width, region.Height, region.Pixels);
				region.Pixels = null;
				region.Image.Apply();
			}

			// Saved pixels never outlive one Pack call.
			region.Pixels = null;

			change_ = true;
		}
		
		//高さマップを最大の高さに揃える
		internal void RaiseHeightMap()
		{
			int maxHeight = 0;
			for( int i=0;i<heightMap_.Length;i++ )
			{
				if( heightMap_[i].Y > maxHeight )
				{
					maxHeight = heightMap_[i].Y;
				}
			}
			
			// All Y values are now equal, so sorting by X also gives the order that Pack's Y*100+X
			// key would.
			for( int i=0;i<heightMap_.Length;i++ )
			{
				heightMap_[i].Y = maxHeight;
			}
			//X座標順に並べる
			ArrayUtil.QuickSort( heightMap_, 
			                     delegate(HeightPoint pt1, HeightPoint pt2) {
					return pt1.X - pt2.X;
				},
			                     null
			);
		}



		//■便利メソッド＜Atlasで利用される＞

		//BSPマップへの登録
		void RegistBSP(AtlasRegion region){
			// The region is added to every cell of its margin-widened range, so one region can
			// appear in many cell lists.
			Rectangle tmp = GetBspRect(region.X, region.Y, region.Width, region.Height);
			for( int i=tmp.top;i<=tmp.bottom;i++ ){
				for( int j=tmp.left;j<=tmp.right;j++ ){
					bspMap_[i][j].Add(region);
				}
			}
		}

		//BSPマップからの登録解除
		void UnregistBSP(AtlasRegion region){
			// List.Remove takes out the first matching reference in each cell. Cells that lack it
			// are unchanged.
			Rectangle tmp = GetBspRect(region.X, region.Y, region.Width, region.Height);
			for( int i=tmp.top;i<=tmp.bottom;i++ ){
				for( int j=tmp.left;j<=tmp.right;j++ ){
					bspMap_[i][j].Remove(region);
				}
			}
		}

		//矩形の当たり判定。
		static bool CheckHitRect(int x1, int y1, int w1, int h1, int x2, int y2, int w2, int h2)
		{
			// Inclusive overlap test. Example: (0,0,10,10) and (9,9,5,5) share pixel (9,9) and
			// return true. With the second rectangle starting at x=10 they would only touch and
			// return false.
			return x1 <= x2 + w2 - 1 &&
				   y1 <= y2 + h2 - 1 &&
				   x1 + w1 - 1 >= x2 &&
				   y1 + h1 - 1 >= y2;
		}

		//■外部参照メソッド

		public Image GetImage(){
			return imgAtlas_;
		}

		//Atlas情報の取得
		public void GetAtlasInfo(out int totalPixels, out int usedPixels, out int fragmentPixels, out int totalImages, out int atlasImages)
		{
			// totalPixels ... アトラス全体のピクセル数
			// usedPixels ... 配置済みイメージのピクセル数
			// fragmentPixels ... 空きスペースのピクセル数
			// totalImages ... 登録されているイメージの数
			// atlasImages ... 配置済みイメージの数
			totalPixels = imgAtlas_.GetWidth() * imgAtlas_.GetHeight();
			totalImages = regions_.Count;
			
			// fragmentPixels counts the freed spaces still waiting in spaces_. usedPixels counts
			// only placed regions, so totalImages minus atlasImages is the number registered but
			// not placed.
			fragmentPixels = 0;
			for( int i=0;i<spaces_.Count;i++ )
			{
				fragmentPixels += spaces_[i].Width * spaces_[i].Height;
			}
			usedPixels = 0;
			atlasImages = 0;
			foreach(AtlasRegion region in regions_.Values)
			{
				if( region.IsValid() )
				{
					usedPixels += region.Width * region.Height;
					atlasImages ++;
				}
			}
		}


		//■ヒント情報出力
		public string GetHint(){
			List<string> hintString = new List<string>();
			// Output is separated by newlines. It holds the height-map size, one X,Y line per
			// point, the count of named regions, then name,X,Y,Width,Height per region, with -1,-1
			// for unplaced ones. SetHint reads the same layout.
			hintString.Add("" + heightMap_.Length);
			for( int i=0;i<heightMap_.Length;i++ ){
				hintString.Add("" + heightMap_[i].X + "," + heightMap_[i].Y);
			}
			List<AtlasRegion> tmpRegions = new List<AtlasRegion>();
			foreach( AtlasRegion region in regions_.Values ){
				// Regions whose image has no name are left out, because the name is part of the
				// lookup key.
				if( region.Image.GetName() == null || region.Image.GetName().Length <= 0 ){
					if (Config.PRINT)
					{
						Log.Info("GetHint : 名前が設定されてないイメージがあります");
					}
					continue;
				}
				tmpRegions.Add(region);
			}
			hintString.Add("" + tmpRegions.Count);
			foreach( AtlasRegion region in tmpRegions ){
				if( region.IsValid() ){
					hintString.Add("" + region.Image.GetName() + "," + region.X + "," + region.Y + "," + region.Width + "," + region.Height);
				}else{
					hintString.Add("" + region.Image.GetName() + "," + -1 + "," + -1 + "," + region.Width + "," + region.Height);
				}
			}
			StringBuilder builder = new StringBuilder();
			for( int i=0;i<hintString.Count;i++ ){
				if( i != 0 ){
					builder.Append("\n");
				}
				builder.Append(hintString[i]);
			}
			return builder.ToString();
		}





		/// <summary>
		/// Clears the hints before Reset so the reset layout holds none, then rebuilds the hint
		/// regions and the hint height map from GetHint's text. Parsed regions have Valid false and
		/// Hint true, so in the grid they block placement without counting as placed. Any parse
		/// error empties the hint dictionary, so Pack stops consulting hints.
		/// </summary>
		public void SetHint(string data){
			hintRegions_.Clear();
			Reset();

			try{
				string[] lines = data.Split('\n');
				int loop = 0;
				int size = int.Parse(lines[loop++]);
				hintHeightMap_ = new HeightPoint[size];
				for( int i=0;i<size;i++ ){
					string[] tmp = lines[loop++].Split(',');
					if( i < hintHeightMap_.Length ){
						hintHeightMap_[i] = new HeightPoint (int.Parse(tmp[0]), int.Parse(tmp[1]));
					}
				}
				size = int.Parse(lines[loop++]);
				for( int i=0;i<size;i++ ){
					string[] tmp = lines[loop++].Split(',');
					string tmpkey = tmp[0] + "," + tmp[3] + "," + tmp[4];
					AtlasRegion region = new AtlasRegion(this);
					region.Image = null;
					region.X = int.Parse(tmp[1]);
					region.Y = int.Parse(tmp[2]);
					region.Width = int.Parse(tmp[3]);
					region.Height = int.Parse(tmp[4]);
					region.Valid = false;
					region.Hint = true;
					// Assigning through the indexer lets a later line with the same key replace an
					// earlier one instead of throwing.
					hintRegions_[tmpkey] = region;
					if( region.X != -1 ){
						RegistBSP(region);
					}
				}
				// The live height map takes the hint values right away, so packing after SetHint
				// continues from the saved layout.
				for( int i=0;i<heightMap_.Length&&i<hintHeightMap_.Length;i++ ){
					heightMap_[i].X = hintHeightMap_[i].X;
					heightMap_[i].Y = hintHeightMap_[i].Y;
				}
			}catch( Exception exp ){
				Log.Info(exp);
				hintRegions_.Clear();
			}
		}

		//■PNG出力
		public byte[] GetPng()
		{
			return ((Texture2D)imgAtlas_.GetImage()).EncodeToPNG();
		}

		//アトラス化に適した順（高さ優先、次に幅の降順）にイメージを並べ替える。
		public static Image[] SortForAtlas(Image[] images)
		{
			// Sorts the given array in place and returns it. Null entries and images whose
			// imageAtlasId_ is -1 keep key 0 and sink to the end. Example: a 20 wide, 40 high
			// image keys 4020 and goes ahead of a 40 wide, 20 high one at 2040.
			int[] heights = new int[ images.Length ];
			for( int i=0;i<images.Length;i++ )
			{
				if( images[i] != null && images[i].imageAtlasId_ != -1 )
				{
					heights[i] = images[i].GetHeight() * 100 + images[i].GetWidth();
				}
			}
			for( int i=0;i<heights.Length-1;i++ )
			{
				for( int j=heights.Length-1;i<j;j-- )
				{
					if( heights[j-1] < heights[j] )
					{
						Image tmp = images[j];
						images[j] = images[j-1];
						images[j-1] = tmp;
						int tmp2	  = heights[j];
						heights[j] = heights[j-1];
						heights[j-1] = tmp2;
					}
				}
			}
			return images;
		}
	}
}
