namespace bririlin.unity.surface
{
	/// <summary>
	/// タッチで操作する値を読み書きするクラス(フォームやウィンドウ)のインターフェースです.
	/// </summary>
	public interface TouchValueAccessor
	{
		/// <param name="type"> 値の種類(上位16ビット) </param>
		/// <param name="index"> 値の番号 </param>
		/// <returns> 値を返します. </returns>
		int GetTouchValue(int type, int index);

		/// <summary>
		/// タッチで決まった値を設定します.
		/// </summary>
		/// <param name="type"> 値の種類(上位16ビット) </param>
		/// <param name="value"> 値 </param>
		void SetTouchValue(int type, int value);
	}
}
