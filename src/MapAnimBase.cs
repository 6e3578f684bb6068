/*
 * Base for map animations. It caches the tk2d sprite in Awake and provides Play and Stop for
 * subclasses to override; the base versions do nothing.
 */
using UnityEngine;

public class MapAnimBase : MonoBehaviour
{
    public bool isPlaying { get; protected set; }

    protected tk2dSprite sprite;

    protected void Awake()
    {
        sprite = this.GetComponent<tk2dSprite>();
    }

    public virtual void Play()
    {

    }

    public virtual void Stop()
    {

    }
}
