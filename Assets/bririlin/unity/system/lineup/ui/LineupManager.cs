/*
 * Picks a set of promotional lineup entries to show and keeps count of how often each game has
 * been shown. Start reads a local archive and asks the server for a newer list using a stored
 * update time. It loads the list through LoadLineupList, then draws num entries by weighted random
 * choice and loads an image for each. Lists and images are cached in a "lineup/" prefixed
 * preferences store, with the archive as the fallback. Per-game show counts live in showCount_,
 * which Load and Write turn into and out of bytes, so Load should run before Start if earlier
 * counts are to be kept.
 */
using bririlin.unity.io;
using bririlin.unity.ui;
using bririlin.unity.util;
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using java.io;
using java.util;
using java.lang;
using java.net;

namespace bririlin.unity.system.lineup.ui
{
	public class LineupManager
	{
		protected static LineupManager instance_ = null;
		/// <summary>
		/// Entries of the chosen column after LoadLineupList; each carries its gameId_ and url_,
		/// and it also carries image_ once Start picks it.
		/// </summary>
		private LineupData[] lineupList_ = new LineupData[0];
		/// <summary>
		/// Times each game id has been shown, indexed by gameId_. Start grows it to cover the
		/// largest game id, and Write stores each count as one byte.
		/// </summary>
		private int[] showCount_ = new int[0];
		/// <summary>
		/// Result of the last complete Start draw; it stays unchanged when a draw finds fewer than
		/// num entries with images.
		/// </summary>
		protected LineupData[] showLineups_ = new LineupData[0];
		private String appliLinkUrl_;
		
		protected LineupManager() {
		}
		
		public static LineupManager GetInstance() {
			return instance_;
		}
		
		public void Init(){
			
		}
		
		/// <summary>
		/// Reads a 2-byte count, then one byte per game. For example, count 3 followed by bytes 0,
		/// 2, 1 gives showCount_ {0, 2, 1}, replacing the previous array.
		/// </summary>
		public void Load(byte[] data) {
			ByteArrayInputStream bais = null;
			try {
				bais = new ByteArrayInputStream(data);
				int i = StreamUtil.ReadShort(bais);
				showCount_ = new int[i];
				for (int j = 0; j < showCount_.Length; j++) {
					showCount_[j] = StreamUtil.ReadByte(bais);
				}
			} finally {
				if (bais != null) {
					bais.Close();
				}
				bais = null;
			}
		}
		
		/// <summary>
		/// Writes the layout Load reads: the length as a short, then each count cast to a byte.
		/// </summary>
		public byte[] Write() {
			ByteArrayOutputStream baos = null;
			try {
				baos = new ByteArrayOutputStream();
				StreamUtil.WriteShort(baos, (short)(showCount_.Length));
				for (int i = 0; i < showCount_.Length; i++) {
					StreamUtil.WriteByte(baos, (byte)(showCount_[i]));
				}
				return baos.ToByteArray();
			} finally {
				if (baos != null) {
					baos.Close();
				}
				baos = null;
			}
		}

		/// <summary>
		/// Input is compressed UTF-8 text with one game per line: the game id, then tab-separated
		/// entry fields, one per column. Entries with a ratio of 0 or less leave a null slot. Any
		/// exception is logged only when Config.PRINT is set, and it leaves lineupList_ as it was.
		/// </summary>
		private void LoadLineupList(byte[] data) {
			try {
				data = Compressor.Expand(data);
				Vector v = new Vector();
				String[] str = StringUtil.Split(JString.New(data, "UTF-8"), "\n");
				LineupData[][] gameLineups = new LineupData[str.Length][];
				for (int i = 0; i < str.Length; i++) {
					String[] values = StringUtil.Split(str[i], "\t");
					int gameId = JInteger.ParseInt(values[0]);
					LineupData[] lineups = new LineupData[values.Length - 1];
					for (int j = 1; j < values.Length; j++) {
						LineupData lineupData = new LineupData();
						lineupData.Load(gameId, values[j]);
						if (lineupData.url_.IndexOf("http://") == -1) {
							lineupData.url_ = StringUtil.Replace(appliLinkUrl_, lineupData.url_);
						}
						if (lineupData.GetRatio() > 0) {
							lineups[ j - 1 ] = lineupData;
						}
					}
					gameLineups[i] = lineups;
				}
				// The scan starts at the column Language.Get() returns and moves down to column 0;
				// the first column where any game has a non-null entry becomes the list. For
				// example, with Language.Get() at 1 and every row filling only column 0, column 1
				// collects nothing and column 0 is used.
				for (int j = Language.Get(); j >= 0; j--) {
					for (int i = 0; i < gameLineups.Length; i++) {
						if (gameLineups[i] != null && j < gameLineups[i].Length && gameLineups[i][ j ] != null) {
							v.AddElement(gameLineups[i][ j ]);
						}
					}
					if (v.Size() > 0) {
						break;
					}
				}
				lineupList_ = new LineupData[v.Size()];
				for (int i = 0; i < lineupList_.Length; i++) {
					lineupList_[i] = (LineupData)v.ElementAt(i);
				}
			} catch (System.Exception e) {
				if (bririlin.common.cfg.Config.PRINT) {
					Log.Info(e);
				}
			}
		}

		/// <summary>
		/// Fills showLineups_ with exactly num entries or leaves it untouched. Nothing happens when
		/// lineup.dat is missing from storage slot 3, and failures are caught and logged only under
		/// Config.PRINT.
		/// </summary>
		public void Start(int num) {
			BririlinBase bririlinBase = BririlinBase.GetInstance();
			String packageName = IApplication.GetCurrentApp().GetPackageName();
			int lastDot = packageName.LastIndexOf('.');
			if(lastDot != -1) {
				packageName = packageName.Substring(lastDot + 1);
			}
			appliLinkUrl_ = "market://details?id=<0>&referrer=utm_source%3Dappli%26utm_medium%3Dhouse_ad%26utm_content%3D" + packageName + "_title%26utm_campaign%3Dbanner";
			String timeKey = "update.txt";
			String key3 = "list.bin";
			JarInflater inflater = null;
			try {
				byte[] data = Storage.Read(3, false, "lineup.dat");
				if (data != null) {
					inflater = new JarInflater(data);
					String timeString = "";
					try {
						byte[] temp = GetPreferences(timeKey);
						if (temp != null) {
							timeString = JString.New(temp);
						}
					} catch (System.Exception e) {
						if (bririlin.common.cfg.Config.PRINT) {
							Log.Info(e);
						}
					}
					// The stored update time wins; the archive's update.txt is used only when
					// preferences gave nothing.
					if (timeString.Length <= 0 && inflater.Exist(timeKey)) {
						try {
							timeString = JString.New(inflater.GetData(timeKey));
						} catch (System.Exception e) {
							if (bririlin.common.cfg.Config.PRINT) {
								Log.Info(e);
							}
						}
					}
					try {
						// A non-null reply carries the new list in [0] and its update time in [1].
						// Both are cached, so later runs use them even without a connection.
						byte[][] values = bririlinBase.ConnectLineupList(timeString);
						if (values != null) {
							PutPreferences(key3, values[0]);
							PutPreferences(timeKey, values[1]);
							// In the editor, the reply is mirrored to a dev folder three directory
							// levels above Application.dataPath, if that folder exists.
							if (bririlin.common.cfg.Config.UNITY_EDITOR) {
								IApplication.GetCurrentApp().RunOnUiThread(delegate {
									String devDataPath = System.IO.Path.GetDirectoryName(System.IO.Path.GetDirectoryName(System.IO.Path.GetDirectoryName(Application.dataPath))) + "/Resource/903res/lineup";
									if (System.IO.Directory.Exists(devDataPath)) {
										String pathName = devDataPath + "/list.bin";
										// update turns false only when the lengths match and the
										// last byte is reached with no mismatch, so identical
										// content is not rewritten; the update time file is
										// written either way.
										bool update = true;
										if (System.IO.File.Exists(pathName)) {
											byte[] before = System.IO.File.ReadAllBytes(pathName);
											if (values[0].Length == before.Length) {
												for (int i = 0; i < before.Length; i++) {
													if (values[0][i] != before[i]) {
														break;
													} else {
														if (i == before.Length-1) {
															update = false;
														}
													}
												}
											}
										}
										if (update) {
											System.IO.File.WriteAllBytes(pathName, values[0]);
											Log.Info("<color=#00FFFF>[COPY] " + pathName + "</color>");
										}
										System.IO.File.WriteAllBytes(devDataPath + "/" + timeKey, values[1]);
									}
									return;
								}, true);
							}
						}
					} catch (System.Exception e) {
						if (bririlin.common.cfg.Config.PRINT) {
							Log.Info(e);
						}
					}
					// The list cached from the server wins over the archive copy; without either,
					// the method returns with nothing selected.
					byte[] listData = null;
					try {
						listData = GetPreferences(key3);
					} catch (System.Exception e) {
						if (bririlin.common.cfg.Config.PRINT) {
							Log.Info(e);
						}
					}
					if (listData == null) {
						try {
							listData = inflater.GetData("list.bin");
						} catch (System.Exception e) {
							if (bririlin.common.cfg.Config.PRINT) {
								Log.Info(e);
							}
						}
					}
					if (listData == null) {
						return;
					}
					LoadLineupList(listData);
					// Editor only: collects the image files named by every entry in the list,
					// across all columns, that are missing from the dev folder. It then fetches
					// each one from the server into that folder, logging a red message when a
					// fetch fails.
					if (bririlin.common.cfg.Config.UNITY_EDITOR) {
						List<string> notExist = (List<string>)IApplication.GetCurrentApp().RunOnUiThread(delegate{
							List<string> notExist2 = new List<string>();
							List<string> all = new List<string>();
							foreach (string str in StringUtil.Split(JString.New(Compressor.Expand(listData), "UTF-8"), "\n")) {
								String[] values2 = StringUtil.Split(str, "\t");
								int gameId = JInteger.ParseInt(values2[0]);
								for (int i = 1; i < values2.Length ; i++) {
									LineupData lineupData = new LineupData();
									lineupData.Load(gameId, values2[ i ]);
									all.Add(lineupData.GetFileName());
								}
							}
							string devDataPath = System.IO.Path.GetDirectoryName(System.IO.Path.GetDirectoryName(System.IO.Path.GetDirectoryName(Application.dataPath))) + "/Resource/903res/lineup";
							if (System.IO.Directory.Exists(devDataPath)) {
								for (int i = 0; i < all.Count; i++) {
									String filePath = devDataPath + "/" + all[ i ];
									if (!System.IO.File.Exists(filePath) && !(notExist2.Contains(filePath))) {
										notExist2.Add(filePath);
									}
								}
							}
							return notExist2;
						}, true);
						if (notExist.Count > 0) {
							foreach (String file in notExist) {
								try {
									byte[][] temp = bririlinBase.ConnectLineupImage(System.IO.Path.GetFileName(file));
									System.IO.File.WriteAllBytes(file, temp[0]);
									Log.Info("<color=#00FFFF>[COPY] " + file + "</color>");
								} catch (System.Exception) {
									Log.Info("<color=#FF0000>ラインナップの画像【" + System.IO.Path.GetFileName(file) + "】が開発サーバーに上がっていません。</color>");
								}
							}
						}
					}
					// showCount_ grows to the larger of the biggest gameId_ + 1 and its current
					// length, keeping old counts, so showCount_[gameId_] below stays in range.
					// E.g. game ids 2 and 5 with 3 stored counts give 6 slots.
					int j = 0;
					for (int i = 0; i < lineupList_.Length; i++) {
						if (j < lineupList_[i].gameId_) {
							j = lineupList_[i].gameId_;
						}
					}
					int size = j + 1;
					if (size < showCount_.Length) {
						size = showCount_.Length;
					}
					int[] temp10 = new int[size];
					if (showCount_.Length != 0) {
						JSystem.Arraycopy(showCount_, 0, temp10, 0, showCount_.Length);
					}
					showCount_ = temp10;
					// The weight is the entry's ratio. An entry with positive priority whose game
					// has never been shown gets 10000000 added, so it almost surely wins. The
					// running app's own game (Config.PID) gets 0 unless Config.TRIAL_VERSION is
					// set.
					int[] weights = new int[lineupList_.Length];
					for (int i = 0; i < lineupList_.Length; i++) {
						LineupData lineupData2 = lineupList_[i];
						weights[ i ] = lineupData2.GetRatio();
						if (showCount_[lineupData2.gameId_] == 0 && lineupData2.GetPriority() > 0) {
							weights[ i ] += 10000000;
						}
						if ( lineupData2.gameId_ == bririlin.common.cfg.Config.PID && !bririlin.common.cfg.Config.TRIAL_VERSION ) {
							weights[i] = 0;
						}
					}
					JRandom jRandom = new JRandom();
					jRandom.SetSeed(JSystem.CurrentTimeMillis());
					Vector v = new Vector();
					// Weighted draw without replacement: n is uniform in [0, total), and the first
					// index whose running sum exceeds n is chosen. With weights {3, 0, 5}, the
					// total is 8; for n=4 the sums are 3, 3, 8, so index 2 is picked. The loop
					// ends early once all weights are zero.
					while (v.Size() < num) {
						LineupData lineupData3 = null;
						int k = 0;
						for (int i = 0; i < weights.Length; i++) {
							k += weights[i];
						}
						if (k <= 0) {
							break;
						}
						int n = jRandom.NextInt(k);
						int pickedIndex = -1;
						k = 0;
						for (int i = 0; i < weights.Length; i++) {
							k += weights[i];
							if (n < k) {
								pickedIndex = i;
								break;
							}
						}
						if (pickedIndex == -1) {
							break;
						}
						lineupData3 = lineupList_[pickedIndex];
						// Images are looked for in the archive first, then in the preferences
						// cache, then on the server, whose reply is cached in preferences before
						// loading.
						try {
							String filename = lineupData3.GetFileName();
							if (inflater.Exist(filename)) {
								Image image = Image.Load(inflater.GetData(filename), Image.Format.Default, Image.Filter.Default);
								lineupData3.image_ = image;
							}else if (ExistPreferences(filename)) {
								Image image = Image.Load(GetPreferences(filename), Image.Format.Default, Image.Filter.Default);
								lineupData3.image_ = image;
							} else {
								byte[][] imageData = bririlinBase.ConnectLineupImage(filename);
								if (imageData.Length != 0) {
									PutPreferences(filename, imageData[0]);
									Image image = Image.Load(imageData[0], Image.Format.Default, Image.Filter.Default);
									lineupData3.image_ = image;
								}
							}
						} catch (System.Exception e) {
							if (bririlin.common.cfg.Config.PRINT) {
								Log.Info(e);
							}
						}
						// An entry whose image could not be loaded is dropped, but its weight is
						// still zeroed so it is not drawn again.
						if (lineupData3.image_ != null) {
							v.AddElement(lineupData3);
						}
						weights[pickedIndex] = 0;
					}
					// A short draw releases every loaded image and keeps the previous showLineups_
					// and the counts unchanged.
					if (v.Size() < num) {
						UnloadImage();
						return;
					}
					// Only a full draw is shown and counted, raising showCount_ once per displayed
					// entry.
					showLineups_ = new LineupData[num];
					for (int i = 0; i < showLineups_.Length; i++) {
						showLineups_[i] = (LineupData)v.ElementAt(i);
						int gameId = showLineups_[i].gameId_;
						if (gameId < showCount_.Length) {
							showCount_[gameId]++;
						}
					}
				}
			} catch (System.Exception e2) {
				if (bririlin.common.cfg.Config.PRINT) {
					Log.Info(e2);
				}
			} finally {
				if (inflater != null) {
					inflater.Close();
				}
				inflater = null;
			}
		}
		
		/// <summary>
		/// Disposes and clears image_ on each entry of the current list that holds one.
		/// </summary>
		public void UnloadImage() {
			if (lineupList_ == null) {
				return;
			}
			for (int i = 0; i < lineupList_.Length; i++) {
				if (lineupList_[i] != null && lineupList_[i].image_ != null) {
					lineupList_[i].image_.Dispose();
					lineupList_[i].image_ = null;
				}
			}
		}

		/// <summary>
		/// True once a Start call has completed a full draw with num above zero.
		/// </summary>
		public bool CheckShowableLineup() {
			return showLineups_.Length != 0;
		}
		
		public LineupData[] GetShowableLineups() {
			return showLineups_;
		}
		
		/// <summary>
		/// Returns the cached list when it is non-empty. Otherwise it loads the list as Start does,
		/// from cached preferences or the archive, without contacting the server or loading images.
		/// Returns null when the archive exists but no list data is found; otherwise the array may
		/// be empty.
		/// </summary>
		public LineupData[] GetLineups() {
			if(lineupList_ != null && lineupList_.Length != 0){
				return lineupList_;
			}
			BririlinBase bririlinBase = BririlinBase.GetInstance();
			
			String packageName = IApplication.GetCurrentApp().GetPackageName();
			int lastDot = packageName.LastIndexOf('.');
			if(lastDot != -1) {
				packageName = packageName.Substring(lastDot + 1);
			}
			appliLinkUrl_ = "market://details?id=<0>&referrer=utm_source%3Dappli%26utm_medium%3Dhouse_ad%26utm_content%3D" + packageName + "_title%26utm_campaign%3Dbanner";
			String key2 = "list.bin";
			
			JarInflater inflater = null;
			try {
				byte[] data = Storage.Read(3, false, "lineup.dat");
				if (data != null) {
					inflater = new JarInflater(data);
					byte[] listData = null;
					try {
						listData = GetPreferences(key2);
					} catch (System.Exception e) {
						if (bririlin.common.cfg.Config.PRINT) {
							Log.Info(e);
						}
					}
					if (listData == null) {
						try {
							listData = inflater.GetData("list.bin");
						} catch (System.Exception e) {
							if (bririlin.common.cfg.Config.PRINT) {
								Log.Info(e);
							}
						}
					}
					if (listData == null) {
						return null;
					}
					LoadLineupList(listData);
				}
			} catch (System.Exception e) {
				if(bririlin.common.cfg.Config.PRINT){
					Log.Info(e);
				}
			} finally {
				if (inflater != null) {
					inflater.Close();
				}
				inflater = null;
			}
			return lineupList_;
		}

		/// <summary>
		/// Writes to storage slot 1 under "lineup/" + key; null data is stored as an empty array,
		/// so the key still exists.
		/// </summary>
		internal static void PutPreferences(String key, byte[] data) {
			IApplication app = IApplication.GetCurrentApp();
			key = "lineup/" + key;
			if (data == null) {
				data = new byte[0];
			}
			Storage.Write(1, true, key, data);
		}

		/// <summary>
		/// Reads the same slot and prefix that PutPreferences writes.
		/// </summary>
		internal static byte[] GetPreferences(String key) {
			IApplication app = IApplication.GetCurrentApp();
			key = "lineup/" + key;
			return Storage.Read(1, true, key);
		}
		
		/// <summary>
		/// Opens slot 1 only to test the key, and closes it even when Exists throws.
		/// </summary>
		internal static bool ExistPreferences(String key) {
			IApplication app = IApplication.GetCurrentApp();
			key = "lineup/" + key;
			Storage storage = Storage.Open(1, true);
			try {
				return storage.Exists(key);
			} finally {
				storage.Close();
			}
		}
	}
}
