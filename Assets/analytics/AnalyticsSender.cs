/*
 * Builds Google Analytics collect URLs and sends them over HTTP, mainly to report the app's
 * install referrer. OnReceiveReferrer sends a referrer on a background thread and stores it in
 * PlayerPrefs if sending fails. RetrySendInstallReferrer later resends the stored value and
 * deletes it only after a successful send.
 */
namespace analytics {
	using System;
	using UnityEngine;

	using bririlin.unity.io;
	using bririlin.unity.util;
	using bririlin.unity.ui;

	public class AnalyticsSender {
		/// <summary>
		/// Indexed by (int)HitType, so the order here must match the enum's declaration order.
		/// </summary>
		private static readonly string[] HIT_TYPES = {
			"pageview",
			"screenview",
			"event",
			"transaction",
			"item",
			"social",
			"exception",
			"timing"
		};
		private const string INSTALL_REFERRER_KEY = "_InstallReferrer";
		
		public enum HitType {
			PageView,
			ScreenView,
			Event,
			Transaction,
			Item,
			Social,
			Exception,
			Timing
		}

		public delegate void OnSendInstallReferrerCompleted(bool successful);

		/// <summary>
		/// A null param drops the whole pair from the URL; query supplies its own leading "&amp;".
		/// </summary>
		public static string MakeQuery(string query, string param) {
			if (param == null) return string.Empty;
			return query + "=" + param;
		}
		public static string MakeQuery(string query, int param) {
			return MakeQuery(query, string.Empty + param);
		}
		public static string Encode(string url) {
			return Uri.EscapeDataString(url);
		}

		private static string MakeClientId() {
			return Guid.NewGuid().ToString();
		}

		private static string GetApplicationName() {
			string n = IApplication.GetCurrentApp().GetPackageName();
			// "com.foo.bar" gives "bar"; with no dot, LastIndexOf returns -1, so the whole name is
			// kept.
			return n.Substring(n.LastIndexOf(".")+1);
		}

		/// <summary>
		/// Extra params are appended verbatim, so callers pass ready-made "&amp;key=value" pieces.
		/// Each call creates a new client id. Returns false only when Http.Connect throws.
		/// </summary>
		public static bool SendData(HitType hitType, string id, params string[] param) {
			string query =
					"https://ssl.google-analytics.com/" +
					"collect?" +
					MakeQuery("&v", "1") +
					MakeQuery("&tid", id) +
					MakeQuery("&cid", MakeClientId()) +
					MakeQuery("&t", HIT_TYPES[(int)hitType]) +
					MakeQuery("&dl", Encode("http://game-park.example")) +
					MakeQuery("&an", GetApplicationName());
			foreach (string p in param) query += p;
			// Seeded from the clock, so two calls reading the same time append the same number.
			query += MakeQuery("&z",  new System.Random((int)ClockTime.GetTime()).Next());
			
			try {
				Http.Connect(query, null, false);
			} catch (Exception e) {
				Log.Println("AnalyticsSender.SendData: データの送信に失敗しました。");
				Log.Info(e);
				return false;
			}
			return true;
		}

		public static bool SendReferrer(string referrer) {
			if (referrer == null) {
				referrer = string.Empty;
				Log.Println("AnalyticsSender.SendReferrer: referrer is null.");
			}

			IApplication app = IApplication.GetCurrentApp();
			string packageName = app.GetPackageName();
			// The path is escaped as a whole, so its slashes are sent percent-encoded.
			return SendData(HitType.PageView, "UA-XXXXXXXX-1", MakeQuery("&dp", Encode("/"+packageName+"/referrer/" + referrer)));
		}
		private static void SaveInstallReferrer(string referrer) {
			IApplication.GetCurrentApp().RunOnUiThread(delegate(){
				try {
					PlayerPrefs.SetString(INSTALL_REFERRER_KEY, referrer);
					PlayerPrefs.Save();
				} catch (Exception e) {
					Log.Println("AnalyticsSender.SaveInstallReferrer: リファラの保存に失敗しました。");
					Log.Info(e);
				}
			}, true);
		}
		private static string LoadInstallReferrer() {
			return (string)IApplication.GetCurrentApp().RunOnUiThread(delegate() {
				try {
					// Unity returns an empty string for a missing key, which the retry treats like
					// null, meaning nothing is pending.
					return PlayerPrefs.GetString(INSTALL_REFERRER_KEY);
				} catch (Exception e) {
					Log.Println("AnalyticsSender.LoadInstallReferrer: リファラの読み込みに失敗しました。");
					Log.Info(e);
					return null;
				}
			}, true);
		}
		private static void DeleteInstallReferrer() {
			IApplication.GetCurrentApp().RunOnUiThread(delegate(){
				try {
					PlayerPrefs.DeleteKey(INSTALL_REFERRER_KEY);
					PlayerPrefs.Save();
				} catch (Exception e) {
					Log.Info(e);
				}
			}, true);
		}
		
		public static bool RetrySendInstallReferrer() {
			string referrer = LoadInstallReferrer();
			if (string.IsNullOrEmpty(referrer)) {
				return true;
			}
			
			bool result = SendReferrer(referrer);
			if (result) {
				// Deleting only after success keeps the referrer for the next retry.
				DeleteInstallReferrer();
			}
			return result;
		}
		public static void RetrySendInstallReferrerAsync(OnSendInstallReferrerCompleted method=null) {
			new java.lang.JThread(delegate() {
				bool result = RetrySendInstallReferrer();
				if (method != null) {
					// The callback runs on the background thread.
					method(result);
				}
			}).Start();
		}

		public static void OnReceiveReferrer(string referrer) {
			new java.lang.JThread(delegate() {
				if (string.IsNullOrEmpty(referrer)) referrer = "no_referrer";
				if (!SendReferrer(referrer)) {
					// Only one referrer is stored; a later failed send overwrites it.
					SaveInstallReferrer(referrer);
				}
			}).Start();
		}
	}

}
