using UnityEngine;

namespace bririlin.unity.ui
{
	/// <summary>
	/// エンジンと現在のアプリケーション(IApplication)をつなぐMonoBehaviourです.<br/>
	/// シーンのゲームオブジェクトに付けると、エンジンが毎フレーム呼び出すメッセージで
	/// アプリケーションのフレーム処理と描画を行います. エンジンはフォームマネージャの目標フレームレートでフレームを呼び出します.
	/// </summary>
	public class ApplicationBehaviour : MonoBehaviour
	{
		/// <summary>
		/// 毎フレーム: UIスレッドの処理、入力、フォームの更新.
		/// </summary>
		public void Update()
		{
			IApplication app = IApplication.GetCurrentApp();
			if (app != null)
			{
				app.Frame();
			}
		}

		/// <summary>
		/// 描画(1フレームに1回だけ行います).
		/// </summary>
		public void OnGUI()
		{
			IApplication app = IApplication.GetCurrentApp();
			if (app != null)
			{
				app.Paint();
			}
		}

		/// <summary>
		/// カメラの描画後: まだ描画していないフレームなら描画します.
		/// </summary>
		public void OnPostRender()
		{
			OnGUI();
		}

		/// <summary>
		/// アプリケーションの中断と再開.
		/// </summary>
		public void OnApplicationPause(bool pause)
		{
			IApplication app = IApplication.GetCurrentApp();
			if (app != null)
			{
				app.PostEvent(new AppEvent(pause ? AppEventType.Suspend : AppEventType.Resume));
			}
		}

		/// <summary>
		/// エンジンの終了.
		/// </summary>
		public void OnApplicationQuit()
		{
			IApplication app = IApplication.GetCurrentApp();
			if (app != null)
			{
				app.Terminate();
			}
		}
	}
}
