/*
 * Plays background music and sound effects on two AudioSources that it creates under itself on
 * first use. Clips are loaded from Resources/Audio by name and cached, including a null result for
 * a name not found. The current area track is remembered in areaMusic. While battleMusic is set, a
 * new area track is only stored and not played. BattleBGMStop clears the flag and resumes the
 * stored area track.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Music and sound effects: clips loaded through ResourceMgr, played on two AudioSources.
/// </summary>
public class AudioManager : ResourceMgr<AudioClip, AudioManager>
{
    private AudioSource music;
    private AudioSource sound;

    private Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();

    private AudioClip areaMusic;
    private bool battleMusic;

    public void Init()
    {
        // The music source guards creation, so the repeated Init calls from PlayMusic, PlayEffect
        // and BattleBGMStop never make a second pair of sources.
        if (music == null)
        {
            music = new GameObject("Music").AddComponent<AudioSource>();
            music.transform.SetParent(transform, false);
            music.loop = true;
            sound = new GameObject("Sound").AddComponent<AudioSource>();
            sound.transform.SetParent(transform, false);
        }
    }

    AudioClip GetClip(string name)
    {
        AudioClip clip;
        if (!clips.TryGetValue(name, out clip))
        {
            clip = Resources.Load<AudioClip>("Audio/" + name);
            clips[name] = clip;
        }
        return clip;
    }

    void PlayMusic(AudioClip clip)
    {
        Init();
        // Asking for the track that is already playing leaves it running instead of restarting it.
        if (music.clip == clip && music.isPlaying)
        {
            return;
        }
        music.clip = clip;
        music.Play();
    }

    void PlayEffect(string name)
    {
        Init();
        // All effects share one source, so a new effect cuts off any effect still playing.
        sound.clip = GetClip(name);
        sound.Play();
    }

    public void PlaySound(SoundType type)
    {
        PlayEffect(type.ToString());
    }

    public void ClickPlay(SoundType type)
    {
        PlayEffect(type.ToString());
    }

    public void BGMAudioPlay(GameAreaType area)
    {
        areaMusic = GetClip("BGM_" + area);
        if (!battleMusic)
        {
            PlayMusic(areaMusic);
        }
    }

    public void BattleBGMPlay(BattleSound sound)
    {
        battleMusic = true;
        PlayMusic(GetClip("Battle_" + sound));
    }

    public void BattleBGMStop()
    {
        Init();
        // Because the source is stopped and its clip cleared, the area track below always starts
        // afresh.
        battleMusic = false;
        music.Stop();
        music.clip = null;
        if (areaMusic != null)
        {
            PlayMusic(areaMusic);
        }
    }

    public void SkillEFPlay(BattleSound sound)
    {
        PlayEffect("Skill_" + sound);
    }

    public void BattleOtherSoundPlay(BattleSound sound)
    {
        PlayEffect("Battle_" + sound);
    }
}
