/*
 * Drives a door sprite on the tile map. On start it registers itself with DoorManager, finds its
 * tile and snaps to that tile's position. Play runs the open or close clip and calls back when the
 * clip ends, optionally after half a second more. OpenDoor and CloseDoor jump straight to a first
 * or last frame, depending on which clip was last requested.
 */
using UnityEngine;
using System;
using System.Collections;

public class DoorControl : MonoBehaviour
{
    /// <summary>
    /// Tile coordinates are filled in by Start, and DoorManager looks doors up by them.
    /// </summary>
    public int tx;
    public int ty;

    public string openName;
    public string closeName;

    private tk2dSpriteAnimator animator;

    /// <summary>
    /// Whether the last Play call asked for the open clip; OpenDoor and CloseDoor read it to pick a
    /// frame.
    /// </summary>
    bool bOpen;
    
	// Use this for initialization
	void Start ()
    {
        DoorManager.Instance.AddDoorControl(this);
        tk2dTileMap map = MapManager.Instance.currMap.showMap;
        // Converts the world position into tile coordinates and writes them straight into tx and
        // ty.
        MapManager.Instance.currMap.showMap.GetTileAtPosition(this.transform.position, out tx, out ty);
        animator = GetComponent<tk2dSpriteAnimator>();

        Vector3 pos = map.GetTilePosition(tx, ty,9);
        // After snapping to the tile position, moves the door half a unit further along z.
        pos.z += 0.5f;
        this.transform.position = pos;
	}

    public void Play(bool isOpen, bool isWait, Action fl)
    {
        this.bOpen = isOpen;
        animator.Play(isOpen ? openName : closeName);
        // Assigning replaces any earlier completion handler, so only the latest Play's callback
        // fires. fl is called without a null check and must be non-null.
        animator.AnimationCompleted =
            delegate(tk2dSpriteAnimator anim, tk2dSpriteAnimationClip clip)
            {
                if (isWait)
                {
                    StartCoroutine(HandleWaitFinish(fl));
                }
                else
                {
                    fl();
                }
            };
    }

    public IEnumerator HandleWaitFinish(Action fl)
    {
        yield return new WaitForSeconds(0.5f);
        fl();
    }

    public void CloseDoor()
    {
        // When the open clip was last played, frame 0 of the current clip is shown; otherwise its
        // last frame is shown, so a 6-frame clip gives frame 5.
        if (this.bOpen)
        {
            animator.SetFrame(0);
        } 
        else
        {
            int max = animator.CurrentClip.frames.Length - 1;
            animator.SetFrame(max);
        }
    }

     public void OpenDoor()
    {
        // Mirror of CloseDoor: frame 0 when the close clip was last played, and the last frame of
        // the current clip otherwise.
        if (!this.bOpen)
        {
            animator.SetFrame(0);
        } 
        else
        {
            int max = animator.CurrentClip.frames.Length - 1;
            animator.SetFrame(max);
        }
    }
}
