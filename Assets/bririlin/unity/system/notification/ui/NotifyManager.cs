/*
 * Sends local and push notifications through the native plugin and keeps the notification data the
 * plugin delivers. The send methods put "@" tags in front of the caller's custom field: the Text
 * variants add multiline, and the String variants add a default level and, for local ones, the id.
 * UpdateValues appends received values, SaveValues saves them newline-joined in PlayerPrefs, and
 * the constructor restores them. RemoveValues and ClearValues also save at once. Subclasses react
 * through OnNotify and OnReceiveValue.
 */
using bririlin.unity.native;
using bririlin.unity.ui;
using bririlin.unity.util;
using System;
using System.Collections.Generic;
using java.lang;
using java.util;
using System.Text.RegularExpressions;
using UnityEngine;

namespace bririlin.unity.system.notification.ui
{
	public class NotifyManager
	{
		/// <summary>
		/// Levels pass to and from the plugin as these int values.
		/// </summary>
		public enum FilterLevel {
			None		= 0,
			Important	= 1,
			Middle		= 2,
			All			= 3,
		}
		
		private const string NOTIFY_DATA_PREFS = "_notification_data";
		protected static NotifyManager instance_ = null;
		protected List<string> values_;
		/// <summary>
		/// Read from the plugin in the constructor; SetFilterLevel updates both this field and the
		/// plugin.
		/// </summary>
		private FilterLevel filterLevel_ = FilterLevel.All;

		protected bool pushEnable_ = false;

		protected NotifyManager() {
			values_ = new List<string>();
			// Empty lines are dropped, so an empty stored string gives an empty list.
			string[] strs = PlayerPrefs.GetString(NOTIFY_DATA_PREFS, "").Split(new char[] {'\n'}, StringSplitOptions.RemoveEmptyEntries );
			foreach(string e in strs)
				values_.Add(e);
				
			filterLevel_ = (FilterLevel)BririlinPlugin.GetNotificationFilter();
		}
		
		public static NotifyManager GetInstance() {
			return instance_;
		}
		
		public void SendString(long delay, String text, String customField = "") {
			SendString(0, delay, text, customField);
		}
		
		public void SendString(int id, long delay, String text, String customField = "") {
			if (!Regex.IsMatch(customField, @"(?<!\S)@level\s")) {
				customField = "@level 0 " + customField;
			}
			customField = "@id " + id + " " + customField;
			BririlinPlugin.SendNotification(delay, text, customField);
		}
		
		public void SendText(long delay, String text, String customField = "") {
			SendText(0, delay, text, customField);
		}
		
		public void SendText(int id, long delay, String text, String customField = "") {
			customField = "@multiline on " + customField;
			SendString(id, delay, text, customField);
		}

		public void SendPushString(String friendId, String text, String customField = "") {
			SendPushString(100, friendId, text, customField);
		}
		
		/// <summary>
		/// Push messages default to level 1 and are sent only when a BririlinBase instance exists.
		/// An id of -1 sends null as the last argument instead of the id text.
		/// </summary>
		public void SendPushString(int id, String friendId, String text, String customField = "") {
			if (!Regex.IsMatch(customField, @"(?<!\S)@level\s")) {
				customField = "@level 1 " + customField;
			}
			BririlinBase bririlinBase = BririlinBase.GetInstance();
			if (bririlinBase != null) {
				bririlinBase.ConnectNotificationSend(
					friendId,
					"@id " + id + "@text " + text + " " + customField,
					( id == -1 ? null : id.ToString() ));
			}
		}
		
		public void SendPushText(String friendId, String text, String customField = "") {
			SendPushText(100, friendId, text, customField);
		}

		public void SendPushText(int id, String friendId, String text, String customField = "") {
			customField = "@multiline on " + customField;
			SendPushString(id, friendId, text, customField);
		}
		
		/// <summary>
		/// Cancels with flags (false, true) and runs OnNotify only while a game is playing.
		/// </summary>
		internal void DoNotify() {
			BririlinBase bririlinBase = BririlinBase.GetInstance();
			if (bririlinBase != null && bririlinBase.IsGamePlaying()) {
				BririlinPlugin.CancelNotifications(false, true);
				OnNotify();
			}
		}

		public virtual void OnNotify() {}

		public virtual void OnReceiveValue() {}
		
		/// <summary>
		/// The second flag is true only while a game is playing; the first is always true.
		/// </summary>
		internal void DoCancel() {
			BririlinBase bririlinBase = BririlinBase.GetInstance();
			if (bririlinBase != null && bririlinBase.IsGamePlaying()) {
				BririlinPlugin.CancelNotifications(true, true);
			} else {
				BririlinPlugin.CancelNotifications(true, false);
			}
		}

		/*
		 * 通知データ（きかせて君経由で本体が正常に行きついた通知データ値）処理系
		 */

		//通知データの個数を取得
		public int GetValuesNum() {
			return values_.Count;
		}

		//任意指定のインデックスに格納された通知データを取得
		public String GetValue(int index) {
			if ((index < 0) || (values_.Count <= index)) {
				return null;
			}
			return values_[index];
		}

		//複数の通知データを削除
		public void RemoveValues(params int[] indicies) {
			// Indices are marked first and then removed from the highest down, so earlier removals
			// do not shift indices still waiting. Out-of-range and repeated indices are ignored,
			// e.g. {0, 2, 2} on four values removes the third and then the first.
			bool[] delFlag = new bool[values_.Count];
			foreach (int i in indicies) {
				if (0 <= i && i < delFlag.Length) {
					delFlag[i] = true;
				}
			}
			for (int i = delFlag.Length - 1 ; i >= 0 ; i--) {
				if (delFlag[i]) {
					values_.RemoveAt(i);
				}
			}
			SaveValues();
		}
		
		//保持している全通知データを削除
		public void ClearValues() {
			values_.Clear();
			SaveValues();
		}

		//通知データを受信してきた時に呼ばれる内部メソッド
		internal void UpdateValues() {
			BririlinBase bririlinBase = BririlinBase.GetInstance();
			if(bririlinBase == null) {
				return;
			}
			try {
				// Values are saved before the plugin's copy is removed, and only then does
				// OnReceiveValue run. An exception is logged and skips the remaining steps.
				string[] values = BririlinPlugin.GetNotificationData();
				if(values.Length == 0){
					return;
				}
				foreach(string val in values){
					values_.Add(val);
				}
				SaveValues();
				BririlinPlugin.RemoveNotificationData();
				OnReceiveValue();
			} catch (System.Exception e) {
				Log.Info(e);
			}
		}

		//最新の情報を取得したタイミング、もしくは情報を削除したタイミングで呼ばれる内部メソッド
		internal void SaveValues() {
			try {
				// Values are joined with "\n" in list order, the format the constructor splits.
				string outString = "";
				foreach(string value in values_){
					if(outString.Length > 0){
						outString += "\n";
					}
					outString += value;
				}
				PlayerPrefs.SetString(NOTIFY_DATA_PREFS, outString);
			} catch (System.Exception e) {
				Log.Info(e);
			}
		}
		
		public FilterLevel GetFilterLevel() {
			return filterLevel_;
		}
		
		public void SetFilterLevel(FilterLevel level) {
			filterLevel_ = level;
			BririlinPlugin.SetNotificationFilter((int)level);
		}
		
		public void SetPushEnable(bool enable) {
			pushEnable_ = enable;
		}
		
		public bool IsPushEnable() {
			return pushEnable_;
		}
	}
}
