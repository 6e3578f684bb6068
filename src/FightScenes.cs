/*
 * Runs the battle scene itself. It turns per-side layout nodes into slot positions, keeps per-side
 * pools of fighter controls that only grow, and plays the catch, entry and run-away effects with
 * DOTween and particle systems. FightManager calls SetPosDatas once the scene has loaded, and
 * AddElvesControl then places pooled controls at those slots by id. Catching chains several tweens
 * and then a coroutine that invokes the caller's callback when the effects finish. The camera's
 * field of view is set from the screen shape in Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class FightScenes : MonoBehaviour
{

    public static FightScenes Instance { get; set; }

    public Camera mCamera;

    public FightElvesControl fecPre;

    public List<FightElvesControl> ourFightElves, enemyFightElves;

    public ParticleSystem enterEffect;

    public ParticleSystem catchEffect;

    public ParticleSystem catchSuccessEF;

    public ParticleSystem catchLoseEF;

    public ParticleSystem runawayEF;

    public Transform catchBall;

    public Transform throwPoint;

    public Transform nearPosL;
    public Transform nearPosR;
    public Transform farPosL;
    public Transform farPosR;

    Vector3 cbScale;		//精灵球的缩放值
    Texture defEBallTex;	//精灵球的默认贴图（队列为空时使用）

    /// <summary>
    /// Slot world positions written by SetPosDatas and read by id in AddElvesControl.
    /// </summary>
    List<Vector3> ourPosDatas, enemyPosDatas;

    #region 坐标位置控制
    Queue<int> ctrlPosIDQueue;      //坐标位置控制，通过id顺序控制（退场后依次控制）
    public void AddCtrlPosIDToQueue(int id) { ctrlPosIDQueue.Enqueue(id); }
    #endregion


    /// <summary>
    /// Changes sharedMaterial, so every clone of fecPre that shares the material shows the new
    /// texture.
    /// </summary>
    public void SetBatholithTexture(Texture batTex)
    {
        fecPre.batholith.GetComponent<Renderer>().sharedMaterial.mainTexture = batTex;
    }

    /// <summary>
    /// Example: ourCount 2 with startPos 0.3 and offest 0.4 gives t values 0.3 and 0.7 from
    /// nearPosL to nearPosR. Enemy slots step the other way from startPos. Vector3.Lerp clamps t to
    /// 0..1, so slots past an end pile up at that end. A count of 0 or less indexes -1 and throws.
    /// </summary>
    public void SetPosDatas(int ourCount, int enemyCount)
    {
        FightManager fm = FightManager.Instance;
        // Counts above the number of nodes use the last node and produce only that many slots.
        if (ourCount > fm.ourPosCtrlNodes.Count) ourCount = fm.ourPosCtrlNodes.Count;
        var ourNode = fm.ourPosCtrlNodes[ourCount - 1];
        if (enemyCount > fm.enemyPosCtrlNodes.Count) enemyCount = fm.enemyPosCtrlNodes.Count;
        var enemyNode = fm.enemyPosCtrlNodes[enemyCount - 1];
        ourPosDatas = new List<Vector3>();
        ourPosDatas.Add(Vector3.Lerp(nearPosL.position, nearPosR.position, ourNode.startPos));
        for (int i = 1; i < ourCount; i++)
        {
            ourPosDatas.Add(Vector3.Lerp(nearPosL.position, nearPosR.position, ourNode.startPos + i * ourNode.offest));
        }
        enemyPosDatas = new List<Vector3>();
        enemyPosDatas.Add(Vector3.Lerp(farPosL.position, farPosR.position, enemyNode.startPos));
        for (int i = 1; i < enemyCount; i++)
        {
            enemyPosDatas.Add(Vector3.Lerp(farPosL.position, farPosR.position, enemyNode.startPos - i * enemyNode.offest));
        }
    }

    void Awake()
    {
        Instance = this;
        UnifiedChange.ResetShader(transform);
        UnifiedChange.ResetShader(fecPre.transform);
        // The field of view is fitted to the screen when the scene wakes.
        ResetFocalLenght();

        // The marker transforms are hidden, but their positions are still read.
        catchBall.gameObject.SetActive(false);
        throwPoint.gameObject.SetActive(false);
        nearPosL.gameObject.SetActive(false);
        nearPosR.gameObject.SetActive(false);
        farPosL.gameObject.SetActive(false);
        farPosR.gameObject.SetActive(false);
        // The ball's scale is stored because a failed catch shrinks it to 0, and CatchElvesIn
        // restores it on the next throw.
        cbScale = catchBall.localScale;
        defEBallTex = catchBall.GetComponent<Renderer>().sharedMaterial.mainTexture;
        ctrlPosIDQueue = new Queue<int>();
    }

    void OnDestroy()
    {
        Instance = null;
    }

    /// <summary>
    /// Out-of-range ids are clamped rather than rejected: id 5 with 3 controls returns index 2.
    /// Null is returned only when that side has no controls.
    /// </summary>
    public FightElvesControl GetElvesControl(int id, bool isOur)
    {
        List<FightElvesControl> ctrls = isOur ? ourFightElves : enemyFightElves;
        if (ctrls.Count < 1) return null;
        if (id < 0) id = 0;
        if (id >= ctrls.Count) id = ctrls.Count - 1;
        return ctrls[id];
    }

    /// <summary>
    /// 捕捉精灵
    /// </summary>
    /// <param name="id">敌方精灵的id</param>
    /// <param name="bSuccess">捕捉成功还是失败</param>
    /// <param name="fl">结束后的进一步行为</param>
    public void CatchElves(FightElvesControl elves, bool bSuccess, System.Action fl)
    {
        CatchElvesIn(elves, bSuccess, fl);
    }
    public void CatchElves(int id, bool bSuccess, System.Action fl)
    {
        // An invalid id logs and returns without calling fl, so the caller's continuation does not
        // run.
        if (id < 0 || id >= enemyFightElves.Count)
        {
            Debug.LogWarning("id值不在有效范围，跳过捕捉动画！");
            return;
        }
        CatchElvesIn(enemyFightElves[id], bSuccess, fl);
    }

    void CatchElvesIn(FightElvesControl elves, bool bSuccess, System.Action fl)
    {
        Texture tex = Panel_Fighting.Instance.currEBallTex;
        // Uses the ball texture stored in Awake when the panel has none; the change goes to the
        // shared material.
        catchBall.GetComponent<Renderer>().sharedMaterial.mainTexture = (tex != null ? tex : defEBallTex);
        catchBall.gameObject.SetActive(true);
        catchBall.position = throwPoint.position;
        catchBall.localScale = cbScale;
        Vector3 topPos = elves.GetElvesTopPos();
        Vector3 bottomPos = elves.GetElvesBottomPos();
        // Example: sprite height 2 puts the jump target 1.4 above the bottom, shifted 0.1 on z.
        float height = (topPos.y - bottomPos.y);
        Vector3 jumpPos = bottomPos;
        jumpPos.y += height * 0.7f;
        jumpPos.z -= 0.1f;
        float time = 0.9f;
        // Rotation and jump share 0.9 s, so the ball makes five full turns during the arc.
        catchBall.DORotate(new Vector3(0f, 0f, -360f * 5f), time, RotateMode.WorldAxisAdd).SetEase(Ease.Linear);
        catchBall.DOJump(jumpPos, 0.5f, 1, time).SetEase(Ease.Linear).OnComplete(() =>
        {
            catchEffect.transform.position = catchBall.position;
            catchEffect.Play();
            ResourceMgr<AudioClip, AudioManager>.Instance.PlaySound(SoundType.ReleaseBall);
            var elvImg = elves.elvesImg;
            var shrink = elvImg.DOScale(0f, 0.6f);
            elvImg.DOMove(jumpPos, 0.6f);
            // bottomPos is a local copy; it is raised by half the ball's scale so the ball comes
            // to rest on it.
            shrink.OnComplete(() =>
            {
                bottomPos.y += catchBall.localScale.y * 0.5f;
                var drop = catchBall.DOMove(bottomPos, 1.35f);
                drop.SetEase(Ease.OutBounce);
                drop.OnComplete(() =>
                {
                    // The result phase runs as a coroutine so it can wait on particle playback.
                    StartCoroutine(CatchElvesFollowUp(elves, bSuccess, fl));
                });
            });
        });
    }

    IEnumerator CatchElvesFollowUp(FightElvesControl elves, bool bSuccess, System.Action fl)
    {
        yield return new WaitForSeconds(0.5f);
        if (bSuccess)
        {
            ResourceMgr<AudioClip, AudioManager>.Instance.PlaySound(SoundType.CaptureSuccess);
            catchSuccessEF.transform.position = catchBall.position;
            catchSuccessEF.Play();
            while (catchSuccessEF.isPlaying) yield return null;
            if (fl != null) fl();
        }
        else
        {
            ResourceMgr<AudioClip, AudioManager>.Instance.PlaySound(SoundType.CaptureFailure);
            // The failure effect is split in half: after the first half, the ball shrinks while
            // the sprite grows out of the ball back to its scale and position taken after
            // elves.Reset().
            float halfTime = catchLoseEF.duration * 0.5f;
            catchLoseEF.transform.position = catchBall.position;
            catchLoseEF.Play();
            yield return new WaitForSeconds(halfTime);
            catchBall.DOScale(0f, halfTime);
            elves.Reset();
            var elvImg = elves.elvesImg;
            var imgScale = elvImg.localScale;
            elvImg.localScale = Vector3.zero;
            var imgPos = elvImg.position;
            elvImg.position = catchBall.position;
            elvImg.DOScale(imgScale, halfTime);
            elvImg.DOMove(imgPos, halfTime);
            while (catchLoseEF.isPlaying) yield return null;
            if (fl != null) fl();
        }
    }

    /// <summary>
    /// 播放精灵进场效果
    /// </summary>
    public void PlayEnterEffect(Vector3 pos, bool bOur)
    {
        // Our side is moved -0.1 on z and the enemy side +0.1.
        if (bOur)
            pos.z -= 0.1f;
        else
            pos.z += 0.1f;
        enterEffect.transform.position = pos;
        enterEffect.Play();
    }

    /// <summary>
    /// 播放逃跑效果
    /// </summary>
    public void PlayRunAwayEffect(Vector3 pos)
    {
        pos.z -= 0.1f;
        runawayEF.transform.position = pos;
        runawayEF.Play();
    }

    /// <summary>
    /// 获取战斗精灵与敌人的夹角（弧度）
    /// </summary>
    /// <param name="elves1">自己</param>
    /// <param name="elves2">受攻击者</param>
    /// <returns></returns>
    public float GetFightRadian(FightElvesControl elves1, FightElvesControl elves2)
    {
        return GetFightRadian(elves1.GetElvesPos(), elves2.GetElvesPos());
    }

    /// <summary>
    /// 获取战斗精灵与敌人的夹角（弧度）
    /// </summary>
    /// <param name="pos1">自己</param>
    /// <param name="pos2">受攻击者</param>
    /// <returns></returns>
    public float GetFightRadian(Vector3 pos1, Vector3 pos2)
    {
        Vector3 scPos1 = mCamera.WorldToScreenPoint(pos1);
        Vector3 scPos2 = mCamera.WorldToScreenPoint(pos2);
        Vector3 delta = scPos2 - scPos1;
        // Measured in screen space, with Atan2 giving -π..π and 0 pointing right; a target
        // straight above gives π/2.
        return Mathf.Atan2(delta.y, delta.x);
    }

    /// <summary>
    /// 添加战斗精灵控制器
    /// </summary>
    /// <param name="tex">需求的贴图</param>
    /// <param name="pkmData">精灵数据</param>
    /// <param name="id">（末尾）位置id</param>
    /// <param name="isOur">我方还是敌方</param>
    public FightElvesControl AddElvesControl(Texture tex, UIPkmNotInBag pkmData, int id, bool isOur, System.Action fl)
    {
        List<FightElvesControl> feCtrls = isOur ? ourFightElves : enemyFightElves;
        List<Vector3> feCtrlsPos = isOur ? ourPosDatas : enemyPosDatas;
        FightElvesControl fec = GetFightElvesCtrl(feCtrls);
        // An out-of-range id only logs; the control keeps its earlier position and is still set
        // up.
        if (id < feCtrlsPos.Count) fec.SetPosition(feCtrlsPos[id]);
        else Debug.LogWarning("位置id不在允许范围，当前值为" + id + "，要求在0-" + feCtrlsPos.Count + "。");
        fec.Use(tex, pkmData, isOur, fl);
        return fec;
    }

    int GetUseElvesCount(List<FightElvesControl> feCtrls)
    {
        int count = 0;
        foreach (FightElvesControl ctrl in feCtrls)
        {
            if (ctrl.isUse) count++;
        }
        return count;
    }

    /// <summary>
    /// 获取正在使用的精灵数量
    /// </summary>
    /// <param name="bEnemy">是否敌方</param>
    /// <returns></returns>
    public int GetUsingFENumber(bool bEnemy)
    {
        int count = 0;
        List<FightElvesControl> fecs = bEnemy ? enemyFightElves : ourFightElves;
        foreach (var fec in fecs)
            if (fec.isUse) count++;
        return count;
    }

    public List<string> GetFightElvesCtrlNames(bool bEnemy)
    {
        List<string> names = new List<string>();
        List<FightElvesControl> fecs = bEnemy ? enemyFightElves : ourFightElves;
        foreach (var fec in fecs)
        {
            if (fec.isUse)
            {
                // Collects pkmIcon from in-use controls in list order.
                names.Add(fec.uipkmData.pkmIcon);
            }
        }
        return names;
    }

    /// <summary>
    /// Reuses the first idle control in list order; otherwise clones fecPre under this transform
    /// and adds it to the pool for good.
    /// </summary>
    FightElvesControl GetFightElvesCtrl(List<FightElvesControl> feCtrls)
    {
        FightElvesControl feCtrl = null;
        foreach (var feCtr in feCtrls)
        {
            if (!feCtr.isUse)
            {
                feCtrl = feCtr;
                break;
            }
        }
        if (feCtrl == null)
        {
            feCtrl = Instantiate(fecPre);
            feCtrl.transform.parent = transform;
            feCtrls.Add(feCtrl);
        }
        return feCtrl;
    }

    #region Reset FocalLenght
    [ContextMenu("ResetFocalLenght")]
    public void ResetFocalLenght()
    {
        // Example: 1024×768 gives 0.75, k = 1.25, FOV ≈ -0.469 + 18.75 + 0.5 = 18.78. At exactly
        // 0.6 the FOV is 15.2; below 0.6 it is 15.
        float curWHScale = (float)Screen.height / Screen.width;
        const float tgScale = 0.6f;           //目标高/宽
        const float startValue = -0.3f;      //起始值 a * x^2 + b * x + c
        const float paramB = 15;             //参数b
        const float paramC = 0.5f;           //参数c       
        if (curWHScale >= tgScale)          //当前的宽高比小于或等于目标宽高比
        {
            float k = curWHScale / tgScale;
            mCamera.fieldOfView = startValue * k * k + paramB * k + paramC;
        }
        else
        {
            mCamera.fieldOfView = paramB;
        }
    }
    #endregion

}
