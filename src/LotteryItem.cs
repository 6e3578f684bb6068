using UnityEngine;

public class LotteryItem : MonoBehaviour
{
    [SerializeField]
    UITexture tex;

    [SerializeField]
    UILabel lab_name;

    string hideName;

    public void SetInfo(Texture t, string name, int w, bool isShow = false, bool isItem = true)
    {
        tex.mainTexture = t;
        tex.MakePixelPerfect();
        lab_name.text = string.Empty;
        this.hideName = name;

        if (!isItem)
        {
            float tWD = tex.height / (float)tex.width;
            int maxW = w;
            if (tex.height <= 256)
            {
                maxW = 170;
            }
            else if (tex.height <= 512)
            {
                maxW = 200;
            }
            int tW = Mathf.CeilToInt(maxW / tWD);
            tex.width = tW;
            tex.height = maxW;
        }
        else
        {
            float tWD = tex.height / (float)tex.width;
            int maxW = 100;
            int tW = Mathf.CeilToInt(maxW / tWD);
            tex.width = tW;
            tex.height = maxW;
        }

        lab_name.text = this.hideName;
        tex.gameObject.SetActive(isShow);
        lab_name.gameObject.SetActive(isShow);
    }

    public void ShowIn(bool isShow)
    {
        tex.gameObject.SetActive(isShow);
        lab_name.gameObject.SetActive(isShow);
        lab_name.text = this.hideName;
    }

    public void SetInfo(Texture t,int w,string name, bool isShow = false)
    {
        tex.mainTexture = t;
        tex.MakePixelPerfect();
        lab_name.text = string.Empty;

        float tWD = tex.height / (float)tex.width;

        int maxW = w;
        if (tex.height == 512)
        {
            maxW = 350;
        }
        else if (tex.height == 256)
        {
            maxW = 250;
        }

        int tW = Mathf.CeilToInt(maxW / tWD);
        

        tex.width = tW;
        tex.height = maxW;

        this.hideName = name;
        lab_name.text = this.hideName;

        tex.gameObject.SetActive(isShow);
        lab_name.gameObject.SetActive(isShow);
    }
}
