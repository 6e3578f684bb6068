/*
 * Play shows root and hides it again within the same call, then invokes the optional callback
 * synchronously.
 */
using System;
using UnityEngine;

public class UITemperAnim : MonoSingleton<UITemperAnim>
{
    public GameObject root;

    public void Play(Action callback)
    {
        root.SetActive(true);

        Debug.Log("[Info] played a greate fx anim");

        root.SetActive(false);

        if (callback != null)
        {
            callback();
        }
    }
}
