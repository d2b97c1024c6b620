// Stand-in for the Unity engine: audio clips, sources and the listener. Nothing is heard; a source keeps
// playing (isPlaying) from Play until Stop, or until its clip's length has passed unless it loops.
namespace UnityEngine {
public class AudioClip : Object {
	public float length { get; private set; }
	/// <summary>
	/// Create ignores channels and stream, which Unity keeps on the clip
	/// </summary>
	public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
		new AudioClip { name = name, length = (float)lengthSamples / frequency };
}

public class AudioSource : Behaviour {
	public AudioClip clip;
	public float volume = 1f, dopplerLevel = 1f, spread, minDistance = 1f, maxDistance = 500f;
	public bool loop;
	bool playing, paused;
	float start, pausedAt;

	public bool isPlaying => playing && !paused && clip != null && (loop || Time.time - start < clip.length);
	public void Play() { playing = true; paused = false; start = Time.time; }
	public void Stop() { playing = paused = false; }
	public void Pause() { if (isPlaying) { paused = true; pausedAt = Time.time; } }
	public void UnPause() { if (paused) { paused = false; start += Time.time - pausedAt; } }
}

public class AudioListener : Behaviour {
	public static float volume = 1f;
}
}
