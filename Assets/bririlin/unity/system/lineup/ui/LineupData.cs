/*
 * Parses one lineup entry from an '@'-separated record, loads its picture on demand, and works out
 * the weight the entry gets. Load must run first, because GetFileName and GetRatio read the fields
 * it fills. LoadImage looks for the picture in the stored lineup archive and falls back to saved
 * preferences. LoadImage and UnloadImage work as a pair, holding at most one image at a time.
 */
using bririlin.unity.io;
using bririlin.unity.ui;
using bririlin.unity.util;
using System;
using java.lang;
using java.io;
using java.util;

namespace bririlin.unity.system.lineup.ui
{
	public class LineupData
	{
		internal int gameId_;
		internal String explain_;
		internal String url_;
		internal String file_;
		internal int priority_;
		internal int[][] ratio_;
		internal Image image_ = null;
		
		/// <summary>
		/// Expects at least five '@' fields: explain, url, file suffix, priority, and a ratio list
		/// such as "0,5&amp;12,8", which becomes rows {0,5} and {12,8}. Fewer fields or non-numeric
		/// parts throw.
		/// </summary>
		public void Load(int gameId, String src) {
			String[] values = StringUtil.Split(src, "@");
			gameId_ = gameId;
			explain_ = values[0];
			url_ = values[1];
			file_ = values[2];
			priority_ = JInteger.ParseInt(values[3]);
			String[] temp = StringUtil.Split(values[4], "&");
			ratio_ = JTool.MakeArray<int[][]>(new int[] { temp.Length, 2 });
			for (int i = 0; i < temp.Length; i++) {
				String[] values2 = StringUtil.Split(temp[i], ",");
				ratio_[i] = new int[] {
					JInteger.ParseInt(values2[0]),
					JInteger.ParseInt(values2[1])
				};
			}
		}
		
		public bool LoadImage() {
			if (image_ != null) {
				return true;
			}
			JarInflater inflater = null;
			try {
				byte[] data = Storage.Read(3, false, "lineup.dat");
				if (data != null) {
					inflater = new JarInflater(data);
					String filename = GetFileName();
					// The archive copy wins; preferences are only consulted when the archive lacks
					// the file.
					if (inflater.Exist(filename)) {
						image_ = Image.Load(inflater.GetData(filename), Image.Format.Default, Image.Filter.Default);
					} else if (LineupManager.ExistPreferences(filename)) {
						image_ = Image.Load(LineupManager.GetPreferences(filename), Image.Format.Default, Image.Filter.Default);
					}
				}
			} catch (System.Exception e) {
				if (bririlin.common.cfg.Config.PRINT) {
					Log.Info(e);
				}
			} finally {
				if (inflater != null) {
					inflater.Close();
				}
				inflater = null;
			}
			return (image_ != null);
		}

		public void UnloadImage() {
			if (image_ != null) {
				image_.Dispose();
				image_ = null;
			}
		}
		
		public int GetGameId() {
			return gameId_;
		}

		public String GetExplain() {
			return explain_;
		}

		public String GetURL() {
			return url_;
		}

		public int GetPriority() {
			return priority_;
		}

		/// <summary>
		/// For game 7 with suffix "b" this gives "gm7b.png"; with an empty suffix it gives
		/// "gm7.png".
		/// </summary>
		public String GetFileName() {
			if (StringEx.Length(file_) > 0) {
				return "gm" + gameId_ + file_ + ".png";
			}
			return "gm" + gameId_ + ".png";
		}

		public Image GetImage() {
			return image_;
		}

		/// <summary>
		/// Returns 0 in three cases: the text or link is empty, the entry is this app itself in a
		/// non-trial build, or the game is missing from the app list. Otherwise row 0 supplies the
		/// default value, and later rows can override it for a matching PID.
		/// </summary>
		public int GetRatio() {
			if (StringEx.Length(explain_) == 0 || StringEx.Length(url_) == 0) {
				return 0;
			}
			if ( gameId_ == bririlin.common.cfg.Config.PID && !bririlin.common.cfg.Config.TRIAL_VERSION ) {
				return 0;
			}
			
			BririlinBase bririlinBase = BririlinBase.GetInstance();
			bool flag = false;
			bririlin.unity.system.appli.GameAppli[] appList = bririlinBase.GetAppList(true, true);
			for (int i = 0; i < appList.Length; i++) {
				if (appList[i].Pid == gameId_) {
					flag = true;
				}
			}
			if (!flag) {
				return 0;
			}
			// Starts at 1 because row 0 holds the fallback; a per-PID value of -1 means no
			// override.
			for (int i = 1; i < ratio_.Length; i++) {
				if (ratio_[i][0] == bririlin.common.cfg.Config.PID && ratio_[i][1] != -1) {
					return ratio_[i][1];
				}
			}
			// A negative default is clamped to 0, so -3 becomes 0.
			int value = ratio_[0][1];
			if (value < 0) {
				value = 0;
			}
			return value;
		}
	}
}
