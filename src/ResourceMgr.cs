/*
 * Generic asset cache loaded from asset bundles, with one scene singleton per subclass, found
 * through U. Assets are stored by group number and then by name, so a whole group can be dropped
 * at once. Load requests run as coroutines serialized by the loading flag: each waits for the
 * previous batch, fires onStart, loads each missing name, runs its callbacks and fires onEnd.
 * Unload calls remove cache entries and ask Unity to free assets that are no longer referenced.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class ResourceMgr<T, U> : MonoBehaviour where T : UnityEngine.Object where U : ResourceMgr<T, U>
{
    protected static U instance;
    /// <summary>
    /// Maps group number to name to asset. A name is cached at most once per group and is never
    /// replaced by a later load.
    /// </summary>
    private Dictionary<int, Dictionary<string, T>> resData = new Dictionary<int, Dictionary<string, T>>();
    public System.Action onStart;
    public System.Action onEnd;

    string uncompressedURL;
    string compressedURL;
    /// <summary>
    /// True while a batch is loading; other batches wait for it frame by frame.
    /// </summary>
    bool loading;
    /// <summary>
    /// Path of the bundle currently being loaded, used in the warning messages.
    /// </summary>
    string url;

    public static U Instance
    {
        get
        {
            // Found with FindObjectOfType on first access, and again after OnDestroy clears it.
            // Returns null when no such component is in the scene.
            if (ResourceMgr<T, U>.instance == null)
            {
                ResourceMgr<T, U>.instance = FindObjectOfType<U>();
            }
            return ResourceMgr<T, U>.instance;
        }
    }

    public void SetUncompressedURL(string url)
    {
        uncompressedURL = url;
    }

    public void SetCompressedURL(string url)
    {
        compressedURL = url;
    }

    //是否有资源
    public bool Has(string resName, int resGroup)
    {
        return resData.ContainsKey(resGroup)
            ? resData[resGroup].ContainsKey(resName) : false;
    }

    //获得资源
    public T Get(string resName, int resGroup)
    {
        // Throws when the group or the name is not cached; use Has or GetOrNull when the asset may
        // be missing.
        return resData[resGroup][resName];
    }

    public T GetOrNull(string resName, int resGroup)
    {
        return Has(resName, resGroup) ? resData[resGroup][resName] : null;
    }

    #region 加载资源
    //加载资源
    public void LoadUncompressed(string resName, int resGroup, Action callback = null)
    {
        // Each load overload wraps its names in a list and passes at most one callback form:
        // plain, single asset or asset list.
        StartCoroutine(LoadResource(new List<string> { resName }, resGroup, true, callback, null, null));
    }

    public void LoadUncompressed(string resName, int resGroup, Action<T> callback)
    {
        StartCoroutine(LoadResource(new List<string> { resName }, resGroup, true, null, callback, null));
    }

    public void LoadUncompressed(List<string> resNames, int resGroup, Action callback = null)
    {
        StartCoroutine(LoadResource(resNames, resGroup, true, callback, null, null));
    }

    public void LoadUncompressed(List<string> resNames, int resGroup, Action<List<T>> callback)
    {
        StartCoroutine(LoadResource(resNames, resGroup, true, null, null, callback));
    }

    //加载资源
    public void LoadCompressed(string resName, int resGroup, Action callback)
    {
        StartCoroutine(LoadResource(new List<string> { resName }, resGroup, false, callback, null, null));
    }

    public void LoadCompressed(string resName, int resGroup, Action<T> callback)
    {
        StartCoroutine(LoadResource(new List<string> { resName }, resGroup, false, null, callback, null));
    }

    //加载资源
    public void LoadCompressed(List<string> resNames, int resGroup, Action callback)
    {
        StartCoroutine(LoadResource(resNames, resGroup, false, callback, null, null));
    }

    //加载资源
    public void LoadCompressed(List<string> resNames, int resGroup, Action<List<T>> callback)
    {
        StartCoroutine(LoadResource(resNames, resGroup, false, null, null, callback));
    }

    //加载资源
    IEnumerator LoadResource(List<string> resNames, int resGroup, bool uncompressed, Action callback, Action<T> resCallback, Action<List<T>> resListCallback)
    {
        // Waits a frame at a time until the batch ahead finishes, so batches never load at the
        // same time.
        while (loading)
        {
            yield return 1;
        }

        loading = true;

        if (onStart != null)
        {
            onStart();
        }

        ProjFileManager pMgr = ProjFileManager.Instance;

        int len = resNames.Count;

        for (int i = 0; i < len; i++)
        {
            string resName = resNames[i];
            // Empty names and names already cached in this group are skipped without loading.
            if (!string.IsNullOrEmpty(resName) && !Has(resName, resGroup))
            {
                AssetBundle ab = null;
                if (uncompressed)
                {
                    // Uncompressed bundles are read from disk, with the file record value in the
                    // name. A base of "/data/" and a name of "icon" give
                    // "/data/icon__<record>.unity3d".
                    this.url = string.Format("{0}{1}__{2}.unity3d", uncompressedURL, resName, pMgr.GetFileRecord(resName));
                    ab = AssetBundle.LoadFromFile(this.url);
                    if (ab == null)
                    {
                        Debug.LogWarning("[Error] not find assetbundle, resName = " + resName + ", url = " + this.url);
                        continue;
                    }
                }
                else
                {
                    // Compressed bundles are downloaded through WWW from compressedURL plus the
                    // name plus ".unity3d", and the coroutine waits for the request to finish.
                    this.url = string.Format("{0}{1}.unity3d", compressedURL, resName);
                    WWW www = new WWW(this.url);
                    yield return www;
                    // On a download error the name is logged and skipped, and the request is
                    // disposed on both paths.
                    if (!string.IsNullOrEmpty(www.error))
                    {
                        Debug.LogWarning("[Error] not find assetbundle, resName = " + resName + ", url = " + this.url);
                        www.Dispose();
                        continue;
                    }
                    ab = www.assetBundle;
                    www.Dispose();
                }

                if (ab == null)
                {
                    yield return 1;
                    Debug.LogWarning("[Error] not find assetbundle, resName = " + resName + ", url = " + this.url);
                    continue;
                }

                // Loads the asset whose name matches the bundle name, filtered to type T.
                AssetBundleRequest rq = ab.LoadAssetAsync(resName, typeof(T));
                yield return rq;
                if (rq.asset == null)
                {
                    yield return 1;
                    Debug.LogWarning("[Error] rq not asset in, resName = " + resName + ", url = " + this.url);
                }

                // A missing asset, or one of another type, gives null, which is logged and not
                // cached.
                T res = rq.asset as T;

                if (res != null)
                {
                    if (!resData.ContainsKey(resGroup)) resData.Add(resGroup, new Dictionary<string, T>());
                    if (!resData[resGroup].ContainsKey(resName)) resData[resGroup].Add(resName, res);
                }
                else
                {
                    Debug.LogWarning("[Error] is not a " + typeof(T) + " asset, resName = " + resName + ", url + " + this.url);
                }

                // Unloading with false frees the bundle but keeps the loaded asset alive for the
                // cache.
                ab.Unload(false);
            }
        }

        // Callbacks run one frame after loading, in this order: plain, single, list.
        yield return 1;

        if (callback != null)
        {
            callback();
        }

        // The single callback gets the first name's asset, or null when it was not loaded.
        if (resCallback != null && resNames[0] != null)
        {
            resCallback(GetOrNull(resNames[0], resGroup));
        }

        if (resListCallback != null)
        {
            // Holds one entry per requested name, in request order, with null wherever nothing is
            // cached.
            List<T> r = new List<T>();
            for (int i = 0, max = resNames.Count; i < max; i++)
            {
                r.Add(GetOrNull(resNames[i], resGroup));
            }
            resListCallback(r);
        }

        if (onEnd != null)
        {
            onEnd();
        }

        // Released last, after onEnd, so the next waiting batch starts only when this batch's
        // callbacks are done.
        loading = false;
    }
    #endregion

    //卸载资源
    public void UnLoad(string resName, int resGroup)
    {
        UnLoad(new List<string> { resName }, resGroup);
    }

    //卸载资源
    public void UnLoad(List<string> resNames, int resGroup)
    {
        // Names are removed from the group, but the group itself stays even when it becomes empty.
        if (!resData.ContainsKey(resGroup))
        {
            return;
        }
        Dictionary<string, T> rd = resData[resGroup];
        for (int i = 0, max = resNames.Count; i < max; i++)
        {
            string resName = resNames[i];
            if (rd.ContainsKey(resName))
            {
                rd.Remove(resName);
            }
        }
        // Frees assets that nothing references any more, including those just dropped from the
        // cache.
        Resources.UnloadUnusedAssets();
    }

    public void UnLoad(int resGroup)
    {
        if (resData.ContainsKey(resGroup))
        {
            resData[resGroup].Clear();
            resData.Remove(resGroup);
            Resources.UnloadUnusedAssets();
        }
    }

    //卸载所有资源
    public void UnLoadAll()
    {
        foreach (var item in resData)
        {
            item.Value.Clear();
        }
        resData.Clear();
        Resources.UnloadUnusedAssets();
    }

    void OnDestroy()
    {
        // Clearing instance lets the Instance getter find a replacement later.
        instance = null;
        UnLoadAll();
    }
}
