// Stands in for the engine: sound sources hold their settings and record what they play; nothing is heard.
namespace UnityEngine {

	// A blank, named sound one second long unless the host gives another length.
	public class AudioClip : Object {
		public float length { get; set; } = 1f;
	}


	public class AudioListener {
		public static float volume { get; set; } = 1f;
	}


	// Play adds the clip to EngineHost.PlayedSounds; the source counts as playing until the clip's length has passed (or for ever when looping).
	public class AudioSource : Behaviour {
		internal AudioClip currentClip;
		internal bool playing;
		internal float startedAt;

		// Assigning a clip stops the sound that was playing.
		public AudioClip clip { get { return currentClip; } set { currentClip = value; playing = false; } }
		public bool loop { get; set; }
		public float volume { get; set; } = 1f;
		public bool ignoreListenerVolume { get; set; }
		public bool playOnAwake { get; set; } = true;

		public bool isPlaying {
			get { return playing && currentClip != null && (loop || Time.realtimeSinceStartup - startedAt < currentClip.length); }
		}

		public void Play() {
			if (currentClip == null) return;
			playing = true;
			startedAt = Time.realtimeSinceStartup;
			EngineHost.PlayedSounds.Add(currentClip);
		}

		public void Stop() { playing = false; }
	}
}
