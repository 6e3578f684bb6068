/*
 * Caches skill effect prefabs by name and instantiates them on request. It keeps every instance it
 * makes, so that UnLoadPrefabs can destroy them along with the cache. Load must run for a name
 * before GetSkillFxAnim, which returns null for a name never loaded or for a prefab that was not
 * found.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads and keeps the skills' effect animations (prefabs Resources/SkillFx/&lt;fxName&gt;).
/// </summary>
public class BattleBuffMgr : MonoSingleton<BattleBuffMgr>
{
    private Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
    private List<GameObject> playing = new List<GameObject>();

    public void Init()
    {
        prefabs.Clear();
    }

    public void Load(string fxName, Action done)
    {
        // A prefab that is not found is cached as null, so each name is looked up only once until
        // the cache is cleared.
        if (!prefabs.ContainsKey(fxName))
        {
            prefabs[fxName] = Resources.Load<GameObject>("SkillFx/" + fxName);
        }
        LogicHelper.ExcuteCB(done);
    }

    public SkillFxAnim GetSkillFxAnim(string fxName)
    {
        GameObject prefab;
        if (!prefabs.TryGetValue(fxName, out prefab) || prefab == null)
        {
            return null;
        }
        GameObject go = Instantiate(prefab);
        playing.Add(go);
        SkillFxAnim anim = go.GetComponent<SkillFxAnim>();
        // An instance without a SkillFxAnim gets one added, so a found prefab always yields an
        // animation.
        return anim != null ? anim : go.AddComponent<SkillFxAnim>();
    }

    public void UnLoadPrefabs()
    {
        foreach (GameObject go in playing)
        {
            if (go != null)
            {
                Destroy(go);
            }
        }
        playing.Clear();
        prefabs.Clear();
    }
}
