// Stand-in for the Unity engine (UnityEngine.AudioSource): the engine can't run here and plays no sound; a source
// keeps its settings and plays in silence for its clip's length, or on and on when it loops.
using System.Diagnostics;

namespace UnityEngine
{
	public sealed class AudioSource : Behaviour
	{
		private readonly Stopwatch clock_ = new Stopwatch();
		private bool playing_;
		private float start_;

		public AudioClip clip { get; set; }

		public bool loop { get; set; }

		public bool playOnAwake { get; set; } = true;

		public float volume { get; set; } = 1f;

		public float time
		{
			get
			{
				if (!playing_ || clip == null)
				{
					return start_;
				}
				float t = start_ + (float)clock_.Elapsed.TotalSeconds;
				return loop && clip.length_ > 0f ? t % clip.length_ : t;
			}
			set
			{
				start_ = value;
				clock_.Restart();
			}
		}

		public bool isPlaying
		{
			get
			{
				if (!playing_ || clip == null)
				{
					return false;
				}
				if (!loop && start_ + clock_.Elapsed.TotalSeconds >= clip.length_)
				{
					playing_ = false;
					start_ = 0f;
				}
				return playing_;
			}
		}

		public void Play()
		{
			playing_ = true;
			clock_.Restart();
		}

		public void Stop()
		{
			playing_ = false;
			start_ = 0f;
			clock_.Reset();
		}
	}
}
