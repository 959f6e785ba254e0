// Stands in for the device's native plugin (the Android side of bririlin.unity.native.BririlinPlugin).
// No device is at hand: dialogs, toasts and the text entry panel answer at once with what the Player (or a test)
// set below, notifications are kept in memory, and the licence check always refuses.
using System;
using System.Collections.Generic;

namespace bririlin.unity.native
{
	public static class BririlinPlugin
	{
		// ボタンの値 (bririlin.unity.ui.Dialog.BUTTON_*)
		public const int BUTTON_OK     = 0x00000001;
		public const int BUTTON_CANCEL = 0x00000002;
		public const int BUTTON_YES    = 0x00000004;
		public const int BUTTON_NO     = 0x00000008;

		/// <summary>
		/// The button that the next dialog with a choice (yes/no, yes/no/cancel) answers: BUTTON_YES, BUTTON_NO or
		/// BUTTON_CANCEL (BUTTON_OK counts as yes). Used up by that dialog; 0 = not told, the dialog is declined.
		/// A dialog with the single OK button answers OK and leaves it as it is.
		/// </summary>
		public static int NextButton;

		/// <summary>
		/// The text that the user types into the next text entry panel, which closes with its first button (OK).
		/// Used up by that panel; null = nothing typed yet, the panel stays open.
		/// </summary>
		public static string NextText;

		/// <summary>The next text entry panel is left with its second button (back) instead.</summary>
		public static bool NextTextBack;

		/// <summary>The entry the next language list answers; -1 = the entry already chosen.</summary>
		public static int NextLanguage = -1;

		/// <summary>The next language list's answer as given ({"-1", address}: download a pack, {"-2", code}: make a
		/// translation template); null: answer with NextLanguage.</summary>
		public static string[] NextLanguageAnswer;

		/// <summary>What the device showed (dialogs and toasts), oldest first, for the Player to print.</summary>
		public static readonly List<string> Shown = new List<string>();

		/// <summary>The addresses the device opened in its browser, oldest first.</summary>
		public static readonly List<string> Opened = new List<string>();

		/// <summary>Notifications waiting on the device: delay, text, custom field.</summary>
		public static readonly List<string[]> Notifications = new List<string[]>();

		/// <summary>Notification data that came back to the application.</summary>
		public static readonly List<string> NotificationData = new List<string>();

		private static readonly object lock_ = new object();
		private static string[] fep_;
		private static string[] languages_;
		private static int languageCur_;
		private static int notificationFilter_ = 3;

		// ダイアログ：押されたボタンを返す
		public static int ShowDialog(int type, string title, string msg, string buttons)
		{
			lock (lock_)
			{
				Shown.Add("[" + title + "] " + msg + (buttons != null ? " (" + buttons + ")" : ""));
				if (type != 3 && type != 4)
				{
					return BUTTON_OK;
				}
				int button = NextButton;
				NextButton = 0;
				if (button == BUTTON_OK || button == BUTTON_YES)
				{
					return BUTTON_YES;
				}
				if (button == BUTTON_CANCEL && type == 4)
				{
					return BUTTON_CANCEL;
				}
				return BUTTON_NO;
			}
		}

		public static void ShowToast(string text, int duration)
		{
			lock (lock_)
			{
				Shown.Add(text);
			}
		}

		// ブラウザでURLを開く
		public static void OpenBrowser(string url)
		{
			lock (lock_)
			{
				Opened.Add(url);
			}
		}

		// FEPパネル：入力待ちを開始
		public static void StartFepPanel(string label, string text, int mode, string button1, string button2, int maxLength)
		{
			lock (lock_)
			{
				Shown.Add("[" + label + "] " + text);
				fep_ = new string[] { button1, text };
			}
		}

		public static bool IsFepPanelFinish()
		{
			lock (lock_)
			{
				return fep_ != null && (NextText != null || NextTextBack);
			}
		}

		// [0] 一つ目のボタンで閉じたなら非null、[1] 入力されたテキスト
		public static string[] GetFepPanelResult()
		{
			lock (lock_)
			{
				string[] result = new string[] { null, fep_ != null ? fep_[1] : "" };
				if (!NextTextBack && NextText != null)
				{
					result[0] = fep_ != null && fep_[0] != null ? fep_[0] : "OK";
					result[1] = NextText;
				}
				NextText = null;
				NextTextBack = false;
				fep_ = null;
				return result;
			}
		}

		public static string[] ShowFepPanel(string label, string text, int mode, string button1, string button2, int maxLength)
		{
			StartFepPanel(label, text, mode, button1, button2, maxLength);
			return GetFepPanelResult();
		}

		// 言語選択リスト
		public static void StartLanguagePanel(string[] buttons, int cur, string url, int mode)
		{
			lock (lock_)
			{
				languages_ = buttons;
				languageCur_ = cur;
			}
		}

		public static bool IsLanguagePanelFinish()
		{
			return languages_ != null;
		}

		// [0] 選ばれた番号、[1] 言語コード
		public static string[] GetLanguagePanelResult()
		{
			lock (lock_)
			{
				int id = NextLanguage >= 0 && NextLanguage < languages_.Length ? NextLanguage : languageCur_;
				string[] answer = NextLanguageAnswer ?? new string[] { id.ToString(), null };
				NextLanguage = -1;
				NextLanguageAnswer = null;
				languages_ = null;
				return answer;
			}
		}

		// 通知
		public static void SendNotification(long delay, string text, string customField)
		{
			lock (lock_)
			{
				Notifications.Add(new string[] { delay.ToString(), text, customField });
			}
		}

		public static void CancelNotifications(bool local, bool push)
		{
			lock (lock_)
			{
				if (local)
				{
					Notifications.Clear();
				}
			}
		}

		public static string[] GetNotificationData()
		{
			lock (lock_)
			{
				return NotificationData.ToArray();
			}
		}

		public static void RemoveNotificationData()
		{
			lock (lock_)
			{
				NotificationData.Clear();
			}
		}

		public static int GetNotificationFilter()
		{
			return notificationFilter_;
		}

		public static void SetNotificationFilter(int level)
		{
			notificationFilter_ = level;
		}

		// ライセンス確認：常に拒否。
		// 2 はHttpObjectのどちらの読み方でも拒否 (ストアの確認: 0,4,5,257以外 / 申込み確認: エラー文付き)
		public static int LicenseCheck()
		{
			return 2;
		}

		public static string GetErrMsg()
		{
			return "ライセンスの認証に失敗しました。";
		}

		public static string GetSignature()
		{
			return "";
		}

		public static string GetInstallReferrer(object context)
		{
			return "";
		}

		public static string GetGCMRegistrationId()
		{
			return "";
		}

		public static bool IsWeakDrawDevice()
		{
			return false;
		}

		public static bool CloseBririlinClub()
		{
			return false;
		}

		public static void LaunchLobi(string text, int type, int number)
		{
		}
	}
}
