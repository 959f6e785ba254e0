/*
 * Abstract base for opening an external chat or ranking screen. A subclass supplies the score
 * table and says whether the feature works outside Japan. Open checks the country, saves all data,
 * packs a binary payload and hands it to the native plugin.
 */
using bririlin.common.cfg;
using bririlin.unity.native;
using bririlin.unity.util;
using UnityEngine;
using java.io;
using java.util;
using java.lang;

namespace bririlin.unity.system.lobi
{
	public abstract class LobiManager
	{
		protected static LobiManager instance_ = null;
		private SecureString country_;
		public const int TYPE_CHAT = 0;
		public const int TYPE_RANKING = 1;
		
		protected LobiManager() {
			// The country is read once here, so later locale changes are not seen.
			country_ = new SecureString(JLocale.GetDefault().GetCountry());
		}
		
		public static LobiManager GetInstance() {
			return instance_;
		}
		
		protected abstract long[][] GetScoreList();
		
		protected abstract bool IsGlobal();
		
		/// <summary>
		/// Layout: int PID, then long number; for rankings this is followed by an int row count,
		/// then each row's int length and its long scores.
		/// </summary>
		private byte[] WriteSendData(int type, int number)
		{
			ByteArrayOutputStream baos = new ByteArrayOutputStream();
			StreamUtil.WriteInt(baos, Config.PID);
			StreamUtil.WriteLong(baos, number);
			if (type == TYPE_RANKING) {
				long[][] scoreList = GetScoreList();
				StreamUtil.WriteInt(baos, scoreList.Length);
				for (int i = 0; i < scoreList.Length; i++) {
					long[] scores = scoreList[i];
					StreamUtil.WriteInt(baos, scores.Length);
					for (int j = 0; j < scores.Length; j++) {
						StreamUtil.WriteLong(baos, scores[j]);
					}
				}
			}
			return baos.ToByteArray();
		}

		public void Open(int type, int number)
		{
			if (!IsEnabled()) {
				return;
			}
			BririlinBase.GetInstance().SaveAll();
			SecureString text = IntentUtil.PackSendData(WriteSendData(type, number));
			try {
				// A failed launch is logged, not rethrown.
				BririlinPlugin.LaunchLobi((string)text, type, number);
			}
			catch (System.Exception e) {
				Log.Info("LobiManager: Open Lobi failed.");
				if (Config.PRINT) {
					Log.Info(e);
				}
			}
		}

		public bool IsEnabled()
		{
			// Non-global builds only work on devices whose default country is JP.
			if (!IsGlobal() && !country_.Equals("JP")) {
				return false;
			}

			return true;
		}
	}
}
