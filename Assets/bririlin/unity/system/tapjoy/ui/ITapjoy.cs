namespace bririlin.unity.system.tapjoy.ui
{
	/// <summary>
	/// タップジョイ（オファーウォール）の窓口です。シーンの"Main"オブジェクトに付けておきます。
	/// </summary>
	public interface ITapjoy
	{
		/// <summary>
		/// ポイント残高の問い合わせを行います。
		/// </summary>
		void CallBalance();
	}
}
