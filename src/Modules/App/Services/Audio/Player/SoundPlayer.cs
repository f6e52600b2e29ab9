/*
 * Drives one AudioSource on the same GameObject. Initialize must run first; it caches the source,
 * its starting volume as the fade target, and the playback position. Update records the position
 * while the clip plays, and LateUpdate resumes any assigned clip that has stopped from that
 * position. Play fires a one-shot or cross-fades to a new clip with DOTween, and mute is simply a
 * volume near zero.
 */
using DG.Tweening;
using UnityEngine;

namespace Modules.App.Services.Audio.Player
{
    public class SoundPlayer : MonoBehaviour
    {
        private const float FadeOutDuration = 0.5f;
        private const float FadeInDuration = 1f;

        private AudioSource _audioSource;
        private float _defaultVolume;
        private int _lastPlayedTimeSamples;

        public SoundPlayer()
        {
        }

        public AudioSource AudioSource
        {
            get { return _audioSource; }
        }

        public AudioClip SourceClip
        {
            get { return _audioSource.clip; }
        }

        public void Initialize()
        {
            _audioSource = GetComponent<AudioSource>();
            _defaultVolume = _audioSource.volume;
            _lastPlayedTimeSamples = _audioSource.timeSamples;
        }

        public void Release()
        {
            _audioSource = null;
        }

        public void SetLoop(bool isLoop)
        {
            _audioSource.loop = isLoop;
        }

        public void Update()
        {
            if (_audioSource == null)
            {
                return;
            }

            if (_audioSource.clip != null && _audioSource.isPlaying)
            {
                // Update runs before LateUpdate each frame, so the resume uses the latest recorded
                // position.
                _lastPlayedTimeSamples = _audioSource.timeSamples;
            }
        }

        public void LateUpdate()
        {
            if (_audioSource == null)
            {
                return;
            }

            if (_audioSource.clip != null && _audioSource.isPlaying == false)
            {
                _audioSource.timeSamples = _lastPlayedTimeSamples;
                _audioSource.Play();
            }
        }

        public void Play(Sound sound, bool isOneShot)
        {
            if (sound == null || sound.Clip == null)
            {
                return;
            }

            if (isOneShot)
            {
                _audioSource.PlayOneShot(sound.Clip);
            }
            else
            {
                // Mute is read from the current volume, so a call made while it is under 0.01
                // leaves the track unchanged; one-shots skip this check.
                bool isMute = GetPlayerMute();
                if (isMute)
                {
                    return;
                }

                // An idle source starts silent and fades to the cached volume over one second. A
                // playing source fades out over half a second and swaps the clip only when that
                // fade completes.
                if (_audioSource.isPlaying == false)
                {
                    _audioSource.volume = 0;
                    PlayClip(sound.Clip);
                    _audioSource.DOFade(_defaultVolume, FadeInDuration).Play();
                }
                else
                {
                    _audioSource
                        .DOFade(0, FadeOutDuration)
                        .OnComplete(() =>
                        {
                            PlayClip(sound.Clip);
                            _audioSource.DOFade(_defaultVolume, FadeInDuration).Play();
                        })
                        .Play();
                }
            }
        }

        public void SetPlayerMute(bool isMute)
        {
            // Killing running fades first stops a pending fade from overwriting the new volume.
            // Unmuting sets the volume to 1, not to the cached default.
            _audioSource.DOKill();
            _audioSource.volume = isMute ? 0 : 1;
        }

        public bool GetPlayerMute()
        {
            return _audioSource.volume < 0.01f;
        }

        private void PlayClip(AudioClip clip)
        {
            _audioSource.clip = clip;
            _audioSource.Play();
            _lastPlayedTimeSamples = _audioSource.timeSamples;
        }
    }
}
