using System.Collections.Generic;

namespace bririlin.unity.plugin
{
	/// <summary>
	/// コンテナアプリから呼ばれるゲームのプラグイン
	/// </summary>
	public interface IContainerPlugin
	{
		/// <summary>
		/// 指定した名前のプレイデータを返す (セーブが無ければ null)
		/// </summary>
		Dictionary<string, object> GetGamePlayData(params string[] args);
	}
}
