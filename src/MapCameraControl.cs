/*
 * Keeps the camera over the player each frame, or for a cutscene stops following, tweens to a tile
 * with Come and tweens back with Back. Following resumes only when Back's tween completes, so Come
 * is expected to come before Back.
 */
using System;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// The map camera: follows the player, or pans to a tile and back for a cutscene.
/// </summary>
public class MapCameraControl : MonoSingleton<MapCameraControl>
{
    private const float PanSeconds = 0.5f;

    private bool following = true;

    void LateUpdate()
    {
        if (following && PlayerControl.Instance != null)
        {
            transform.position = CameraPos(PlayerControl.Instance.transform.position);
        }
    }

    /// <summary>
    /// Keeps the camera's own z, so whatever depth the target has never moves the camera off its
    /// viewing plane.
    /// </summary>
    private Vector3 CameraPos(Vector3 target)
    {
        return new Vector3(target.x, target.y, transform.position.z);
    }

    public void ShowMap(bool show)
    {
        Camera cam = GetComponent<Camera>();
        if (cam != null)
        {
            cam.enabled = show;
        }
    }

    public void Come(int x, int y, Action done)
    {
        following = false;
        Vector3 target = CameraPos(MapManager.Instance.GetMapNodeWorldPos(x, y, 9));
        transform.DOMove(target, PanSeconds).OnComplete(() =>
        {
            if (done != null)
            {
                done();
            }
        });
    }

    public void Back(Action done)
    {
        // Aims at where the player stands when Back is called; moves the player makes during the
        // tween are not tracked until following resumes.
        Vector3 target = CameraPos(PlayerControl.Instance.transform.position);
        transform.DOMove(target, PanSeconds).OnComplete(() =>
        {
            following = true;
            if (done != null)
            {
                done();
            }
        });
    }
}
