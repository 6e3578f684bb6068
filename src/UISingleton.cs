using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 此脚本用于管理UI单例
/// </summary>
public abstract class UISingleton<T> : MonoBehaviour where T : UISingleton<T>
{
    protected static T _instance;
    /// <summary>
    /// This is found lazily on first access, and again after OnDestroy clears it. It stays null
    /// while no active object of T exists.
    /// </summary>
    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<T>();
            }

            return _instance;
        }
    }

    /// <summary>
    /// Modifies the length of a list, builds or destroys the components in game when necessary
    /// </summary>
    public static void ModifyListSize<U>(int len, List<U> list, GameObject parent, GameObject prefab, System.Action<U> onInstantiate, System.Action<U> onDestroy, bool resetList)
        where U : MonoBehaviour
    {
        //destroy the extended items in the list
        while (list.Count > len)
        {
            // Rows are removed from the end, so the order of the survivors is kept.
            int last = list.Count - 1;
            U item = list[last];
            list.RemoveAt(last);
            if (onDestroy != null)
            {
                // onDestroy is called even when the item reference is already null.
                onDestroy(item);
            }
            if (item != null)
            {
                // Destroy is deferred to the end of the frame. Detaching first keeps the dying
                // object out of parent's children, which resetList reads below.
                item.transform.parent = null;
                Destroy(item.gameObject);
            }
        }

        //instantiate items and add them to list
        while (list.Count < len)
        {
            // The prefab must carry a U component. Otherwise a null entry is added.
            U item = NGUITools.AddChild(parent, prefab).GetComponent<U>();
            if (onInstantiate != null)
            {
                onInstantiate(item);
            }
            list.Add(item);
        }

        //reset list, sorts the item list by its sorting order in UI. 
        //this is needed since otherwise all instantiated items will be added in order even though the root object is a table. 
        //which makes sorting in game impossible
        if (resetList)
        {
            // The list is rebuilt in hierarchy order. Children without a U are skipped.
            list.Clear();
            Transform t = parent.transform;
            for (int i = 0, imax = t.childCount; i < imax; ++i)
            {
                U item = t.GetChild(i).GetComponent<U>();
                if (item != null)
                {
                    list.Add(item);
                }
            }
        }
    }

	#region common functionality
    public GameObject root;
    /// <summary>
    /// A subclass that declares its own OnDestroy replaces this one and must clear _instance
    /// itself, as UISkillSettings does.
    /// </summary>
    void OnDestroy()
    {
        root = null;
        _instance = null;
    }
	#endregion

}
