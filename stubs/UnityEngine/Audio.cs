// Stand-in for UnityEngine (Unity engine): AudioSource holds its clip, volume and play state; no sound is made.
namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        float _startedAt;
        bool _playing;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public int timeSamples { get; set; }
        // Playing from Play() until Stop(), or until a non-looping clip of known length has run out.
        public bool isPlaying => _playing && (loop || clip == null || clip.length <= 0 || Time.time - _startedAt < clip.length);
        public void Play() { _playing = true; _startedAt = Time.time; }
        public void Stop() { _playing = false; timeSamples = 0; }
        public readonly System.Collections.Generic.List<AudioClip> OneShots = new System.Collections.Generic.List<AudioClip>();
        public void PlayOneShot(AudioClip clip) => OneShots.Add(clip);
    }
}
