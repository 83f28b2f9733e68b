using Common;
using System.Collections.Generic;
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

        private List<PlayData> m_PlayDataList;

        void Update() { }

        /// <summary>
        /// SEを再生します。
        /// </summary>
        /// <param name="seType">再生する SE の種別。</param>
        /// <param name="position">SE を流す位置。</param>
        /// <param name="pitch">再生する SE のピッチ。</param>
        public void PlaySE(SEParam.SEType seType, Vector3? position = null, float? pitch = null) { }

        /// <summary>
        /// 再生していないピッチ付き AudioSource 情報を返します。
        /// </summary>
        private AudioSource SearchEmptyPitchAudioSource()
        {
            return null;
        }

        /// <summary>
        /// 指定した SE の現在の再生数を返します。
        /// </summary>
        private int GetPlayingCount(SEParam.SEType seType)
        {
            return 0;
        }

        /// <summary>
        /// 使用していない PlayData を返します。
        /// </summary>
        private PlayData SearchEmptyData()
        {
            return null;
        }

        /// <summary>
        /// SE の消音の設定を行います。
        /// </summary>
        /// <param name="isMute">消音にするかどうか。</param>
        public void SetMuteSE(bool isMute) { }

        // 0.01~1に変換して渡す
        private float ConvertVolume2dB(float volume)
        {
            return 0.0f;
        }
    }
}
