/*
 * Shows a lottery result as a texture and a name label. It scales the texture to a target height
 * while keeping its aspect ratio, and can keep both hidden until ShowIn reveals them.
 */
using UnityEngine;

public class LotteryItem : MonoBehaviour
{
    [SerializeField]
    UITexture tex;

    [SerializeField]
    UILabel lab_name;

    string hideName;

    public void SetInfo(Texture t, string name, int h, bool isShow = false, bool isItem = true)
    {
        tex.mainTexture = t;
        // Sizes the widget to the texture's own pixels, so tex.width and tex.height below start
        // out as the source size.
        tex.MakePixelPerfect();
        lab_name.text = string.Empty;
        this.hideName = name;

        if (!isItem)
        {
            // Height over width. A texture 256 wide and 128 high gives 0.5, so with maxH 170 the
            // width becomes ceil(170 / 0.5) = 340.
            float tWD = tex.height / (float)tex.width;
            int maxH = h;
            // Non-item textures get a fixed height based on source size: up to 256 gives 170, up
            // to 512 gives 200, and anything larger keeps h.
            if (tex.height <= 256)
            {
                maxH = 170;
            }
            else if (tex.height <= 512)
            {
                maxH = 200;
            }
            int tW = Mathf.CeilToInt(maxH / tWD);
            tex.width = tW;
            tex.height = maxH;
        }
        else
        {
            float tWD = tex.height / (float)tex.width;
            // Items are always 100 high, and h is ignored.
            int maxH = 100;
            int tW = Mathf.CeilToInt(maxH / tWD);
            tex.width = tW;
            tex.height = maxH;
        }

        lab_name.text = this.hideName;
        // The label text is set even while hidden, so ShowIn only has to toggle visibility.
        tex.gameObject.SetActive(isShow);
        lab_name.gameObject.SetActive(isShow);
    }

    public void ShowIn(bool isShow)
    {
        tex.gameObject.SetActive(isShow);
        lab_name.gameObject.SetActive(isShow);
        lab_name.text = this.hideName;
    }

    public void SetInfo(Texture t,int h,string name, bool isShow = false)
    {
        tex.mainTexture = t;
        tex.MakePixelPerfect();
        lab_name.text = string.Empty;

        float tWD = tex.height / (float)tex.width;

        int maxH = h;
        // This overload matches exact heights only: 512 gives 350, 256 gives 250, and anything
        // else keeps h. A texture 256 wide and 512 high becomes 175 by 350.
        if (tex.height == 512)
        {
            maxH = 350;
        }
        else if (tex.height == 256)
        {
            maxH = 250;
        }

        int tW = Mathf.CeilToInt(maxH / tWD);
        

        tex.width = tW;
        tex.height = maxH;

        this.hideName = name;
        lab_name.text = this.hideName;

        tex.gameObject.SetActive(isShow);
        lab_name.gameObject.SetActive(isShow);
    }
}
