/*
 * Places a map object on its tile and answers the player's tile checks through a width-by-height
 * footprint that starts at its current tile. Asking at it or stepping on it sends its mission a
 * param; Disable marks it gone and writes DoNotLoad into its save record, after which the
 * footprint answers nothing.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// A map object in the scene: its tiles, what asking at it or stepping on it does, and its saved state.
/// A disabled object (opened, smashed, picked up) no longer answers and is not placed again.
/// </summary>
public class MutableObjControl : MonoBehaviour
{
    private const float MoveSeconds = 0.25f;

    public MutableObjBase fixedData;
    public ItemLoadData loadData;
    public tk2dSprite mSprite;
    public int tX;
    public int tY;

    private bool inactive;
    private bool gone;

    public void Init(bool fromSave)
    {
        // A sprite on this object wins over one assigned in the inspector; Hide only hides the
        // sprite, and the footprint still answers.
        tk2dSprite own = GetComponent<tk2dSprite>();
        if (own != null)
        {
            mSprite = own;
        }
        mSprite.enabled = !fixedData.Hide;
        inactive = loadData.loadState == LoadState.LoadAndInactive;
        SetPoint(fixedData.x, fixedData.y);
    }

    void OnDestroy()
    {
        if (MapManager.Instance != null)
        {
            MapManager.Instance.RemoveMutObj(this);
        }
    }

    private void SetPoint(int x, int y)
    {
        tX = x;
        tY = y;
        transform.position = MapManager.Instance.GetMapNodeWorldPos(x, y, 9);
    }

    private bool InFootprint(int x, int y)
    {
        // Example: tX 3 and width 2 cover x 3 and 4; an inactive or gone object covers nothing.
        return !inactive && !gone && x >= tX && x < tX + fixedData.width && y >= tY && y < tY + fixedData.height;
    }

    public bool CheckAsk(int x, int y)
    {
        return InFootprint(x, y);
    }

    public bool CheckCollision(int x, int y)
    {
        // EventNode objects never block movement but can still be asked at or stepped on.
        return fixedData.mType != MutObjType.EventNode && InFootprint(x, y);
    }

    public bool CheckTrigger(int x, int y)
    {
        return InFootprint(x, y);
    }

    public void AskEvent()
    {
        SendToTask();
    }

    public void TriggerEvent()
    {
        SendToTask();
    }

    private void SendToTask()
    {
        // Objects with no mission id do nothing when asked at or stepped on.
        if (fixedData.taskID > 0)
        {
            MissionManager.Instance.SendParam(new MissionParam() { hashId = fixedData.taskID });
        }
    }

    public void Disable()
    {
        gone = true;
        SaveData();
    }

    public bool IsDisappear()
    {
        // True only when the object's mission exists and has reached Finished or later.
        if (fixedData.taskID <= 0)
        {
            return false;
        }
        Mission mission = MissionManager.Instance.GetMission(fixedData.taskID);
        return mission != null && mission.state >= Mission.Finished;
    }

    public void Move(int dx, int dy, Action done)
    {
        StartCoroutine(Slide(tX + dx, tY + dy, done));
    }

    private IEnumerator Slide(int x, int y, Action done)
    {
        Vector3 from = transform.position;
        // The tile is set before the slide starts, so footprint checks use the destination while
        // the object is still moving.
        tX = x;
        tY = y;
        Vector3 to = MapManager.Instance.GetMapNodeWorldPos(x, y, 9);
        for (float t = 0f; t < MoveSeconds; t += Time.deltaTime)
        {
            transform.position = Vector3.Lerp(from, to, t / MoveSeconds);
            yield return null;
        }
        // Snaps to the end, since the loop stops before t reaches MoveSeconds.
        transform.position = to;
        if (done != null)
        {
            done();
        }
    }

    public void PlayAnim(Action done)
    {
        tk2dSpriteAnimator anim = GetComponent<tk2dSpriteAnimator>();
        if (anim == null)
        {
            anim = gameObject.AddComponent<tk2dSpriteAnimator>();
        }
        anim.AnimationCompleted = (a, clip) =>
        {
            // Clears the handler so done runs once and later clips do not call it; the clip played
            // is named after the object's kind.
            a.AnimationCompleted = null;
            if (done != null)
            {
                done();
            }
        };
        anim.Play(fixedData.mType.ToString());
    }

    public void SaveData()
    {
        // Only a gone object changes its record; otherwise the loaded state stays as it was.
        if (gone)
        {
            loadData.loadState = LoadState.DoNotLoad;
        }
    }
}
