// Stand-in for UnityEngine's AudioClip and AudioSource: nothing is heard; a source plays for its
// clip's length of game time (Time.time), a looping one until Stop.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; } = 1f;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public float panLevel { get; set; } = 1f;
		bool playing;
		float start, pausedAt = -1f;

		public bool isPlaying { get { return playing && pausedAt < 0f && enabled && (loop || Time.time - start < clip.length); } }

		public void Play()
		{
			start = Time.time - (playing && pausedAt >= 0f ? pausedAt : 0f);
			pausedAt = -1f;
			playing = clip != null;
		}

		public void Pause()
		{
			if (isPlaying)
				pausedAt = Time.time - start;
		}

		public void Stop()
		{
			playing = false;
			pausedAt = -1f;
		}
	}
}
