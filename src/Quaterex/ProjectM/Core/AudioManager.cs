/*
 * Singleton that plays looping background music and one-shot sounds through two AudioSource
 * components on a single AudioRoot object. Initlize must run before any other call, since it
 * creates that object and both sources. Path-based requests start an asset load and queue its
 * enumerator in _loadingList. Tick steps each queued load once per call, and the load's callback
 * plays the clip. The GameMusic and GameSound player prefs default to 1; a value of 0 turns
 * requests into no-ops.
 */
using Quaterex.ProjectM.Core;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

namespace Quaterex.ProjectM.Core
{
    public class AudioManager
    {
        private static AudioManager _instance;
        private GameObject _audioRoot;
        private AudioSource _backGroundAudioSource;
        private AudioSource _soundAudioSource;

        private float _bgMusicVolume = 0.6f;
        private float _uiSoundVolume = 1.0f;
        private float _speechSoundVolume = 1.0f;

        private float _effectSoundVolume = 0.3f;

        private List<IEnumerator> _loadingList = new List<IEnumerator>();
        /// <summary>
        /// Finished loads are gathered here during Tick and removed afterwards, because removing
        /// them from _loadingList inside its foreach would throw.
        /// </summary>
        private List<IEnumerator> _loadingList2Remove = new List<IEnumerator>();

        protected AudioManager()
        {
        }

        public bool Initlize()
        {
            // The AudioSource created with the object becomes the looping music source. A second
            // source is added for sounds, so both sit on the same object as the one AudioListener.
            _audioRoot = new GameObject("AudioRoot", new System.Type[]
            {
                typeof(AudioSource),
                typeof(AudioListener)
            });
            _backGroundAudioSource = _audioRoot.GetComponent<AudioSource>();
            _backGroundAudioSource.playOnAwake = false;
            _backGroundAudioSource.loop = true;
            _soundAudioSource = _audioRoot.AddComponent<AudioSource>();
            _soundAudioSource.loop = false;
            _soundAudioSource.playOnAwake = false;
            return true;
        }

        public void Clear()
        {
            _backGroundAudioSource.Stop();
            _backGroundAudioSource.clip = null;
            _soundAudioSource.Stop();
            _soundAudioSource.clip = null;
            // Dropping the queued loads means their callbacks never run, so a clip still loading
            // when Clear is called is never played.
            _loadingList.Clear();
        }

        public void PlayBackGroundMusic(string music)
        {
            if (music == null)
            {
                return;
            }
            int gameMusicPlayerPref = PlayerPrefs.GetInt("GameMusic", 1);
            if (gameMusicPlayerPref == 0)
            {
                return;
            }
            // An empty name stops the current music, but only when the music pref is on. With
            // GameMusic set to 0, an empty name leaves any playing track untouched.
            if (string.IsNullOrEmpty(music))
            {
                _backGroundAudioSource.Stop();
                _backGroundAudioSource.clip = null;
                return;
            }
            IEnumerator task = ResourceManager.instance.LoadAsset(music, delegate(string path, UnityEngine.Object asset)
                {
                    AudioClip clip = asset as AudioClip;
                    // Requesting the clip that is already assigned doesn't restart it; the track
                    // keeps running from its current position.
                    if (clip != null && _backGroundAudioSource.clip != clip)
                    {
                        _backGroundAudioSource.clip = clip;
                        _backGroundAudioSource.volume = _bgMusicVolume;
                        _backGroundAudioSource.Play();
                    }
                });
            _loadingList.Add(task);
        }

        public void StopBackGroundMusic()
        {
            _backGroundAudioSource.Stop();
            _backGroundAudioSource.clip = null;
        }

        public void PlaySound(string sound)
        {
            if (sound == null)
            {
                return;
            }
            int gameSoundPlayerPref = PlayerPrefs.GetInt("GameSound", 1);
            if (gameSoundPlayerPref == 0)
            {
                return;
            }
            float volume = _uiSoundVolume;
            // Example: a path containing "/Characters/" uses the speech volume, and any other path
            // uses the UI volume; both start at 1.0.
            if (sound.Contains("/Characters/"))
            {
                volume = _speechSoundVolume;
            }
            IEnumerator task = ResourceManager.instance.LoadAsset(sound, delegate(string path, UnityEngine.Object asset)
                {
                    _soundAudioSource.PlayOneShot(asset as AudioClip, volume); 
                });
            _loadingList.Add(task);
        }

        public void PlaySound(UnityEngine.Object sound)
        {
            if (sound == null)
            {
                return;
            }
            int gameSoundPlayerPref = PlayerPrefs.GetInt("GameSound", 1);
            if (gameSoundPlayerPref == 0)
            {
                return;
            }
            // Unlike the path overload, this plays at once at the effect volume of 0.3, without
            // queueing a load.
            _soundAudioSource.PlayOneShot(sound as AudioClip, _effectSoundVolume);
        }

        public void StopSound()
        {
            _soundAudioSource.Stop();
        }

        public bool IsSoundPlaying()
        {
            return _soundAudioSource.isPlaying;
        }

        public void Tick()
        {
            // Each call advances every pending load by one MoveNext; a load that returns false is
            // finished.
            foreach (var task in _loadingList)
            {
                if (!task.MoveNext())
                {
                    _loadingList2Remove.Add(task);
                }
            }
            foreach (var task in _loadingList2Remove)
            {
                _loadingList.Remove(task);
            }
            _loadingList2Remove.Clear();
        }

        public static AudioManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new AudioManager();
                }
                return _instance;
            }
        }
    }
}
