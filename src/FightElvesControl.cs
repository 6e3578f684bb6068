/*
 * Presents one battle creature on the field: its image quad (elvesImg), its base (batholith), a
 * mask effect and an info node from Panel_Fighting. Use sets the texture and looks up a height
 * from the number in the texture name. It then resets scales, starts the enter animation and
 * creates the info node. Nonuse plays the exit, which later drops the node and deactivates the
 * object. The position helpers derive the centre, top and feet from elvesHeight. The animation
 * methods are DOTween chains that pass the callback fl through to their last step.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class FightElvesControl : MonoBehaviour
{
    public Transform elvesImg;
    public Transform batholith;

    public bool isUse { get; private set; }
    public UIPkmNotInBag uipkmData { get; private set; }

    private float enterTime = 0.45f;
    private float exitTime = 0.45f;
    private FightElvesMsg feMsgNode;
    private MaskControl maskControl;
    private int elvesHeight;

    void Awake()
    {
        // The object starts inactive with the default mask texture, and Use activates it.
        maskControl = elvesImg.GetComponent<MaskControl>();
        maskControl.SetSpeed(0.07f);
        SetMaskTexture(SkillMaskType.Default);
        gameObject.SetActive(false);
    }
    public void PlayMask(MaskUVDir uvDir, SkillMaskType type, System.Action fl)
    {
        SetMaskTexture(type);
        // AbilityDown plays the down sound; every other mask type plays the up sound.
        if (type == SkillMaskType.AbilityDown)
        {
            ResourceMgr<AudioClip,AudioManager>.Instance.SkillEFPlay(BattleSound.SkillAttDown);
        }
        else
        {
            ResourceMgr<AudioClip, AudioManager>.Instance.SkillEFPlay(BattleSound.SkillAttUp);
        }


        maskControl.PlayMask(uvDir, fl);
    }
    private void SetMaskTexture(SkillMaskType type)
    {
        // maskTexList is indexed by the integer value of SkillMaskType. If the list is null or too
        // short, the current mask texture is kept.
        var list = FightManager.Instance.maskTexList;
        int index = (int)type;
        if (list != null && list.Count > index)
        {
            maskControl.SetMaskTexture(list[index]);
        }
    }

    public void SetPosition(Vector3 pos)
    {
        transform.position = pos;
        // The mask scale is recomputed from the camera position after each move.
        maskControl.SetMaskScale(FightScenes.Instance.mCamera.transform.position);
    }

    public UIWidget GetHpBarWidget()
    {
        return feMsgNode.GetHpBarWidget();
    }

    //获取精灵中心位置
    public Vector3 GetElvesPos()
    {
        Vector3 pos = elvesImg.position;
        // The centre height is half the true height in world y, whatever the image's own y is. An
        // elvesHeight of 700 gives y = 1.
        pos.y = GetTrueHight() * 0.5f;
        return pos;
    }
    //获取精灵头顶位置
    public Vector3 GetElvesTopPos()
    {
        Vector3 pos = elvesImg.position;
        Vector3 camPos = FightScenes.Instance.mCamera.transform.position;
        pos.y = GetTrueHight();
        // [-10.85,0.15] -> [0.00,5.00]
        float delta = pos.z - camPos.z;
        // Adds a quadratic offset based on the z-distance from the camera. A delta of 5 adds 0.025
        // + 0.025 = 0.05.
        pos.y += 0.001f * delta * delta + 0.005f * delta;
        return pos;
    }
    //获取精灵脚底位置
    public Vector3 GetElvesBottomPos()
    {
        Vector3 pos = elvesImg.position;
        // Removes the image's local y offset from its world y, then adds 0.01.
        pos.y = pos.y - elvesImg.localPosition.y + 0.01f;
        return pos;
    }
    private float GetTrueHight()
    {
        // Divides the integer height by 350 to get world units, so 700 gives 2.
        return elvesHeight / 350.0f;
    }

    //刷新精灵数据
    public void Refresh(UIPkmNotInBag pkm, System.Action fl)
    {
        // Does nothing before Use has created the node or after an exit has cleared it.
        if (feMsgNode != null)
        {
            feMsgNode.Refresh(pkm, fl);
        }
    }
    //刷新精灵数据
    public void RefreshIcons(string abnormalName, System.Collections.Generic.List<string> iconNames)
    {
        if (feMsgNode != null)
        {
            feMsgNode.RefreshIcons(abnormalName, iconNames);
        }
    }

    //重置节点尺寸 
    public void Reset()
    {
        elvesImg.GetComponent<ScaleAdjust>().Adjust();
        batholith.GetComponent<ScaleAdjustX>().Adjust();
    }

    //精灵闪烁
    public void Flicker(int count, float duration, System.Action fl)
    {
        ResourceMgr<AudioClip, AudioManager>.Instance.SkillEFPlay(BattleSound.SJSS);
        StartCoroutine(FlickerIn(count, duration, fl));
    }
    IEnumerator FlickerIn(int count, float duration, System.Action fl)
    {
        // Each toggle lasts duration / count seconds, for example 4 toggles over 1 second are 0.25
        // s each. The first step hides the renderer. If count is 0 the loop is skipped and fl runs
        // at once. The renderer is always visible at the end.
        float dt = duration / count;
        bool bEnable = false;
        while (count > 0)
        {
            elvesImg.GetComponent<Renderer>().enabled = bEnable;
            yield return new WaitForSeconds(dt);
            bEnable = !bEnable;
            --count;
        }
        elvesImg.GetComponent<Renderer>().enabled = true;
        fl();
    }
    //播放攻击动作
    public void PlayAtkAnim(FightElvesControl target,System.Action fl)
    {
        // The direction is normalized before y is zeroed, so the horizontal lunge can be shorter
        // than 0.25. With no target the lunge goes forward. The lunge takes 0.15 s out and 0.15 s
        // back.
        Vector3 dir;
        if (target != null)
        {
            dir = target.transform.position - this.transform.position;
            dir.Normalize();
            dir.y = 0;
        }
        else
        {
            dir = Vector3.forward;
        }
        Vector3 startPos = elvesImg.position;
        //播放攻击动作
        elvesImg.DOMove(startPos + dir * 0.25f, 0.15f)
            .SetEase(Ease.Linear)
            .OnComplete(() =>
            {
                elvesImg.DOMove(startPos, 0.15f)
                    .SetEase(Ease.Linear)
                    .OnComplete(() =>
                    {
                        if (fl!=null)
                        {
                            fl();
                        }
                    });;
            });;
    }

    //播放精灵出场效果
    public void Use(Texture tex, UIPkmNotInBag pkmData, bool bOur, System.Action fl)
    {
        isUse = true;
        // The texture name is split on the two markers, and the first remaining piece is parsed as
        // an integer id for the height lookup. Convert.ToInt32 throws if that piece is not
        // numeric.
        string[] texStrSplit = tex.name.Split(new string[] { "moster_head", "moster_back" }, System.StringSplitOptions.RemoveEmptyEntries);
        elvesHeight = FightManager.Instance.GetFightElvesHeight(System.Convert.ToInt32(texStrSplit[0]));

        uipkmData = pkmData;
        elvesImg.GetComponent<Renderer>().material.mainTexture = tex;
        // Reset runs before PlayEnterAnim because that method captures the current scales as its
        // tween targets.
        Reset();
        PlayEnterAnim(bOur, fl);
        //显示基本信息
        feMsgNode = Panel_Fighting.Instance.AddFEMsgNode(pkmData);
        feMsgNode.ResetPos(GetElvesTopPos());

        gameObject.SetActive(true);
    }
    //播放精灵回收效果
    public void Nonuse(System.Action fl)
    {
        // isUse is cleared at once, while the exit animation is still running.
        PlayExitAnim(fl);
        isUse = false;    
    }


    private void PlayEnterAnim(bool bOur, System.Action fl)
    {
        Vector3 imgScale = elvesImg.localScale;
        Vector3 baseScale = batholith.localScale;
        Vector3 imgPos = elvesImg.localPosition;
        // The image starts at local y 1 with zero scale. It scales up over enterTime, then drops
        // to its original spot in half that time while the base scales up. fl fires when the base
        // finishes.
        Vector3 startPos = new Vector3(imgPos.x, 1, imgPos.z);
        Vector3 topPos = GetElvesTopPos();
         
        elvesImg.localScale = Vector3.zero;
        batholith.localScale = Vector3.zero;
        elvesImg.localPosition = startPos;

        //播放精灵进场效果
        FightScenes.Instance.PlayEnterEffect(transform.TransformPoint(startPos), bOur);
        //播放出场动画
        elvesImg.DOScale(imgScale, enterTime)
            .OnComplete(() =>
            {
                elvesImg.DOLocalMove(imgPos, enterTime * 0.5f)
                    .SetEase(Ease.OutQuad)
                    .OnComplete(() => 
                    {
                        feMsgNode.Move(topPos, enterTime * 0.5f, bOur ? 130 : 330);
                    });

                batholith.DOScale(baseScale, enterTime)
                    .OnComplete(() =>
                    {
                        if (fl != null) { fl(); }
                    });
            });
    }
    private void PlayExitAnim(System.Action fl)
    {
        elvesImg.DOScale(Vector3.zero, exitTime)
            .SetEase(Ease.Linear);
        batholith.DOScale(Vector3.zero, exitTime)
            .SetEase(Ease.Linear)
            .OnComplete(() => 
            {
                feMsgNode.Nonuse();
                feMsgNode = null;

                gameObject.SetActive(false);
                if (fl != null) { fl(); }
            });
        // While the image and base shrink, the info node moves to the centre position raised to y
        // 2. The completion callback drops the node and deactivates the object.
        Vector3 pos = GetElvesPos();
        pos.y = 2;
        feMsgNode.Move(pos, exitTime * 0.5f);
    }

    public void PlayRunAway(bool bsuccess, System.Action fl)
    {
        // The image first rises 0.2 over 0.5 s. On success it shrinks and rises 1.75 more over
        // 0.75 s. On failure it hops back to the start in two jumps of height 0.2 over 1 s. Both
        // branches stop runawayEF before calling fl.
        FightScenes.Instance.PlayRunAwayEffect(GetElvesBottomPos());
        Vector3 pos = elvesImg.transform.position;
        Vector3 startPos = pos;
        pos.y += 0.2f;
        elvesImg.DOMove(pos, 0.5f)
            .SetEase(Ease.Linear)
            .OnComplete(() => 
            {
                if (bsuccess)
                {
                    batholith.DOScale(Vector3.zero, exitTime)
                        .SetEase(Ease.Linear);
                    elvesImg.DOScale(Vector3.zero, 0.5f);
                    pos.y += 1.75f;
                    elvesImg.DOMove(pos, 0.75f)
                        .OnComplete(() =>
                        {
                            FightScenes.Instance.runawayEF.Stop();
                            if (fl != null) { fl(); }
                        });
                }
                else
                {
                    elvesImg.DOJump(startPos, 0.2f, 2, 1f)
                        .SetEase(Ease.Linear)
                        .OnComplete(() =>
                        {
                            FightScenes.Instance.runawayEF.Stop();
                            if (fl != null) { fl(); }
                        });
                }
            });
    }
}
