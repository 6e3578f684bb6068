/*
 * Applies a post-process light mask whose shader takes _Scale and _Pow. The component stays
 * disabled until an area change event enters an area that uses the mask. It then loads or creates
 * that area's saved node in GameData and copies its values. Add, Cut, ToMin, ToMax and To tween
 * both values with DOTween and write the target to the saved node at once. OnRenderImage pushes
 * the values to the material every frame while the component is enabled.
 */
using UnityEngine;
using DG.Tweening;

public class LightMaskCtrl : CustomEffectBase
{
    public float scale = 4.91f;
    public float pow = 0.21f;

    /// <summary>
    /// The max-show values are the view-widening end, with the smaller scale and the larger pow;
    /// the min-show values equal the starting field values.
    /// </summary>
    private float maxshowScale = 1.5f;
    private float maxshowPow   = 3.0f;
    private float minshowScale = 4.91f;
    private float minshowPow   = 0.21f;
    private float scaleStep;
    private float powStep;

    LMaskActNode hdNode;

    public static LightMaskCtrl Instance { get; private set; }

	//在起播时获取Shader文件
	void Awake ()
	{
        Instance = this;

        // Disabled at start so OnRenderImage does not run until Show enables it.
        enabled = false;

        //获取shader文件
        shader = Shader.Find(shader.name);

        // Seven steps span the range: scaleStep is (1.5 - 4.91) / 7 = -0.487 and powStep is (3.0 -
        // 0.21) / 7 = 0.399, so Add lowers scale while it raises pow.
        scaleStep = (maxshowScale - minshowScale) / 7;
        powStep = (maxshowPow - minshowPow) / 7;

        EventManager.AddEventListener("MOE_CHANGE_AREA", HandleAfterSetArea);
    }

    void OnDestroy()
    {
        Instance = null;

        EventManager.RemoveEventListener("MOE_CHANGE_AREA", HandleAfterSetArea);
    }

    void HandleAfterSetArea(object sender, InfoEventArgs info)
    {
        // The event carries the old area at index 0 and the new one at index 1; a change to the
        // same area does nothing.
        GameAreaType oldType = (GameAreaType)info.datas[0];
        GameAreaType newType = (GameAreaType)info.datas[1];
        if (oldType == newType)
            return;
        
        // The old area's mask is turned off first, and a new area that uses it turns it back on
        // with that area's own values.
        if (TransferManager.Instance.CheckUseLMask(oldType))
        {
            Show(false, (int)oldType);
        }

        if (TransferManager.Instance.CheckUseLMask(newType))
        {
            Show(true, (int)newType);
        }
    }

    public void Show(bool bShow, int area)
    {
        if(bShow && isSupported)
        {
            GameData gd = DataManager.I.currData;
            // An unsupported device or shader takes the else branch and only disables the effect.
            hdNode = gd.GetLMaskActNode(area);
            if (hdNode == null)
            {
                // On the first visit the area is stored with the min-show values, so it starts at
                // the narrowest view.
                hdNode = gd.AddLMaskActNode(area, true, minshowScale, minshowPow);
            }

            scale = hdNode.lmScale;
            pow = hdNode.lmPow;
            enabled = true;
        }
        else
        {
            enabled = false;
        }
    }

    public void SetValue(ref float s, ref float p)
    {
        // Keeps s within 1.5 to 4.91 and p within 0.21 to 3.0; a scale of 1.6 after Add becomes
        // 1.113 and is clamped to 1.5.
        if (s < maxshowScale)
            s = maxshowScale;
        else if (s > minshowScale)
            s = minshowScale;

        if (p > maxshowPow)
            p = maxshowPow;
        if (p < minshowPow)
            p = minshowPow;
    }
    /// <summary>
    /// s=scale,视野变大; p=pow;
    /// </summary>
    public void Add()
    {
        // Built from the current value, which may be mid-tween, so a quick repeat steps from where
        // the tween has got to.
        float s = scale + scaleStep, p = pow + powStep;
        SetValue(ref s, ref p);
        To(s, p, 0.8f);
    }
    /// <summary>
    /// s=scale,视野变小; p=pow;
    /// </summary>
    public void Cut()
    {
        float s = scale - scaleStep, p = pow - powStep;
        SetValue(ref s, ref p);
        To(s, p, 0.8f);
    }

    public void ToMin()
    {
        To(minshowScale, minshowPow, 0.8f);
    }

    public void ToMax()
    {
        To(maxshowScale, maxshowPow, 0.8f);
    }

    public void To(float toScale, float toPow, float duration)
    {
        // Both tweens write straight into the fields that OnRenderImage reads each frame.
        DOTween.To(() => scale, x => scale = x, toScale, duration);
        DOTween.To(() => pow, x => pow = x, toPow, duration);
        // The node stores the target at once, so the saved value is the end value even if the
        // tween is cut short.
        if (hdNode != null)
        {
            hdNode.lmScale = toScale;
            hdNode.lmPow = toPow;
        }
    }

    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        // The values are sent every frame, so tweened changes show up without any other call.
        material.SetFloat("_Scale", scale);
        material.SetFloat("_Pow", pow);
        Graphics.Blit(source, destination, material );
	}
}
