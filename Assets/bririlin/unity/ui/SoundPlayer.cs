/*
 * Lazily created singleton that owns audio output: a pool of AudioSource ports on one GameObject,
 * per-type (BGM, SE) volume, mute and master-volume state, and a list of looping sounds that
 * receive live volume changes. Sounds ask it for a port by priority. It first frees finished
 * ports, then hands out an empty one, and otherwise displaces the lowest-priority occupant that is
 * no higher than the request. The volume and mute setters store the new value and push volume
 * times master volume to every listed sound of that type. PlayJingle ducks BGM to 0 while a jingle
 * plays, and repeated UpdateJingle calls restore it one second after the jingle stops.
 */
using UnityEngine;
using java.util;
using java.lang;
using System;

namespace bririlin.unity.ui
{
	///////////////////////////////////////////////////////////////////////////
	/**
	 * %Sound管理クラスです。
	 * <p>
	 * <UL>
	 * <LI>再生するための%Soundオブジェクトを生成します。
	 * <LI>音量設定を全体に適用せます。
	 * <LI>同時再生の制御をします。
	 * </UL>
	 * <br>
	 * <b style="font-size:120%">音量について</b><br>
	 * 音量はSonyEricssonMIDlet.MAX_VOLUMEの範囲で設定します。
	 * 0以下で設定した場合、ミュートと扱います。MAX_VOLUMEを超えた場合、MAX_VOLUMEで設定したものと扱います。
	 * <p>
	 * MIDiとMFIの音量はMIDiSound#VOLUMEで変更できます。
	 */
	public class SoundPlayer {

		///////////////////////////////////////////////////////////////////////////
		// 定数

		/**
		 * 最大音量。
		 */
		public const int MAX_VOLUME = 255;
		/**
		 * 最大プライオリティ。
		 */
		public const int MAX_PRIO = 255;

		/**
		 * BGMタイプ。
		 */
		public const int TYPE_BGM = 0;
		/**
		 * SEタイプ。
		 */
		public const int TYPE_SE = 1;
		/**
		 * タイプ最大数。
		 */
		public const int TYPE_MAX = TYPE_SE + 1;

		/**
		 * LOOPなし。
		 */
		public const int LOOP_NONE = 0;
		/**
		 * LOOP無限大。
		 */
		public const int LOOP_INFINITY = -1;
		/**
		 * LOOP最大値。
		 */
		public const int LOOP_MAX = 0xFF;

		/**
		 * ジングル状態。
		 */
		private enum JingleState {
			/// <summary>
			/// None means no jingle is active, Play means a jingle is sounding, and End means it
			/// has finished and the BGM restore is waiting out its delay.
			/// </summary>
			None = 0,
			Play,
			End
		}

		///////////////////////////////////////////////////////////////////////////
		// クラス関数

		/**
		 * 唯一のクラスオブジェクト。
		 */
		private static SoundPlayer instance_;

		///////////////////////////////////////////////////////////////////////////
		/**
		 * コンストラクタ。
		 */
		private SoundPlayer() {
			Init();
		}

		///////////////////////////////////////////////////////////////////////////
		/**
		 * 初期化処理。
		 */
		protected void Init() {
			// All port AudioSources hang off this one object. SetPortMax finds it again by the
			// name "SoundPlayer".
			GameObject gameObject = new GameObject("SoundPlayer");
			playingList_ = new Vector();

			// Both types start at 127 of MAX_VOLUME 255, roughly half volume.
			volume_[TYPE_BGM] = 127;
			volume_[TYPE_SE] = 127;

			mute_[TYPE_BGM] = false;
			mute_[TYPE_SE] = false;

			// The master volume is an int that SetMasterVolume clamps to 0..1, so it acts as an
			// on/off multiplier on the type volume.
			masterVolume_[TYPE_BGM] = 1;
			masterVolume_[TYPE_SE] = 1;

			// Four ports means at most four sounds play at once until SetPortMax changes the
			// count.
			port_ = new Port[4];
			for (var i = 0; i < port_.Length; i++) {
				port_[i] = new Port();
				port_[i].component = gameObject.AddComponent<AudioSource>();
				port_[i].component.playOnAwake = false;
			}

			// Silent mode is read once here; since IsSilentMode returns false, Play never skips.
			isSilentMode_ = IsSilentMode();
			UpdateOtherAudioPlay();
		}

		///////////////////////////////////////////////////////////////////////////
		// 公開関数

		///////////////////////////////////////////////////////////////////////////
		/**
		 * 再生中のリストに登録します.
		 *
		 * @param sb				サウンド。
		 */
		internal void AddPlayingList(SoundBase sb) {
			// The check keeps a sound from being listed twice, so one StopAll pass or one volume
			// push handles each sound once.
			if (!playingList_.Contains(sb)) {
				playingList_.AddElement(sb);
			}
		}

		///////////////////////////////////////////////////////////////////////

		protected Vector GetPlayingList() {
			return playingList_;
		}
		///////////////////////////////////////////////////////////////////////
		/**
		 * サウンドリストから削除する。
		 *
		 * @param sb				サウンド。
		 */
		internal void RemovePlayingList(SoundBase sb) {
			playingList_.RemoveElement(sb);
		}

		///////////////////////////////////////////////////////////////////////////
		/**
		 * オブジェクトを開放して、リソースを開放する。
		 */
		public void Dispose() {

			// A second call on a disposed player does nothing.
			if (instance_ == null) {
				return;
			}

			StopAll();

			// After this, the next GetInstance builds a fresh player through the private
			// constructor and Init.
			instance_ = null;
		}

		///////////////////////////////////////////////////////////////////////////
		/**
		 * 唯一のクラスオブジェクトを取得する。
		 *
		 * @return オブジェクト。
		 */
		public static SoundPlayer GetInstance() {
			if (instance_ == null) {
				instance_ = new SoundPlayer();
			}

			return instance_;
		}

		///////////////////////////////////////////////////////////////////////////
		/**
		 * ポート数による初期化。
		 *
		 * @param usePort			ポート数（0の場合は初期値）。
		 */
		public static void Init(bool usePort) {

			// The argument is ignored; the call always rebuilds the singleton with the default
			// four ports.
			if (instance_ != null) {
				instance_.Dispose();
			}

			GetInstance();
		}

		///////////////////////////////////////////////////////////////////////////
		/**
		 * サウンドの音量を変更する。
		 *
		 * @param type				サウンドのタイプの設定（MIDiSound#TYPE_MELODY、MIDiSound#TYPE_SE又はMFASound#TYPE_MAX）。<p>
		 *											 MFASound#TYPE_MAXの場合は、全てのタイプを一括で変更する。
		 * @param volume			音量。0は消音。MFASound#MAX_VOLUMEは最大の音量。
		 */
		public void SetVolume(int type, int volume) {
			// TYPE_MAX means "every type": the method recurses once for BGM and once for SE.
			if (type == TYPE_MAX) {
				for (int t = 0; t < TYPE_MAX; t++) {
					SetVolume(t, volume);
				}
				return;
			}
			volume_ [type] = volume;

			// Only sounds in the playing list, which SoundOGG fills with looping sounds, are
			// updated live. For example, volume 200 with master 1 sends 200; with master 0 it
			// sends 0.
			for (int i = 0; i < playingList_.Size(); i++) {
				SoundBase sb = (SoundBase)playingList_.ElementAt(i);
				if (type == sb.type_) {
					sb.SetVolume(volume_ [type] * masterVolume_ [type], mute_ [type]);
				}
			}
		}

		///////////////////////////////////////////////////////////////////////////
		/**
		 * サウンドのボリューム指定。
		 *
		 * 同時に 2 種類以上の音が流れている場合には、両方のクリッピングが発生します。
		 * そこで、たとえば2種類以上の音を同時に再生する場合は、setMasterVolumeのような
		 * メソッドで音量を下げ、それぞれの音量のバランスを保ったまま音量を下げるといった
		 * アプリケーション側の制御が、音質を保つうえで必要になります。
		 * また、複数の音が流れている場合には、自分が操作している音量がどのくらいかに
		 * 注意する必要があります。1 つの音を単独に利用する場合には、新たにmasterVolumeを
		 * コールするより、 WMAに渡された現在の音量値を優先します。
		 * @param type				サウンドのタイプの設定（MIDiSound#TYPE_MELODY、MIDiSound#TYPE_SE又はMFASound#TYPE_MAX）。<p>
		 *											 MFASound#TYPE_MAXの場合は、全てのタイプを一括で変更する。
		 * @param vol				音量(0 <= vol <= 1)
		 */
		private void SetMasterVolume(int type, int vol) {
			// Integer clamping leaves only 0 or 1, e.g. 5 becomes 1 and -3 becomes 0.
			if (vol < 0) {
				vol = 0;
			}
			if (vol > 1) {
				vol = 1;
			}

			// The modulo folds TYPE_MAX (2) back to index 0.
			masterVolume_ [type % TYPE_MAX] = vol;
			SetVolume(type, volume_ [type]);
		}

		///////////////////////////////////////////////////////////////////////////
		/**
		 * サウンドをミュートする。
		 *
		 * @param type				サウンドのタイプの設定（MIDiSound#TYPE_MELODY、MIDiSound#TYPE_SE又はMFASound#TYPE_MAX）。<p>
		 * @param mute				ミュート状態に設定する。
		 */
		public void SetMute(int type, bool mute) {
			if (type == TYPE_MAX) {
				for (int t = 0; t < TYPE_MAX; t++) {
					SetMute(t, mute);
				}
				return;
			}
			mute_ [type] = mute;

			// Mute is pushed through SetVolume with the stored level, so unmuting restores volume_
			// times masterVolume_ without losing the setting.
			for (int i = 0; i < playingList_.Size(); i++) {
				SoundBase sb = (SoundBase)playingList_.ElementAt(i);

				if (type == sb.type_) {
					sb.SetVolume(volume_ [type] * masterVolume_ [type], mute_ [type]);
				}
			}
		}

		///////////////////////////////////////////////////////////////////////////
		/**
		 * サウンドがミュート状態かを取得する。
		 *
		 * @param type				サウンドのタイプの設定（MIDiSound#TYPE_MELODY、MIDiSound#TYPE_SE又はMFASound#TYPE_MAX）。<p>
		 * @return サウンドがミュート状態なら true。
		 */
		public bool IsMute(int type) {
			return mute_ [type];
		}

		///////////////////////////////////////////////////////////////////////

		public void ReflectVolumeAndMute() {
			// Re-pushes the stored state to every listed sound: volume first, then mute.
			SetVolume(TYPE_BGM, volume_ [TYPE_BGM]);
			SetMute(TYPE_BGM, mute_ [TYPE_BGM]);

			SetVolume(TYPE_SE, volume_ [TYPE_SE]);
			SetMute(TYPE_SE, mute_ [TYPE_SE]);
		}

		///////////////////////////////////////////////////////////////////////////
		/**
		 * サウンドを再生する。
		 *
		 * @param s					サウンドオブジェクト。
		 */
		public void Play(SoundBase s) {
			if (isSilentMode_) {
				return;
			}

			// The effective level is volume_ times masterVolume_, e.g. 127 * 1 = 127, which
			// SoundOGG maps to about 0.5.
			s.Play(volume_ [s.type_] * masterVolume_ [s.type_], mute_ [s.type_]);
		}

		///////////////////////////////////////////////////////////////////////////
		/**
		 * 停止する。
		 *
		 * @param s					サウンドオブジェクト。
		 */
		public void Stop(SoundBase s) {
			s.Stop();
		}

		///////////////////////////////////////////////////////////////////////////
		/**
		 * 全てのサウンドを停止する。
		 */
		public void StopAll() {

			// The loop ends only once each sound's Stop has removed that sound from the list;
			// SoundOGG.Stop does this for looping sounds.
			while (!playingList_.IsEmpty()) {
				((SoundBase)playingList_.FirstElement()).Stop();
			}

			playingList_.RemoveAllElements();
		}

		///////////////////////////////////////////////////////////////////////////
		/**
		 * 再開。
		 * サウンドの初期化、復帰要求イベント時に動作させてください。
		 */
		public void Resume() {
			// Only flips suspend2_. Repeated calls with the same state return early.
			if (!suspend2_)
				return;

			suspend2_ = false;
		}

		///////////////////////////////////////////////////////////////////////////
		/**
		 * サスペンド。
		 * サウンドの初期化、復帰要求イベント時に動作させてください。
		 */
		public void Suspend() {
			if (suspend2_)
				return;

			suspend2_ = true;
		}

		///////////////////////////////////////////////////////////////////////////
		/**
		 * 空きのポートを取得する。
		 *
		 * @param priority			プライオリティ。
		 * @return					ポート。
		 */
		internal int GetPort(int priority) {
			for (var i = 0; i < port_.Length; i++) {
				// A port that still names a sound but whose AudioSource has stopped is treated as
				// finished and freed first.
				if (port_[i].sound != null && !port_[i].component.isPlaying) {
					RemovePort(i);
				}
			}

			int availablePort = -1;		// 空いてそうなポート（優先度最低の再生中のポートの中）
			// An empty port is always preferred over displacing anything.
			for (var i = 0; i < port_.Length; i++) {
				if (port_[i].sound == null) {
					// 再生していないなら、即使いましょう
					return i;
				}
			}

			// Every port is occupied here, so it scans priority levels from 0 up to the requested
			// one. A sound can displace only an equal or lower priority, and the first port at the
			// lowest level wins. For example, a request of 2 against ports at 3, 2, 1, 2 returns
			// index 2.
			for (int yourPriority = 0; yourPriority <= priority; yourPriority++) {
				for (int index = 0; index < port_.Length; index++) {
					if (port_[index].sound.priority_ == yourPriority) {
						return index;
					}
				}
			}

			// All ports hold sounds of higher priority than the request.
			return -1;
		}

		///////////////////////////////////////////////////////////////////////////
		/**
		 * サウンドに結び付いてるAudioSourceを取得。
		 */
		internal AudioSource GetAudioSource(SoundBase sound) {
			foreach (Port p in port_) {
				if (p.sound == sound) {
					return p.component;
				}
			}
			return null;
		}

		///////////////////////////////////////////////////////////////////////////
		/**
		 * ポートを解放する。
		 */
		internal void RemovePort(int port) {
			// Clearing the clip detaches the audio from the shared AudioSource so the port can
			// take a new sound.
			port_[port].component.clip = null;
			port_[port].sound = null;
		}

		///////////////////////////////////////////////////////////////////////////
		/**
		 * ポートを解放する。
		 */
		internal void RemovePort(SoundBase sound) {
			// Every port holding the sound is freed, not just the first.
			for (var portIndex = 0; portIndex < port_.Length; portIndex++) {
				if (port_[portIndex].sound == sound) {
					RemovePort(portIndex);
				}
			}
		}

		///////////////////////////////////////////////////////////////////////////
		/**
		 * ポートに再生ファイルをセットする。
		 *
		 * @param port				ポート
		 * @param sound				サウンド
		 */
		internal void SetPort(int port, SoundBase sound) {
			// The occupant is released before the new sound's clip (data_) is assigned.
			if (port_[port].sound != null) {
				RemovePort(port);
			}

			port_[port].component.clip = sound.data_;
			port_[port].sound = sound;
		}

		public bool IsSilentMode() {
			// マナーモードでも音を鳴らす
			return false;
		}

		public void OnReceive(object context, object intent) {
		}
		///////////////////////////////////////////////////////////////////////////
		/**
		 * 他のアプリケーションで音楽を再生中かどうか。
		 * @return					再生中ならtrue、それ以外ならfalse
		 */
		public bool IsOtherAudioPlay() {
			// UpdateOtherAudioPlay is empty and nothing assigns isOtherAudioPlay_, so this returns
			// false.
			UpdateOtherAudioPlay();
			return isOtherAudioPlay_;
		}

		///////////////////////////////////////////////////////////////////////

		public void UpdateOtherAudioPlay() {
		}

		public void SetPortMax(int max) {
			// Existing Port objects are carried over, so sounds on surviving ports keep playing.
			if (max == port_.Length) {
				return;
			}
			var gameObject = GameObject.Find("SoundPlayer");
			var newPort = new Port[max];
			// 常駐数が減った時の対応
			for (int i = 0; i < port_.Length; i++) {
				if (i < newPort.Length) {
					newPort[i] = port_[i];
				} else {
					RemovePort(i);
					// When shrinking, e.g. from 4 to 2, ports 2 and 3 are released and their
					// AudioSources destroyed.
					UnityEngine.Object.Destroy(port_[i].component);
				}
			}
			// 常駐数が増えた時の対応
			for (int i = 0; i < newPort.Length; i++) {
				if (newPort[i] == null) {
					newPort[i] = new Port();
					// When growing, e.g. from 4 to 6, ports 4 and 5 get new AudioSources on the
					// same GameObject.
					newPort[i].component = gameObject.AddComponent<AudioSource>();
					newPort[i].component.playOnAwake = false;
				}
			}
			port_ = newPort;
		}

		public int GetPortMax() {
			return port_.Length;
		}

		public void PlayJingle(SoundBase sound) {
			// Passing null ends the jingle: it stops the jingle and puts back the BGM volume saved
			// when the jingle started.
			if (sound == null) {
				jingleState_ = JingleState.None;
				if (jingle_ != null) {
					jingle_.Stop();
					jingle_ = null;
				}
				if (jingleBgmVolume_ != -1) {
					SetVolume(TYPE_BGM, jingleBgmVolume_);
					jingleBgmVolume_ = -1;
				}
			} else {
				// The -1 sentinel makes only the first jingle save the BGM level, so a second
				// jingle does not save the ducked 0. For example, with BGM at 127, jingles a then
				// b keep 127, and PlayJingle(null) restores 127.
				if (jingleBgmVolume_ == -1) {
					jingleBgmVolume_ = volume_[TYPE_BGM];
				}
				jingleState_ = JingleState.Play;
				jingle_ = sound;
				SetVolume(TYPE_BGM, 0);
				Play(sound);
			}
		}

		internal void UpdateJingle() {
			if (jingleState_ == JingleState.None) {
				return;
			} else if (jingleState_ == JingleState.Play) {
				// A PAUSED or NO_DATA state, or a lost reference, counts as the jingle having
				// ended, and the end time is stamped.
				if (jingle_ == null || jingle_.GetState() == SoundBase.PAUSED || jingle_.GetState() == SoundBase.NO_DATA) {
					jingleState_ = JingleState.End;
					jingle_ = null;
					jingleEndTime_ = JSystem.CurrentTimeMillis();
				}
			} else if (jingleState_ == JingleState.End) {
				long time = JSystem.CurrentTimeMillis() - jingleEndTime_;
				// BGM returns one second after the end, or at once if the clock has moved
				// backwards and the difference is negative.
				if (time < 0L || time >= 1000L) {
					PlayJingle(null);
				}
			}
		}

		///////////////////////////////////////////////////////////////////////////
		// インスタンス変数

		/**
		 * 状態。
		 * <p>
		 * 全体音量。
		 */
		private int[] volume_ = new int[TYPE_MAX];
		/**
		 * 状態。
		 * <p>
		 * ミュート。
		 */
		private bool[] mute_ = new bool[TYPE_MAX];
		/**
		 * 状態。
		 * <p>
		 * 全体ボリューム。
		 */
		private int[] masterVolume_ = new int[TYPE_MAX];

		/**
		 * 再生中のリスト。
		 */
		private Vector playingList_;

		/**
		 * ポート。
		 */
		internal Port[] port_;
		/**
		 * 状態。
		 * <p>
		 * 一時中断。
		 */
		private bool suspend_;
		/**
		 * 状態。
		 * <p>
		 * 一時中断。
		 */
		private SoundBase [] suspendSoundList_;
		/**
		 * 状態。
		 * <p>
		 * 一時中断。
		 */
		private bool suspend2_;
		/**
		 * 状態。
		 * <p>
		 * サイレントモード。
		 */
		private bool isSilentMode_;	// 再生しないので常にfalse
		/**
		 * 状態。
		 * <p>
		 * 他のアプリケーションで音楽を再生中かどうか。
		 */
		private bool isOtherAudioPlay_;	// 再生しないので常にfalse
		/// <summary>
		/// -1 means no BGM volume is saved. Any other value is the level PlayJingle(null) will
		/// restore.
		/// </summary>
		private int jingleBgmVolume_ = -1;
		private JingleState jingleState_;
		private SoundBase jingle_;
		/// <summary>
		/// The millisecond time at which the jingle was seen to end. UpdateJingle measures the
		/// one-second restore delay from it.
		/// </summary>
		private long jingleEndTime_;

		///////////////////////////////////////////////////////////////////////////
		/**
		 * ポートクラス。
		 */
		internal class Port {
			/**
			 * 状態。
			 * <p>
			 * コンポーネント。
			 */
			internal AudioSource component;

			/**
			 * サウンド。
			 */
			internal SoundBase sound;
		}
	}
}
