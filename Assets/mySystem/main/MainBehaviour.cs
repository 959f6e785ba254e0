using bririlin.unity.ui;

namespace mySystem.main
{
	/// <summary>
	/// シーンの"Main"オブジェクトに付けるゲームの起動スクリプトです.<br/>
	/// 生成時にゲームのアプリケーション(Main)を作り、フレーム処理と描画はフレームワークのMonoBehaviourが行います.
	/// 同じオブジェクトにタップジョイ(MyTapjoy)も付けておきます.
	/// </summary>
	public class MainBehaviour : ApplicationBehaviour
	{
		public void Awake()
		{
			if (Main.GetInstance() == null)
			{
				new Main();
			}
		}

		/// <summary>
		/// フレームの後処理: タイトルの結果、ジングル.
		/// </summary>
		public void LateUpdate()
		{
			Main app = Main.GetInstance();
			if (app != null)
			{
				app.LateUpdate();
			}
		}
	}
}
