/*
 * Plays clips loaded by name from Resources/Sounds. Sound effects reuse an idle pooled AudioSource
 * or create a new one. Music always uses one looping source, so a new track replaces the current
 * one. PlayOnce skips the request when a clip of that name is already playing on any source.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Systems.SoundManagement {
	/// <summary>
	/// 名前でResourcesのサウンドを再生する
	/// </summary>
	public static class SoundManager {
		public enum SoundType {
			Se,
			Bgm,
		}

		static readonly List<AudioSource> s_SeSources = new List<AudioSource>();
		static AudioSource s_BgmSource;

		public static SoundType GetBgmType() {
			return SoundType.Bgm;
		}

		public static SoundType GetSeType() {
			return SoundType.Se;
		}

		/// <summary>再生する(BGMは一つだけでループ)</summary>
		public static AudioSource Play(string name, Vector3 position, SoundType type = SoundType.Se) {
			var clip = Resources.Load<AudioClip>("Sounds/" + name);
			if (clip == null) {
				// An unknown name returns null without creating a source, so callers must handle
				// null.
				return null;
			}
			AudioSource source;
			if (type == SoundType.Bgm) {
				// Created on the first Bgm play and reused after that, unless its GameObject has
				// been destroyed.
				source = s_BgmSource != null ? s_BgmSource : s_BgmSource = new GameObject("Bgm").AddComponent<AudioSource>();
			} else {
				// Drops sources whose GameObjects were destroyed, so Find never reads isPlaying on
				// one of them.
				s_SeSources.RemoveAll(se => se == null);
				source = s_SeSources.Find(se => !se.isPlaying);
				if (source == null) {
					source = new GameObject("Se").AddComponent<AudioSource>();
					s_SeSources.Add(source);
				}
			}
			source.transform.position = position;
			source.clip = clip;
			source.loop = type == SoundType.Bgm;
			source.Play();
			Debug.Log("sound: " + name);
			return source;
		}

		/// <summary>同じサウンドが再生中でなければ再生する</summary>
		public static AudioSource PlayOnce(string name, Vector3 position, SoundType type) {
			// Every source is checked whatever the requested type, so a sound effect playing under
			// a track's name also blocks that track.
			if (s_SeSources.Exists(se => se != null && se.isPlaying && se.clip.name == name) || (s_BgmSource != null && s_BgmSource.isPlaying && s_BgmSource.clip.name == name)) {
				return null;
			}
			return Play(name, position, type);
		}
	}
}
