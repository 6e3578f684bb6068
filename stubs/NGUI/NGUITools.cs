// Stand-in for NGUI's helpers: NGUITools.AddChild and AddWidgetCollider, NGUIText's colour codes,
// and Localization, which reads its table from the files Resources/Localization/*.json ({"key":
// "text"}, one table kept in parts); a missing key returns the key, as NGUI does; and UILocalize,
// which puts its key's text on its label.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

public static class NGUITools
{
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab);
        Transform t = go.transform;
        t.SetParent(parent.transform, false);
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        go.layer = parent.layer;
        return go;
    }

    public static GameObject AddChild(GameObject parent)
    {
        var go = new GameObject("GameObject");
        go.transform.SetParent(parent.transform, false);
        go.layer = parent.layer;
        return go;
    }

    /// <summary>As NGUI's: the object's box collider (added when missing), the size of its widget.</summary>
    public static BoxCollider AddWidgetCollider(GameObject go)
    {
        BoxCollider box = go.GetComponent<BoxCollider>() ?? go.AddComponent<BoxCollider>();
        UIWidget w = go.GetComponent<UIWidget>();
        // Only the widget's own width and height set the size; NGUI also centres the box on the
        // widget's bounds.
        if (w != null) box.size = new Vector3(w.width, w.height, 0f);
        return box;
    }
}

public static class NGUIText
{
    /// <summary>The colour as six hex digits RRGGBB, for [RRGGBB] markup.</summary>
    public static string EncodeColor24(Color c)
    {
        Color32 c32 = c;
        return c32.r.ToString("X2") + c32.g.ToString("X2") + c32.b.ToString("X2");
    }

    public static string EncodeColor(Color c) { return EncodeColor24(c); }
}

public static class Localization
{
    static Dictionary<string, string> table;

    static Dictionary<string, string> Table
    {
        get
        {
            if (table == null)
            {
                table = new Dictionary<string, string>();
                string dir = Path.Combine(Resources.root, "Localization");
                if (Directory.Exists(dir))
                    foreach (string file in Directory.GetFiles(dir, "*.json"))
                        foreach (var kv in JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(file)))
                            table[kv.Key] = kv.Value;
            }
            return table;
        }
    }

    public static string Get(string key) { return key != null && Table.TryGetValue(key, out string v) ? v : key; }
}

/// <summary>NGUI's UILocalize: when enabled, the label it sits on shows its key's text.</summary>
public class UILocalize : MonoBehaviour
{
    public string key;

    void OnEnable()
    {
        GetComponent<UILabel>().text = Localization.Get(key);
    }
}
