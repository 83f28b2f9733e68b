/*
 * Plays sound effects described by an SEParam asset and caps how many copies of each type are
 * tracked as playing at once. Each play claims a PlayData slot whose end time is the clip length
 * divided by the pitch. Update frees slots once that time passes, and GetPlayingCount counts the
 * live slots for one type. Unpitched effects share one AudioSource through PlayOneShot, while
 * pitched ones take an idle source from a separate array. SetMuteSE drives an AudioMixer parameter
 * in decibels.
 */
using Common;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Serialization;

namespace Games.Audios
{
    public class AudioManager : SingletonMonoBehaviour<AudioManager>
    {
        public class PlayData
        {
            public bool IsPlaying;
            public SEParam.SEType SEType;
            public float EndTime;
        }

        private static readonly string VOLUME_SE = "volume_SE";


        [SerializeField]
        private AudioMixer m_AudioMixer;

        [SerializeField]
        private SEParam m_SEParam;

        [SerializeField]
        private AudioSource m_AudioSource;

        [SerializeField]
        private AudioSource[] m_PitchAudioSource;

        /// <summary>
        /// Reusable pool of play records, created in Awake; slots are added when none is free and
        /// are not removed in the code shown.
        /// </summary>
        private List<PlayData> m_PlayDataList;

        protected override void Awake()
        {
            base.Awake();
            m_PlayDataList = new List<PlayData>();
        }

        void Update()
        {
            foreach (var playData in m_PlayDataList)
            {
                // Slots expire by elapsed time alone, without asking the AudioSource whether it is
                // still playing.
                if (playData.IsPlaying && playData.EndTime <= Time.time)
                {
                    playData.IsPlaying = false;
                }
            }
        }

        /// <summary>
        /// SEを再生します。
        /// </summary>
        /// <param name="seType">再生する SE の種別。</param>
        /// <param name="position">SE を流す位置。</param>
        /// <param name="pitch">再生する SE のピッチ。</param>
        public void PlaySE(SEParam.SEType seType, Vector3? position = null, float? pitch = null)
        {
            var seData = m_SEParam.GetData(seType);
            // A MaxPlayingCount of 0 or less means this type never plays.
            if (GetPlayingCount(seType) >= seData.MaxPlayingCount)
            {
                return;
            }

            // A pitched sound gets its own source because AudioSource.pitch applies to everything
            // that source plays. When every pitched source is busy, the sound is dropped.
            var audioSource = pitch.HasValue ? SearchEmptyPitchAudioSource() : m_AudioSource;
            if (audioSource == null)
            {
                return;
            }

            if (position.HasValue)
            {
                // Moving the source also moves the shared unpitched source for any sound still
                // playing on it.
                audioSource.transform.position = position.Value;
            }

            if (pitch.HasValue)
            {
                audioSource.pitch = pitch.Value;
                audioSource.clip = seData.Clip;
                audioSource.SetVolume(seData.Volume);
                audioSource.Play();
            }
            else
            {
                // PlayOneShot lets several unpitched clips overlap on the one shared source.
                audioSource.PlayOneShot(seData.Clip, seData.Volume);
            }

            var playData = SearchEmptyData();
            playData.IsPlaying = true;
            playData.SEType = seType;
            // Example: a 2 s clip at pitch 2 is tracked for 1 s; without a pitch it is tracked for
            // the full 2 s.
            playData.EndTime = Time.time + seData.Clip.length / (pitch ?? 1f);
        }

        /// <summary>
        /// 再生していないピッチ付き AudioSource 情報を返します。
        /// </summary>
        private AudioSource SearchEmptyPitchAudioSource()
        {
            return m_PitchAudioSource.FirstOrDefault(audioSource => !audioSource.isPlaying);
        }

        /// <summary>
        /// 指定した SE の現在の再生数を返します。
        /// </summary>
        private int GetPlayingCount(SEParam.SEType seType)
        {
            return m_PlayDataList.Count(playData => playData.IsPlaying && playData.SEType == seType);
        }

        /// <summary>
        /// 使用していない PlayData を返します。
        /// </summary>
        private PlayData SearchEmptyData()
        {
            var playData = m_PlayDataList.Find(data => !data.IsPlaying);
            if (playData == null)
            {
                playData = new PlayData();
                m_PlayDataList.Add(playData);
            }
            return playData;
        }

        /// <summary>
        /// SE の消音の設定を行います。
        /// </summary>
        /// <param name="isMute">消音にするかどうか。</param>
        public void SetMuteSE(bool isMute)
        {
            // Unmuting passes full level, which converts to 0 dB.
            m_AudioMixer.SetFloat(VOLUME_SE, ConvertVolume2dB(isMute ? 0.0f : 1.0f));
        }

        // 0.0001~1に変換して渡す(0.0001はミキサーの最小の-80dB)
        private float ConvertVolume2dB(float volume)
        {
            // Computes 20·log10 of the clamped level: 1 gives 0 dB and 0.5 gives about −6 dB.
            return 20.0f * Mathf.Log10(Mathf.Clamp(volume, 0.0001f, 1.0f));
        }
    }
}
