using UnityEngine;

/// <summary>
/// Music and sound effects: clips loaded through ResourceMgr, played on two AudioSources.
/// </summary>
public class AudioManager : ResourceMgr<AudioClip, AudioManager>
{
    public void Init()
    {
        throw new System.NotImplementedException();
    }

    public void PlaySound(SoundType type)
    {
        throw new System.NotImplementedException();
    }

    public void ClickPlay(SoundType type)
    {
        throw new System.NotImplementedException();
    }

    public void BGMAudioPlay(GameAreaType area)
    {
        throw new System.NotImplementedException();
    }

    public void BattleBGMPlay(BattleSound sound)
    {
        throw new System.NotImplementedException();
    }

    public void BattleBGMStop()
    {
        throw new System.NotImplementedException();
    }

    public void SkillEFPlay(BattleSound sound)
    {
        throw new System.NotImplementedException();
    }

    public void BattleOtherSoundPlay(BattleSound sound)
    {
        throw new System.NotImplementedException();
    }
}
