/*
 * Calls a static Java method on the UI thread, which returns a Java object that runs the work
 * asynchronously, then polls that object on the UI thread until it stops and returns its string
 * result. Outside APPLI_TYPE 2, or in the editor, no Java call is made and null is returned.
 */
using bririlin.unity.ui;
using bririlin.common.cfg;
using UnityEngine;
namespace bririlin.unity.native.util {
	public static class AsyncThread
	{
		public static string CallStatic(AndroidJavaClass javaClass, string methodName, params object[] args)
		{
			AndroidJavaObject asyncThread = (AndroidJavaObject)IApplication.GetCurrentApp().RunOnUiThread(
				delegate() {
					// メインスレッド以外からアクセスするとエラーになる場合、Javaの呼び出しはメインスレッドに変更する
					// ただし、メインスレッドからの停止待ちとならないよう、非同期切り分け用のクラスをインスタンス化して返す（非同期で処理が走る）
					if( Config.APPLI_TYPE == 2 && !Config.UNITY_EDITOR ) {
						AndroidJavaClass cls = javaClass;
						return cls.CallStatic<AndroidJavaObject>(methodName, args);
					} else {
						return null;
					}
				}, true);
			// A null here means the call was skipped or returned no object, so no polling happens.
			if(asyncThread == null) {
				return null;
			}
			string ret = null;
			// スレッド停止待ち
			while((bool)IApplication.GetCurrentApp().RunOnUiThread(
				delegate() {
					bool running = false;
					if( Config.APPLI_TYPE == 2 && !Config.UNITY_EDITOR ) {
						// 終了しているか確認
						running = asyncThread.Call<bool>("isRunning");
						// ret is set only on the poll that sees the job stopped, so the loop exits
						// with the result already captured.
						if (!running) {
							// 停止しているならオブジェクト取得
							ret = asyncThread.Call<string>("getResult");
						}
					}
					return running;
				}
				, true))
				;
			return ret;
		}
	}
}
