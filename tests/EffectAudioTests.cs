/*
 * Checks the effect pool and the sound manager, each on its own fresh root. PlayEffect must hand
 * out a second object while the first is in use, take back one whose particles have ended, and
 * leave no Effect one step after Clear. Pitched sound effects spread over the pitch sources, and
 * SetMuteSE moves the mixer's SE volume to its floor and back.
 */
using System.Linq;
using Games.Audios;
using Games.Effects;
using UnityEngine;
using UnityEngine.Audio;
using Xunit;

public class EffectAudioTests : SceneTest
{
    [Fact]
    public void AnEffectEndsWithItsParticlesAndIsReused()
    {
        var root = GameScene.Root();
        var effects = GameScene.EffectManager(root);
        GameScene.Activate(root);
        var first = effects.PlayEffect(EffectParam.EffectType.Attack, Vector3.one);
        Assert.Equal(Vector3.one, first.transform.position);
        var second = effects.PlayEffect(EffectParam.EffectType.Attack, Vector3.zero);
        Assert.NotSame(first, second);   // the first is still in use
        // After 1.2 s the first effect must have switched itself off, so the next PlayEffect can
        // reuse one of the two objects instead of making a third.
        Host.Run(1.2f);
        Assert.False(first.gameObject.activeSelf);
        var again = effects.PlayEffect(EffectParam.EffectType.Attack, Vector3.up);
        Assert.True(again == first || again == second);
        Assert.True(again.gameObject.activeSelf);
        Assert.Equal(Vector3.up, again.transform.position);

        effects.Clear();
        Host.Step();
        Assert.Empty(Object.FindObjectsOfType<Effect>());
    }

    [Fact]
    public void SoundEffectsRespectThePlayingLimitAndMute()
    {
        var root = GameScene.Root();
        var audio = GameScene.AudioManager(root);
        GameScene.Activate(root);
        var pitchSources = Field<AudioSource[]>(audio, "m_PitchAudioSource");
        // Three pitched plays in a row must leave every pitch source playing at pitch 1.5, while
        // only 2 PlayData entries count as playing.
        for (var i = 0; i < 3; i++) audio.PlaySE(SEParam.SEType.Attack01, Vector3.one, 1.5f);
        Assert.All(pitchSources, source => Assert.True(source.isPlaying));
        Assert.Equal(1.5f, pitchSources[0].pitch);
        Assert.Equal(2, Field<System.Collections.Generic.List<AudioManager.PlayData>>(audio, "m_PlayDataList").Count(d => d.IsPlaying));
        Host.Run(0.8f);              // a 1 s clip at pitch 1.5 ends after 0.67 s
        audio.PlaySE(SEParam.SEType.Attack01);
        // Once the pitched sounds have ended, a play with no position or pitch must go to the
        // plain m_AudioSource.
        Assert.True(Field<AudioSource>(audio, "m_AudioSource").isPlaying);

        var mixer = Field<AudioMixer>(audio, "m_AudioMixer");
        audio.SetMuteSE(true);
        mixer.GetFloat("volume_SE", out var muted);
        Assert.Equal(-80f, muted, 3);   // the mixer's floor: silent
        audio.SetMuteSE(false);
        // Unmuting must bring the linear volume back to 1, within 3 decimal places.
        Assert.Equal(1f, mixer.GetLinearVolumeFromMixerGroup("volume_SE"), 3);
    }
}
