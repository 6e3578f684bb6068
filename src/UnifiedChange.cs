/*
 * Static helpers that walk Transform hierarchies. They re-resolve shaders by name, tag and retag
 * label fonts, count font and atlas use into dictionaries the caller supplies, add map area nodes,
 * parse area ranges, and build the RenderQCtrl tree that RenderQCtrl.Arrange later numbers. Most
 * helpers recurse through every descendant, but AddMapAreaNode touches only direct children and
 * ChangerFont skips the object it is given. The static count field is shared by all ChangerFont
 * calls and is not reset here.
 */
using UnityEngine;
using System.Collections.Generic;

public static class UnifiedChange
{
    /// <summary>
    /// 重设游戏对象中Renderer组件材质的Shader属性
    /// </summary>
    /// <param name="target">目标游戏对象</param>
    public static void ResetShader(this Transform target)
    {
        // target may be null; both the renderer work and the recursion are guarded against that.
        Renderer rend = null;
        if (target != null)
            rend = target.GetComponent<Renderer>();
        if (rend != null)
        {
            // Each material's shader is replaced by the result of Shader.Find on its own name,
            // first for sharedMaterial and then for each entry of sharedMaterials. These are
            // shared materials, so every renderer using the same asset sees the change.
            Material mat = rend.sharedMaterial;
            if (mat != null)
                mat.shader = Shader.Find(mat.shader.name);
            mat = rend.sharedMaterial;
            if (mat != null)
                mat.shader = Shader.Find(mat.shader.name);
            if (rend.sharedMaterials != null)
                for (int i = 0; i < rend.sharedMaterials.Length; i++)
                {
                    mat = rend.sharedMaterials[i];
                    if (mat != null)
                        mat.shader = Shader.Find(mat.shader.name);
                }
            if (rend.sharedMaterials != null)
                for (int i = 0; i < rend.sharedMaterials.Length; i++)
                {
                    mat = rend.sharedMaterials[i];
                    if (mat != null)
                        mat.shader = Shader.Find(mat.shader.name);
                }
            // The trail goes through material instead, so the change applies to that trail's own
            // material instance.
            TrailRenderer tr = rend.GetComponent<TrailRenderer>();
            if (tr != null)
                tr.material.shader = Shader.Find(tr.material.shader.name);
        }

        // Children are visited whether or not this object has a renderer.
        if (target != null)
        {
            int count = target.childCount;
            for (int i = 0; i < count; i++)
                ResetShader(target.GetChild(i));
        }
    }

    /// <summary>
    /// 添加Label类型记录
    /// </summary>
    /// <param name="panel">目标游戏对象</param>
    public static void AddLabelTypeRecord(Transform panel)
    {
        // Only labels without a RecordLabelType get one, so repeated calls add no duplicates.
        if (panel.GetComponent<UILabel>() != null && panel.GetComponent<RecordLabelType>() == null)
            panel.gameObject.AddComponent<RecordLabelType>();

        int count = panel.childCount;
        for (int i = 0; i < count; i++)
            AddLabelTypeRecord(panel.GetChild(i));
    }

    public static int count;

    /// <summary>
    /// 更换游戏对象的Label字体
    /// </summary>
    /// <param name="panel">游戏对象</param>
    /// <param name="f">使用的字体</param>
    /// <param name="t">更换为的字体</param>
    public static void ChangerFont(Transform panel, FontType f, FontType t)
    {
        // This local count shadows the static field, which is why the counter below is written as
        // UnifiedChange.count.
        int count = panel.childCount;
        for (int i = 0; i < count; i++)
        {
            Transform next = panel.GetChild(i);
            RecordLabelType rlt = next.GetComponent<RecordLabelType>();
            // Each retagged label adds one to the shared counter; only descendants are checked,
            // never the object passed in.
            if (rlt != null && rlt.fontType == f)
            {
                UnifiedChange.count++;
                rlt.fontType = t;
            }
            ChangerFont(next, f, t);
        }
    }

    /// <summary>
    /// 记录游戏对象的Label字体使用信息
    /// </summary>
    /// <param name="path">路径</param>
    /// <param name="panel">游戏对象</param>
    /// <param name="datas">字体使用数据</param>
    public static void CountFont(string path, Transform panel, Dictionary<string, int> datas)
    {
        UILabel ul = panel.GetComponent<UILabel>();
        if (ul != null)
        {
            string key;
            // Labels without a TrueType font are tallied under the key "null".
            if (ul.trueTypeFont != null)
                key = ul.trueTypeFont.name;
            else
                key = "null";
            if (datas.ContainsKey(key))
                datas[key]++;
            else
                datas.Add(key, 1);

            bool noFontScript = true;
            if (panel.GetComponent<RecordLabelType>() != null)
            {
                // These two keys are incremented with the indexer, so the caller must add them to
                // datas beforehand; otherwise a KeyNotFoundException is thrown.
                datas["RecordLabelType"]++;
                noFontScript = false;
            }
            if (panel.GetComponent<SetLabelFont>() != null)
            {
                datas["SetLabelFont"]++;
                noFontScript = false;
            }
            if (noFontScript)
                Debug.Log(path + "没有使用脚本设置字体。");
        }

        int count = panel.childCount;
        for (int i = 0; i < count; i++)
        {
            Transform next = panel.GetChild(i);
            // Paths grow as dotted names, so a child Label under path Root is logged as
            // "Root.Label".
            CountFont(path + "." + next.name, next, datas);
        }
    }

    /// <summary>
    /// 记录游戏对象的Atlas使用信息
    /// </summary>
    /// <param name="panel">游戏对象</param>
    /// <param name="datas">Atlas使用数据</param>
    public static void CountAtlas(Transform panel, Dictionary<string, int> datas)
    {
        UISprite us = panel.GetComponent<UISprite>();
        // Sprites with no atlas are not counted.
        if (us != null && us.atlas != null)
        {
            string key = us.atlas.name;
            if (datas.ContainsKey(key))
                datas[key]++;
            else
                datas.Add(key, 1);
        }

        int count = panel.childCount;
        for (int i = 0; i < count; i++)
        {
            CountAtlas(panel.GetChild(i), datas);
        }
    }

    /// <summary>
    /// 为游戏对象添加地图区域节点
    /// </summary>
    /// <param name="panel">目标游戏对象</param>
    public static void AddMapAreaNode(Transform panel)
    {
        // Only direct children get a node, and children that already have a MapAreaNode keep their
        // current settings.
        int count = panel.childCount;
        for (int i = 0; i < count; i++)
        {
            Transform next = panel.GetChild(i);
            if (next.GetComponent<MapAreaNode>() == null)
            {
                MapAreaNode man = next.gameObject.AddComponent<MapAreaNode>();
                man.mapArea = MapAreaType.Undefined;
                man.gameArea = GameAreaType.Undefined;
            }
        }
    }

    public static List<GameAreaType> GetGameAreas(string range)
    {
        Debug.Log("range=" + range);
        List<GameAreaType> listArea = new List<GameAreaType>();
        // Items are separated by '#'; "a-b" is an inclusive range and a single number is one area.
        // For example, "1-3#7" gives areas 1, 2 and 3 (each only if it is a defined GameAreaType
        // value) and then 7, and RemoveEmptyEntries drops empty items.
        string[] spaArea = range.Split(new char[] { '#' }, System.StringSplitOptions.RemoveEmptyEntries);
        foreach (string item in spaArea)
            if (item.Contains("-"))
            {
                string[] spaValue = item.Split(new char[] { '-' }, System.StringSplitOptions.RemoveEmptyEntries);
                // Convert.ToInt32 throws FormatException for a non-numeric part, and an item like
                // "5-" leaves only one part, so spaValue[1] throws IndexOutOfRangeException.
                int begin = System.Convert.ToInt32(spaValue[0]);
                int end = System.Convert.ToInt32(spaValue[1]);
                // Range members that are not defined in GameAreaType are skipped, whereas single
                // numbers are cast without that check.
                for (int i = begin; i <= end; i++)
                    if (System.Enum.IsDefined(typeof(GameAreaType), i))
                        listArea.Add((GameAreaType)i);
            }
            else
                listArea.Add((GameAreaType)System.Convert.ToInt32(item));
        return listArea;
    }

    public static void ShowListLog<T>(List<T> arr)
    {
        // Every item, null included, is followed by "_", so a list of 1 and null logs "1_null_".
        string str = string.Empty;
        foreach (T item in arr)
        {
            if (item != null)
                str += item.ToString();
            else
                str += "null";
            str += "_";
        }
        Debug.Log(str);
    }


    public static void AddRenderQCtrlX(Transform target)
    {
        // An existing controller is reused and forced to the Effect type.
        RenderQCtrl rq = target.GetComponent<RenderQCtrl>();
        if (rq == null)
            rq = target.gameObject.AddComponent<RenderQCtrl>();
        rq.rqcType = RQCType.Effect;

        Transform tmp = target.parent;
        // Walks up to the nearest ancestor controller and rebuilds its child list so the target is
        // picked up; ancestors further up are not touched.
        while (tmp != null)
        {
            rq = tmp.GetComponent<RenderQCtrl>();
            if (rq != null)
            {
                rq.ReGetChilds();
                break;
            }
            tmp = tmp.parent;
        }
    }

    public static void AddRenderQCtrlAuto(GameObject target)
    {
        RenderQCtrl rq = target.AddComponent<RenderQCtrl>();
        rq.rqcType = RQCType.Root;
        rq.childs = new List<RenderQCtrl>();
        int count = target.transform.childCount;
        for (int i = 0; i < count; i++)
        {
            AddRenderQCtrlGD(target.transform.GetChild(i), rq);
        }
        // The root takes the UIPanel depth of its first child controller, so at least one child
        // controller must exist and the first one must sit on a UIPanel; otherwise an exception is
        // thrown.
        rq.depth = rq.childs[0].GetComponent<UIPanel>().depth;
    }

    public static void AddRenderQCtrlGD(Transform target, RenderQCtrl parent)
    {
        RenderQCtrl item = target.GetComponent<RenderQCtrl>();
        if (item == null)
        {
            UIPanel panel = target.GetComponent<UIPanel>();
            if (panel != null)
            {
                // StartAt makes the panel use startingRenderQueue, which RenderQCtrl.Arrange
                // writes.
                panel.renderQueue = UIPanel.RenderQueue.StartAt;
                item = panel.gameObject.AddComponent<RenderQCtrl>();
                item.rqcType = RQCType.UIPanel;
                item.depth = panel.depth;
            }
            if (item == null)
            {
                UITexture tex = target.GetComponent<UITexture>();
                if (tex != null)
                {
                    item = tex.gameObject.AddComponent<RenderQCtrl>();
                    item.rqcType = RQCType.UITexture;
                    item.depth = tex.depth;
                }
            }
        }

        if (item != null)
        {
            // Existing controllers are also initialized and linked, and AddChild ignores a
            // repeated link.
            item.Init();
            if (parent != null)
                parent.AddChild(item);
            // The new node becomes the parent for everything below it. Objects without a
            // controller pass the current parent down, so each controller links to its nearest
            // controller ancestor.
            parent = item;
        }

        int count = target.childCount;
        for (int i = 0; i < count; i++)
        {
            AddRenderQCtrlGD(target.GetChild(i), parent);
        }
    }
}
