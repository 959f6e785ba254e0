using System;

using bririlin.unity.ui;

using java.io;
using java.lang;

using mySystem.io;

using Random = java.util.JRandom;
using bririlin.unity.util;
namespace mySystem.resource
{
    /// <summary>
    /// イメージマネージャー
    /// </summary>
    public class ImageManager : ResourceManager
    {
        private String[] fileName_;

        public ImageManager(JarInflater jar) : base(null, null, null, null, null, null, null)
        {
            _Init(jar);
            _init();
            base.Load(jar, 3);
        }
        /// <summary>
        /// cs用初期化
        /// </summary>
        /// <param name="jar"></param>
        private void _Init(JarInflater jar)
        {
            String[] temp = MyConnection.LoadStringArray(jar, "img.inf", "\n");
            fileName_ = new string[temp.Length];
            for (int i = 0; i < fileName_.Length; i++)
            {
                fileName_[i] = JString.New(temp[i]);
            }
        }
        /// <summary>
        /// 指定した一つの画像を取得
        /// </summary>
        /// <param name="index">取得したい画像の番号</param>
        /// <returns>指定した画像</returns>
        public Image GetImg(int index)
        {
            return img[index];
        }
        /// <summary>
        /// 全画像情報を取得
        /// </summary>
        /// <returns>全画像情報</returns>
        public Image[] GetImg()
        {
            return img;
        }
        /// <summary>
        /// 読み込んだ画像数を取得
        /// </summary>
        /// <returns>読み込んだ画像数</returns>
        public int GetImgLength()
        {
            return img.Length;
        }
        /// <summary>
        /// 読み込んだ画像名を取得
        /// </summary>
        /// <returns>読み込んだ画像名</returns>
        public String[] GetNames()
        {
            return fileName_;
        }
        /// <summary>
        /// 指定した画像の名前を取得
        /// </summary>
        /// <param name="index">取得する画像名の場所</param>
        /// <returns>指定した画像の名前</returns>
        public String GetName(int index)
        {
            return fileName_[index];
        }
        /// <summary>
        /// 指定した画像の横幅を取得
        /// </summary>
        /// <param name="index">取得する画像の場所</param>
        /// <returns>指定した画像の横幅</returns>
        public int GetWidth(int index)
        {
            return img[index].GetWidth();
        }
        /// <summary>
        /// 指定した画像の縦幅を取得
        /// </summary>
        /// <param name="index">取得する画像の場所</param>
        /// <returns>指定した画像の縦幅</returns>
        public int GetHeight(int index)
        {
            return img[index].GetHeight();
        }
        /// <summary>
        /// イメージを読み込みます。
        /// </summary>
        /// <param name="stream">イメージストリーム</param>
        /// <returns>読み込んだイメージ</returns>
        public static Image LoadImage(InputStream stream)
        {
            return Image.Load(stream);
        }
        /// <summary>
        /// イメージを読み込みます。
        /// </summary>
        /// <param name="data">イメージデータ</param>
        /// <returns>読み込んだイメージ</returns>
        public static Image LoadImage(byte[] data)
        {
            return Image.Load(data);
        }
    }
}
