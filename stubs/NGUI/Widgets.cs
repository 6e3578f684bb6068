// Stand-in for NGUI's widgets (the NGUI asset is not on this machine). Nothing is drawn: each
// widget holds its values (text, sprite name, texture, size, colour) for the game and its tests.
using Newtonsoft.Json;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public int depth;
    public int width = 100;
    public int height = 100;

    public float alpha { get { return color.a; } set { color.a = value; } }

    public virtual Texture mainTexture { get; set; }

    public virtual void MakePixelPerfect() { }

    public void UpdateAnchors() { }
}

public class UILabel : UIWidget
{
    [SerializeField, JsonProperty("text")]
    string mText = "";
    public Font trueTypeFont;
    /// <summary>As NGUI's: null is kept as "".</summary>
    public string text { get { return mText; } set { mText = value ?? ""; } }
}

public class UISprite : UIWidget
{
    public string spriteName = "";
    public UIAtlas atlas;

    public override Texture mainTexture { get { return atlas != null ? atlas.texture : null; } set { } }
}

public class UITexture : UIWidget
{
    public Texture texture;

    public override Texture mainTexture { get { return texture; } set { texture = value; } }

    public override void MakePixelPerfect()
    {
        if (texture == null) return;
        width = texture.width;
        height = texture.height;
    }
}

public class UIAtlas : MonoBehaviour
{
    public Texture texture;
}

public class UIPanel : MonoBehaviour
{
    public enum RenderQueue { Automatic, StartAt }

    public int depth;
    public float alpha = 1f;
    public RenderQueue renderQueue = RenderQueue.Automatic;
    public int startingRenderQueue = 3000;
}

public class UISlider : MonoBehaviour
{
    public float value;
}

public class UIScrollView : MonoBehaviour
{
    public void ResetPosition() { }
}

/// <summary>Lays its active children out in one column, sorted by name, as NGUI's table does with one column.</summary>
public class UITable : MonoBehaviour
{
    public bool repositionNow;
    public Vector2 padding = Vector2.zero;
    public float cellHeight = 100f;

    public void Reposition()
    {
        repositionNow = false;
        var list = new System.Collections.Generic.List<Transform>();
        foreach (Transform child in transform)
            if (child.gameObject.activeSelf) list.Add(child);
        Sort(list);
        float y = 0f;
        foreach (Transform child in list)
        {
            child.localPosition = new Vector3(0f, y, 0f);
            y -= cellHeight + padding.y;
        }
    }

    protected virtual void Sort(System.Collections.Generic.List<Transform> list)
    {
        list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
    }

    void LateUpdate()
    {
        if (repositionNow) Reposition();
    }
}
