using mySystem.lib.geom;
namespace mySystem.lib.graphics
{
    public class MySprite
    {
        /// <summary>
        /// X座標
        /// </summary>
        public int x;
        /// <summary>
        /// Y座標
        /// </summary>
        public int y;
        /// <summary>
        /// X左上の相対座標
        /// </summary>
        public int offx;
        /// <summary>
        /// Y左上の相対座標
        /// </summary>
        public int offy;
        /// <summary>
        /// 貼り付けるイメージの左上X座標
        /// </summary>
        public int u;
        /// <summary>
        /// 貼り付けるイメージの左上Y座標
        /// </summary>
        public int v;
        /// <summary>
        /// 貼り付けるイメージの横幅
        /// </summary>
        public int w;
        /// <summary>
        /// 貼り付けるイメージの縦幅
        /// </summary>
        public int h;
        /// <summary>
        /// 貼り付けるイメージの画像番号
        /// </summary>
        public int imageID;
        /// <summary>
        /// アニメーション番号
        /// </summary>
        public int animeID;
        /// <summary>
        /// アニメーションの状態(フレーム番号)
        /// </summary>
        public int animeState;
        /// <summary>
        /// 表示フラグ
        /// </summary>
        public bool drawFlag = true;
        public MySprite()
        {
            x = 0;
            y = 0;
            u = 0;
            v = 0;
            w = 0;
            h = 0;
            drawFlag = true;
            imageID = -1;
            animeID = -1;
        }
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="imageID">画像番号</param>
        /// <param name="animeID">アニメーション番号</param>
        /// <param name="x">X座標</param>
        /// <param name="y">Y座標</param>
        /// <param name="u">参照するx座標</param>
        /// <param name="v">参照するy座標</param>
        /// <param name="w">参照する横サイズ</param>
        /// <param name="h">参照する縦サイズ</param>
        public MySprite(int imageID, int animeID, int x, int y, int u, int v, int w, int h)
        {
            this.x = x;
            this.y = y;
            this.u = u;
            this.v = v;
            this.w = w;
            this.h = h;
            this.drawFlag = true;
            this.imageID = imageID;
            this.animeID = animeID;
        }
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="imageID">画像番号</param>
        /// <param name="x">X座標</param>
        /// <param name="y">Y座標</param>
        /// <param name="u">参照するx座標</param>
        /// <param name="v">参照するy座標</param>
        /// <param name="w">参照する横サイズ</param>
        /// <param name="h">参照する縦サイズ</param>
        public MySprite(int imageID, int x, int y, int u, int v, int w, int h)
        {
            this.x = x;
            this.y = y;
            this.u = u;
            this.v = v;
            this.w = w;
            this.h = h;
            this.drawFlag = true;
            this.imageID = imageID;
            this.animeID = -1;
        }
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="x">X座標</param>
        /// <param name="y">Y座標</param>
        /// <param name="u">参照するx座標</param>
        /// <param name="v">参照するy座標</param>
        /// <param name="w">参照する横サイズ</param>
        /// <param name="h">参照する縦サイズ</param>
        public MySprite(int x, int y, int u, int v, int w, int h)
        {
            this.x = x;
            this.y = y;
            this.u = u;
            this.v = v;
            this.w = w;
            this.h = h;
            this.drawFlag = true;
            this.imageID = -1;
            this.animeID = -1;
        }
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="v">MySpriteクラス</param>
        public MySprite(MySprite v)
        {
            this.x = v.x;
            this.y = v.y;
            this.offx = v.offx;
            this.offy = v.offy;
            this.u = v.u;
            this.v = v.v;
            this.w = v.w;
            this.h = v.h;
            this.drawFlag = v.drawFlag;
            this.imageID = v.imageID;
            this.animeID = v.animeID;
            this.animeState = v.animeState;
        }
        /// <summary>
        /// MySpriteクラスのコピー
        /// </summary>
        /// <param name="v">MySpriteクラス</param>
        public void Copy(MySprite v)
        {
            this.x = v.x;
            this.y = v.y;
            this.offx = v.offx;
            this.offy = v.offy;
            this.u = v.u;
            this.v = v.v;
            this.w = v.w;
            this.h = v.h;
            this.drawFlag = v.drawFlag;
            this.imageID = v.imageID;
            this.animeID = v.animeID;
            this.animeState = v.animeState;
        }
        /// <summary>
        /// Spriteの中心座標を取得
        /// </summary>
        public Vector2D GetCenter()
        {
            return new Vector2D() { x = x + (w / 2), y = y + (h / 2) };
        }
    }
}
