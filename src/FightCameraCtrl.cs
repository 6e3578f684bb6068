/*
 * Image effect on the fight camera that splits a skill scene into two layers. While active, the
 * main camera draws only the "Fight" layer. A hidden child camera, copied from the main one, draws
 * "FightSS" into a 1280x768 render texture. The effect material receives that texture as _CoverTex
 * and blends it in OnRenderImage, using maskAlpha as _BGAlpha. ToSkillBG sets this up and fades
 * maskAlpha to 0, then shows a tinted mask quad. ToNormalBG hides the quad, fades back to 1, and
 * tears the setup down. The bCreated flag stops repeated setup or release.
 */
using UnityEngine;

/// <summary>
/// 战斗中摄像头的控制
/// </summary>
public class FightCameraCtrl : CustomEffectBase
{
    public static FightCameraCtrl Instance { get; private set; } 

    public GameObject maskBG;

    /// <summary>
    /// mask颜色
    /// </summary>
    public Color maskColor;

    private float maskAlpha;            // mask的alpha值
    private RenderTexture fwTex;        // 前景贴图
    private Camera mCamera;             // 主摄像机
    private Camera fwCamera;            // 前景摄像机
    private int normalLayer;            // 法术人物层级
    private int skillLayer;             // 法术特效层级
    private bool bCreated = false;      // 是否已经开始截图工作

    void Awake()
    {
        // The static accessor is cleared again in OnDestroy.
        Instance = this;

        // Replaces the prefab reference with an instance, parented to the camera half a unit
        // forward and hidden until ShowMaskBG(true).
        maskBG = Instantiate(maskBG);
        maskBG.transform.parent = transform;
        maskBG.transform.localPosition = new Vector3(0, 0, 0.5f);
        maskBG.SetActive(false);

        // The texture has no depth buffer. It is allocated in Create and released in Release and
        // OnDestroy.
        fwTex = new RenderTexture(1280, 768, 0);

        GameObject fwo = new GameObject("Camera");
        fwo.transform.parent = transform;
        fwCamera = fwo.AddComponent<Camera>();
        mCamera = GetComponent<Camera>();
        // The child camera copies the main camera's settings, but its culling mask is 0, so it
        // draws nothing until Create assigns the skill layer.
        fwCamera.CopyFrom(mCamera);
        fwCamera.cullingMask = 0;
        fwCamera.targetTexture = fwTex;
        fwo.SetActive(false);

        // These are layer bitmasks. Release adds them back together, which equals combining them
        // as long as the two layers are different.
        normalLayer = 1 << LayerMask.NameToLayer("Fight");
        skillLayer = 1 << LayerMask.NameToLayer("FightSS");
        maskAlpha = 1;

        // The component starts disabled so OnRenderImage is skipped until Create enables it.
        enabled = false;
    }

    void OnDestroy()
    {
        Instance = null;
        fwTex.Release();
    }

    private void Create()
    {
        // Runs only once per skill phase, and only when the base effect reports support. Otherwise
        // the layers and material are left untouched.
        if (bCreated==false && isSupported==true)
        {
            fwTex.Create();
            material.SetTexture("_CoverTex", fwTex);
            material.SetColor("_Replace", maskColor);
            mCamera.cullingMask = normalLayer;
            fwCamera.cullingMask = skillLayer;
            fwCamera.gameObject.SetActive(true);
            bCreated = true;
            enabled = true;
        }
    }
    private void Release()
    {
        if (bCreated == true)
        {
            fwTex.Release();
            // Gives both layers back to the main camera.
            mCamera.cullingMask = normalLayer + skillLayer;
            fwCamera.cullingMask = 0;
            fwCamera.gameObject.SetActive(false);
            bCreated = false;
            enabled = false;
        }
    }

    public void ToSkillBG(float duration, System.Action fl)
    {
        Create();
        // The tween runs from the current maskAlpha to 0, which OnRenderImage reads every frame.
        // The mask quad and the callback come only after it completes.
        DG.Tweening.DOTween.To(()=> maskAlpha, x => maskAlpha = x, 0, duration)
            .SetEase(DG.Tweening.Ease.Linear)
            .OnComplete(()=> 
            {
                ShowMaskBG(true);
                if (fl!=null)
                {
                    fl();
                }
            });
    }

    public void ToNormalBG(float duration, System.Action fl)
    {
        // The mask is hidden before the fade back to 1. Release runs only after the fade
        // completes, so the composite stays in place during the fade.
        ShowMaskBG(false);
        DG.Tweening.DOTween.To(() => maskAlpha, x => maskAlpha = x, 1, duration)
            .SetEase(DG.Tweening.Ease.Linear)
            .OnComplete(() =>
            {                  
                Release();
                if (fl != null)
                {
                    fl();
                }
            });     
    }


    //设置maskBG
    private void ShowMaskBG(bool bShow)
    {
        if (bShow)
        {
            maskBG.SetActive(true);
            // The quad is always drawn fully opaque, whatever alpha maskColor has.
            Color color = maskColor;
            color.a = 1;
            maskBG.GetComponent<Renderer>().material.color = color;
        }
        else
        {
            maskBG.SetActive(false);
        }
    }
    private void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        material.SetFloat("_BGAlpha", maskAlpha);
        Graphics.Blit(source, destination, material);
    }
}
