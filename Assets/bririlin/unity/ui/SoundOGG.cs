/*
 * Wraps an AudioClip loaded from Unity Resources as a sound that plays through the SoundPlayer
 * singleton's port pool. Load(string) is the only working factory. Play, SetVolume and Stop each
 * run their body through RunOnUiThread. Play rewinds a clip that is already playing; otherwise it
 * stops the sound, ranks it by loop and type, claims a port from SoundPlayer and starts it.
 * Looping sounds also join SoundPlayer's playing list so that later volume and mute changes reach
 * them, and Stop undoes both registrations.
 */
using System.IO;
using UnityEngine;
using java.io;
using java.lang;
using System;

namespace bririlin.unity.ui
{
	///////////////////////////////////////////////////////////////////////////
	/**
	 * OggVorbis形式のSound表現クラスです。
	 */
	public class SoundOGG : SoundBase
	{
		///////////////////////////////////////////////////////////////////////////
		/**
		 * コンストラクタ
		 *
		 * @param p					データへの参照。
		 * @param type				種類。
		 * @param loop				ループ回数。
		 */
		private SoundOGG(AudioClip p, int type, int loop)
			: base(p, type, loop)
		{
		}
		///////////////////////////////////////////////////////////////////////////
		/**
		 * インストリームからサウンドオブジェクトを作成する。
		 *
		 * @param stream			入力ストリーム。
		 * @return オブジェクト。
		 * @exception IllegalArgumentException			引数が不正。
		 * @exception IOException								入出力が失敗している。
		 */
		public static SoundOGG Load(InputStream stream) {
			// Loading from a stream is not supported, so every call throws.
			throw new Exception("load:ストリームからのロードは対応していません。");
		}
		///////////////////////////////////////////////////////////////////////////
		/**
		 * バイナリデータからサウンドオブジェクトを作成する。
		 *
		 * @param data				バイナリデータ。
		 * @return オブジェクト。
		 * @exception IllegalArgumentException			引数が不正。
		 */
		public static SoundOGG Load(byte[] data) {
			// Loading from raw bytes is not supported either, so every call throws.
			throw new Exception("load:バイナリからのロードは対応していません。");
		}

		public static SoundOGG Load(string file) {
			// The text from the last dot onward is cut off because Resources.Load takes a path
			// without an extension, e.g. "se/hit.ogg" becomes "se/hit". A name with no dot is used
			// as is.
			int p = file.LastIndexOf('.');
			if (p != -1) {
				file = file.Substring(0, p);
			}

			return (SoundOGG)IApplication.GetCurrentApp().RunOnUiThread(delegate {
				// Every sound made here starts as a non-looping sound effect.
				return new SoundOGG(Resources.Load<AudioClip>(file), SoundPlayer.TYPE_SE, SoundPlayer.LOOP_NONE);
			}, true);
		}

		//////////////////////////////////////////////////////////////////////////
		// SoundBase実装

		///////////////////////////////////////////////////////////////////////

		public override void Play(int volume, bool mute) {
			IApplication.GetCurrentApp().RunOnUiThread(delegate {
				SoundPlayer player = SoundPlayer.GetInstance();
				try {
					// A sound that is already playing is only re-levelled and rewound to 0, so a
					// repeated Play restarts it without taking another port.
					if (track_ != null && state_ == PLAYING) {
						if (track_.isPlaying) {
							SetVolume(volume, mute);
							track_.time = 0;
							return;
						}
					}

					// Otherwise its port and playing-list entry are released before it competes
					// for a port again.
					Stop();

					// SEで消音時は再生しない
					if (type_ == SoundPlayer.TYPE_SE && mute) {
						return;
					}

					// Looping sounds outrank BGM, which outranks one-shot effects. GetPort uses
					// this rank to decide which sound may be displaced.
					if (loop_ != 0) {
						priority_ = MAX_PRIORITY;
					} else if (type_ == SoundPlayer.TYPE_BGM) {
						priority_ = NORM_PRIORITY;
					} else {
						priority_ = MIN_PRIORITY;
					}

					int port = player.GetPort(priority_);
					// When no port is free or displaceable, the sound is simply not played.
					if (port == -1) {
						return;
					}
					// なるべく全てのポートを使えるよう
					// 存在していたら上書き
					player.RemovePort(port);
					player.SetPort(port, this);

					SetVolume(volume, mute);
					track_.loop = loop_ != 0;
					if (loop_ != 0) {
						// Only looping sounds are tracked, so SoundPlayer's later volume and mute
						// changes reach them, while one-shot effects keep the level they started
						// with.
						player.AddPlayingList(this);
					}

					track_.Play();
				} catch (Exception e) {
					if (bririlin.common.cfg.Config.PRINT) {
						bririlin.unity.util.Log.Info(e);
					}
					// Stopping on failure releases whatever port or list entry was already
					// claimed.
					Stop();
				}
			}, true);
		}

		///////////////////////////////////////////////////////////////////////

		///////////////////////////////////////////////////////////////////////

		public override void SetVolume(int volume, bool mute) {
			if (track_ == null) {
				return;
			}
			IApplication.GetCurrentApp().RunOnUiThread(delegate {
				if (bririlin.common.cfg.Config.UNITY_EDITOR) { // 実機では無効
					// In the editor the level is cut to a tenth, e.g. 127 * 10 / 100 = 12.
					volume = volume * 10 / 100; // エディタでは音大きすぎるので最大値を1割まで引き下げる
				}
				try {
					if (mute) {
						track_.volume = 0f;
					} else {
						// Maps the 0..255 scale of SoundPlayer.MAX_VOLUME onto 0..1, e.g. 127 /
						// 255 ≈ 0.5.
						track_.volume = volume / 255f;
					}
				} catch (Exception e) {
					if (bririlin.common.cfg.Config.PRINT) {
						bririlin.unity.util.Log.Info(e);
					}
					Stop();
				}
			}, true);
		}

		///////////////////////////////////////////////////////////////////////

		public override void Stop() {
			IApplication.GetCurrentApp().RunOnUiThread(delegate {
				try {
					SoundPlayer player = SoundPlayer.GetInstance();
					if (track_ != null) {
						track_.Stop();
					}
					// Releases every port that still points at this sound, whether or not it was
					// playing.
					player.RemovePort(this);

					if (loop_ != 0) {
						player.RemovePlayingList(this);
					}
				} catch (Exception e) {
					if (bririlin.common.cfg.Config.PRINT) {
						bririlin.unity.util.Log.Info(e);
					}
				}
			}, true);
		}

		///////////////////////////////////////////////////////////////////////

		public override void Dispose() {
			// The sound is stopped and unregistered before base.Dispose runs.
			Stop();
			base.Dispose();
		}

		///////////////////////////////////////////////////////////////////////

		public override int GetState() {
			// SoundPlayer.UpdateJingle polls this value to see when a jingle has ended.
			return state_;
		}
	}
}
