/*
 * Holds a sound clip with its type, loop count, priority and name, and registers each constructed
 * instance in a shared static list until Dispose removes it. Subclasses supply play, stop, volume
 * and state. The audio source is not stored; it is looked up from SoundPlayer for this instance on
 * each access.
 */
using UnityEngine;
using java.util;
using java.io;
using java.lang;

/// <summary>
/// Sound基底クラス
/// </summary>
namespace bririlin.unity.ui
{
	public abstract class SoundBase {

		/// <summary>
		/// Shared by all instances: each constructor appends itself and Dispose removes it, so an
		/// undisposed instance stays referenced here.
		/// </summary>
		protected static Vector soundList_ = new Vector();

		internal AudioClip data_;

		internal int type_;

		internal int loop_;
		internal int priority_;
		internal string name_ = "";

		protected const int MAX_VOLUME_SPF = 127;

		protected const int EVENT_END = -1;

		protected const int EVENT_LOOP = -2;

		protected const int EVENT_PAUSE = -3;

		public const int NO_DATA = 0;

		public const int READY = 1;

		public const int PLAYING = 2;

		public const int PAUSED = 3;

		public const int MIN_PRIORITY = 0;

		public const int NORM_PRIORITY = 1;

		public const int MAX_PRIORITY = 2;

		public SoundBase(AudioClip data, int type, int loop) {
			data_ = data;
			type_ = type;
			loop_ = loop;
			priority_ = 1;
			soundList_.AddElement(this);
		}

		public void SetName(string name) {
			name_ = name;
		}

		public string GetName() {
			return name_;
		}

		public abstract void Play(int volume, bool mute);


		public virtual void Dispose() {
			if (data_ != null) {
				IApplication.GetCurrentApp().RunOnUiThread(delegate {
					Resources.UnloadAsset(data_);
				}, true);
			}
			data_ = null;
			type_ = NO_DATA;

			soundList_.RemoveElement(this);
		}

		public int GetSoundType() {
			return type_;
		}

		public void SetSoundType(int type) {
			type_ = type;
		}

		public int GetLoop() {
			return loop_;
		}

		public void SetLoop(int loop) {
			loop_ = loop;

			// Only an attached source is changed; it loops forever just when the count equals
			// SoundPlayer.LOOP_INFINITY, otherwise looping is switched off.
			if (track_ != null) {
				track_.loop = loop == SoundPlayer.LOOP_INFINITY;
			}
		}

		public abstract void SetVolume(int volume, bool mute);

		protected AudioSource track_ {
			get {
				return SoundPlayer.GetInstance().GetAudioSource(this);
			}
		}

		public abstract void Stop();

		/// <summary>
		/// Derived on each read: no clip gives NO_DATA, a clip with no source or a stopped source
		/// gives PAUSED, and only a source whose isPlaying, read on the UI thread, is true gives
		/// PLAYING.
		/// </summary>
		protected int state_ {
			get {
				if (data_ == null) {
					return NO_DATA;
				} else if (track_ == null) {
					return PAUSED;
				} else if ((bool)IApplication.GetCurrentApp().RunOnUiThread(delegate {
					return track_.isPlaying;
				}, true)) {
					return PLAYING;
				} else {
					return PAUSED;
				}
			}
		}

		public abstract int GetState();

		public object GetData() {
			return data_;
		}

		public override string ToString() {
			return "[" + name_ + "] " + base.ToString();
		}

		public override int GetHashCode() {
			return base.GetHashCode();
		}
	}
}
