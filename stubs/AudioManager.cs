// Replacement for the KanKikuchi.AudioManager package: SingletonMonoBehaviour, SEManager and BGMManager. No sound plays; the managers keep real AudioSources with clips named after the path.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace KanKikuchi.AudioManager
{
    /// <summary>Made on first use and kept across scene loads.</summary>
    public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
    {
        static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    var gameObject = new GameObject(typeof(T).Name);
                    DontDestroyOnLoad(gameObject);
                    instance = gameObject.AddComponent<T>();
                }
                return instance;
            }
        }
    }

    /// <summary>What both managers share: a source a clip, "BGM/stairway" and "stairway" naming the same clip "stairway".</summary>
    public abstract class AudioManagerBase<T> : SingletonMonoBehaviour<T> where T : MonoBehaviour
    {
        readonly List<AudioSource> sources = new List<AudioSource>();

        /// <summary>True where a new clip replaces the one playing, unless duplicates are allowed.</summary>
        protected virtual bool OneAtATime => false;

        public void Play(string audioPath, float volumeRate = 1, float delay = 0, float pitch = 1, bool isLoop = false, bool allowsDuplicate = false)
        {
            if (delay > 0) StartCoroutine(PlayLater(audioPath, volumeRate, delay, pitch, allowsDuplicate));
            else Begin(audioPath, volumeRate, pitch, allowsDuplicate);
        }

        public void Stop()
        {
            foreach (AudioSource source in sources) source.Stop();
        }

        /// <summary>The names of the clips playing now.</summary>
        public List<string> GetCurrentAudioNames() => sources.Where(s => s.isPlaying).Select(s => s.clip.name).ToList();

        /// <summary>Raises the clip's volume from 0 over the duration, starting it if it is not playing.</summary>
        public void FadeIn(string audioPath, float duration)
        {
            AudioSource source = sources.FirstOrDefault(s => s.isPlaying && s.clip.name == ClipName(audioPath)) ?? Begin(audioPath, 1, 1, false);
            StartCoroutine(RaiseVolume(source, source.volume, duration));
        }

        IEnumerator PlayLater(string audioPath, float volumeRate, float delay, float pitch, bool allowsDuplicate)
        {
            yield return new WaitForSeconds(delay);
            Begin(audioPath, volumeRate, pitch, allowsDuplicate);
        }

        IEnumerator RaiseVolume(AudioSource source, float volume, float duration)
        {
            for (float elapsed = 0; elapsed < duration; elapsed += Time.deltaTime)
            {
                source.volume = volume * elapsed / duration;
                yield return null;
            }
            source.volume = volume;
        }

        AudioSource Begin(string audioPath, float volumeRate, float pitch, bool allowsDuplicate)
        {
            if (OneAtATime && !allowsDuplicate) Stop();
            AudioSource source = sources.FirstOrDefault(s => !s.isPlaying);
            if (source == null) sources.Add(source = gameObject.AddComponent<AudioSource>());
            source.clip = new AudioClip { name = ClipName(audioPath) };
            source.volume = volumeRate;
            source.pitch = pitch;
            source.Play();
            return source;
        }

        static string ClipName(string audioPath) => audioPath.Substring(audioPath.LastIndexOf('/') + 1);
    }

    /// <summary>Sound effects: any number play at once.</summary>
    public class SEManager : AudioManagerBase<SEManager> { }

    /// <summary>Music: a new track replaces the one playing.</summary>
    public class BGMManager : AudioManagerBase<BGMManager>
    {
        protected override bool OneAtATime => true;
    }
}
