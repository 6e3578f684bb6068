// Stand-in for 2D Toolkit's sprites and sprite animations (the asset is not on this machine).
// Sprites keep their names; an animation plays its clip's frames over the frame loop and then
// calls AnimationCompleted. A clip that the object's view does not list is a blank placeholder
// of four frames at its frame rate.
using System;
using System.Collections.Generic;
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
    public string spriteName = "";

    /// <summary>
    /// Only the name is recorded here, while the real sprite also switches the displayed sprite.
    /// </summary>
    public void SetSprite(string name) { spriteName = name; }
}

public class tk2dSprite : tk2dBaseSprite { }

[Serializable]
public class tk2dSpriteAnimationFrame
{
    public string spriteName;
}

[Serializable]
public class tk2dSpriteAnimationClip
{
    public string name;
    public float fps = 12f;
    public tk2dSpriteAnimationFrame[] frames = new tk2dSpriteAnimationFrame[4];
}

public class tk2dSpriteAnimator : MonoBehaviour
{
    public List<tk2dSpriteAnimationClip> clips = new List<tk2dSpriteAnimationClip>();

    public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;

    tk2dSpriteAnimationClip current;
    float frameTime;
    int frame;
    bool playing;

    public tk2dSpriteAnimationClip CurrentClip { get { return current; } }

    public void Play(string name)
    {
        current = clips.Find(c => c.name == name);
        if (current == null)
        {
            current = new tk2dSpriteAnimationClip { name = name };
            clips.Add(current);
        }
        frame = 0;
        frameTime = 0f;
        playing = true;
    }

    public void SetFrame(int f) { frame = f; frameTime = 0f; }

    void Update()
    {
        if (!playing || current == null) return;
        frameTime += Time.deltaTime;
        if (frameTime < 1f / current.fps) return;
        frameTime = 0f;
        frame++;
        if (frame < current.frames.Length) return;
        frame = current.frames.Length - 1;
        playing = false;
        if (AnimationCompleted != null) AnimationCompleted(this, current);
    }
}
