// Stand-in for the Unity engine's audio (no sound device): sources keep their settings and play for the clip's length.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length = 1;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1, spatialBlend, minDistance = 1, maxDistance = 500;
        public bool loop, playOnAwake = true;
        float playingUntil = -1;
        public bool isPlaying { get { return playingUntil >= 0 && (loop || Time.time < playingUntil); } }
        public void Play() { playingUntil = Time.time + (clip != null ? clip.length : 0); }
        public void Pause() { playingUntil = -1; }
        public void Stop() { playingUntil = -1; }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1) { }
    }
}
