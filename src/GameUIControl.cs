/*
 * Creates panels by instantiating Resources prefabs under the scene object named "UI Root",
 * creating that object if it is missing. Panels built through LoadUIToPoolNP are kept in a pool by
 * type. DeletePanel hides pooled panels instead of destroying them, and the next request shows
 * them again; other panels are destroyed. allowControl is the input lock that NotAllowControl and
 * AllowControl set for other code to read.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds the panels under the UI root (the prefab Resources/UI/&lt;GameUIType&gt;), locks and unlocks
/// the player's input, and shows tips, the load mask, the loading bar and the map-object cut-ins.
/// </summary>
public class GameUIControl : MonoSingleton<GameUIControl>
{
    public Panel_Loading ldPanel;
    public GameObject loadMask;

    public bool allowControl = true;

    /// <summary>
    /// Holds one pooled instance per type; an entry whose object was destroyed elsewhere compares
    /// equal to null under Unity and is built again.
    /// </summary>
    private Dictionary<GameUIType, GameObject> pool = new Dictionary<GameUIType, GameObject>();
    private UITips_panel tips;

    public bool IsLdPlaying
    {
        get { return ldPanel.isPlaying; }
    }

    void Awake()
    {
        // The load mask starts hidden until ShowLoadMask turns it on.
        loadMask.SetActive(false);
    }

    private GameObject Build(GameUIType type)
    {
        return LoadUI(type.ToString());
    }

    public GameObject LoadUI(string name)
    {
        GameObject root = GameObject.Find("UI Root");
        if (root == null)
        {
            root = new GameObject("UI Root");
        }
        GameObject go = NGUITools.AddChild(root, Resources.Load<GameObject>("UI/" + name));
        // Naming the instance after its prefab, instead of the default "(Clone)" name, lets
        // DeletePanel(GameUIType) find a panel outside the pool by its type name.
        go.name = name;
        return go;
    }

    public void LoadUINP(GameUIType type, Action<GameObject> done)
    {
        GameObject go = Build(type);
        // done runs at once, in the same call, with the new panel.
        if (done != null)
        {
            done(go);
        }
    }

    public void LoadUINoMaskNP(GameUIType type, Action<GameObject> done)
    {
        LoadUINP(type, done);
    }

    public void LoadUIToPoolNP(GameUIType type, Action<GameObject> done)
    {
        GameObject go;
        if (!pool.TryGetValue(type, out go) || go == null)
        {
            go = Build(type);
            pool[type] = go;
        }
        // The panel is activated on every request, because DeletePanel only hid it.
        go.SetActive(true);
        if (done != null)
        {
            done(go);
        }
    }

    public void DeletePanel(GameObject panel)
    {
        if (panel == null)
        {
            return;
        }
        // Pooled panels are only hidden, so the pool keeps a usable instance; any other panel is
        // destroyed.
        if (pool.ContainsValue(panel))
        {
            panel.SetActive(false);
        }
        else
        {
            Destroy(panel);
        }
    }

    public void DeletePanel(GameUIType type)
    {
        GameObject go;
        if (pool.TryGetValue(type, out go))
        {
            DeletePanel(go);
            return;
        }
        GameObject root = GameObject.Find("UI Root");
        // Transform.Find with a plain name searches only the direct children of UI Root, which is
        // where LoadUI places panels.
        Transform t = root == null ? null : root.transform.Find(type.ToString());
        if (t != null)
        {
            DeletePanel(t.gameObject);
        }
    }

    /// <summary>
    /// Destroys every pooled panel and empties the pool, so the next LoadUIToPoolNP builds each
    /// panel again.
    /// </summary>
    public void ClearPanelPool()
    {
        foreach (GameObject go in pool.Values)
        {
            if (go != null)
            {
                Destroy(go);
            }
        }
        pool.Clear();
    }

    public void NotAllowControl()
    {
        allowControl = false;
    }

    public void AllowControl()
    {
        allowControl = true;
    }

    public void ShowTips(bool show, string text)
    {
        // Only one tip is kept at a time: an existing tip is destroyed before a new one is made,
        // and ShowTips(false, ...) just removes the current one.
        if (tips != null)
        {
            Destroy(tips.gameObject);
            tips = null;
        }
        if (show)
        {
            GameObject root = GameObject.Find("UI Root");
            // Falls back to this object as the parent when there is no UI Root.
            tips = NGUITools.AddChild(root == null ? gameObject : root, Resources.Load<GameObject>("UI/UITips_panel")).GetComponent<UITips_panel>();
            tips.SetContent(text, null);
        }
    }

    public void ShowLoadMask(bool show)
    {
        loadMask.SetActive(show);
    }

    public void ShowLoading(bool show)
    {
        ldPanel.Show(show);
    }

    public void PlayLoading(float progress)
    {
        ldPanel.PlayLoading(progress);
    }

    public void PlayMutAnim(MutAnimType type, Action done)
    {
        // No cut-in is played for any type; done runs after one second.
        LogicHelper.WaitForSeconds(done, 1f);
    }
}
