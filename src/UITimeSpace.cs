/*
 * Time-space level selector that gates entry behind a cooldown measured against a fetched
 * timestamp. Awake locks level buttons above the highest reached layer. Start requests the time,
 * and GetURL1 with GetURL3 turn it into a tick string, compare it with curData.timeSpaceCDTime and
 * set totalSeconds to the wait left. SetActiveOne runs each frame and applies flags set on that
 * response path, including starting the ProcessTime countdown. Level clicks pass through
 * CDCheckWorks, which blocks until the time is known and offers a gold-paid skip while
 * totalSeconds is positive. An allowed entry bumps timeSpaceInCount and stamps the fetched time.
 */
using UnityEngine;
using System.Collections;
using System;

public class UITimeSpace : UISingleton<UITimeSpace> {

    [SerializeField] private UILabel netLabel;
    [SerializeField] private GameObject refreshBtn;
    [SerializeField] private GameObject closeConnectOBJ;
    [SerializeField] private GameObject connectOBJ;
    [SerializeField] private GameObject btnBack;
    [SerializeField] private UILabel labHighest;
    [SerializeField] private GameObject btnExchange;
    [SerializeField] private GameObject cdTip;
    [SerializeField] private UILabel tipLabel;
    [SerializeField] private GameObject tipClick;
    [SerializeField] private GameObject closeTip;
    [SerializeField] private UILabel cdTimeLabel;
    [SerializeField] private TweenScale cdTimeTS;
    [SerializeField] private GameObject cdTimeOBJ;

    private GameData curData;
    /// <summary>
    /// Holds the fetched timestamp. After GetURL3 it carries the padding digits, so it is already
    /// in TimeSpan ticks when saved as timeSpaceCDTime.
    /// </summary>
    private string netTimeStr = string.Empty;
    /// <summary>
    /// Selects the padding in the decoding step: 1 and 3 append "0000", and 2 appends "0".
    /// </summary>
    private int curUseTime = 1;
    private bool isNet;
    /// <summary>
    /// Cooldown seconds still to wait. A value of 0 means entry is free.
    /// </summary>
    private int totalSeconds = 0;  // 秒
    /// <summary>
    /// The desired state of connectOBJ, which SetActiveOne applies on its next pass.
    /// </summary>
    private bool connectOBJActive = true;
    private int uiLayer;
    /// <summary>
    /// Set by GetURL3 when a countdown is needed. SetActiveOne consumes it and starts ProcessTime.
    /// </summary>
    private bool processTime;

    private void Awake() {
        UIEventListener.Get(btnBack).onClick = ClickBtnBack;
        UIEventListener.Get(closeConnectOBJ).onClick = ClickBtnBack;
        UIEventListener.Get(btnExchange).onClick = ClickBtnExchange;
        UIEventListener.Get(tipClick).onClick = TipClick;
        UIEventListener.Get(closeTip).onClick = TipClose;
        cdTip.gameObject.SetActive(false);
        curData = DataManager.I.currData;
        int max = curData.tsLayerData.maxLayer;
        labHighest.text = string.Format(Localization.Get("k5041"), max);
        // Button i opens layer i*5+1. With maxLayer 7, buttons for layers 1 and 6 are unlocked and
        // the one for 11 is locked.
        var btns = GetComponentsInChildren<UITimeSpaceLvBtn>();
        for (int i = 0, max_i = btns.Length; i < max_i; i++) {
            int order = i * 5 + 1;
            btns[i].UpdatePanel(order, max < order);
        }
    }

    private void Start() {
        CDTime();
    }

    private void ClickBtnBack(GameObject go) {
        GameUIControl.Instance.DeletePanel(GameUIType.pnl_timespace);
        GameUIControl.Instance.AllowControl();
    }

    private void ClickBtnExchange(GameObject go) {
        // The exchange panel is shown from the load callback, while this panel is deleted right
        // away.
        GameUIControl.Instance.LoadUINoMaskNP(GameUIType.Panel_ST_Exchange, panel => {
            UISingleton<Panel_Money>.Instance.Show();
            panel.GetComponent<Panel_ST_Exchange>().Show();
        });
        GameUIControl.Instance.DeletePanel(GameUIType.pnl_timespace);
        GameUIControl.Instance.AllowControl();
    }

    /// <summary>
    /// Returns whether entry may proceed. Without a fetched time, it only flashes the empty
    /// countdown label. While a cooldown remains, it remembers the layer and opens the paid-skip
    /// tip. Otherwise it records the entry before the caller tries to enter.
    /// </summary>
    private bool CDCheckWorks(int layer) {
        if (!isNet) {     // 未获取网络时间
            cdTimeOBJ.gameObject.SetActive(true);
            cdTimeLabel.text = string.Empty;
            cdTimeTS.ResetToBeginning();
            cdTimeTS.PlayForward();
            return false;
        } else {
            if (totalSeconds > 0) {
                uiLayer = layer;
                ShowCDTip();
                return false;
            } else {
                curData.timeSpaceInCount++;
                curData.timeSpaceCDTime = netTimeStr;
                return true;
            }
        }
    }

    public void ClickLvBtn(UITimeSpaceLvBtn ui) {
        if (!CDCheckWorks(ui.num)) { return; }
        if (TimeSpaceMgr.Instance.EnterLayer(ui.num)) {
            GameUIControl.Instance.DeletePanel(GameUIType.pnl_timespace);
        }
    }
    public void ClickLvBtn(UITimeSpaceGodBtn ui) {
        // Layer 31 stands for the god room here, and TipClick tests for the same value.
        if (!CDCheckWorks(31)) { return; }
        if (TimeSpaceMgr.Instance.EnterGodRoom()) {
            GameUIControl.Instance.DeletePanel(GameUIType.pnl_timespace);
        }
    }

    #region get time from network

    /// <summary>
    /// 链接网络获取时间
    /// </summary>
    private void CDTime() {
        // 网络状态 0:网络不可用  1:可通过移动网络访问互联网  2:通过局域网络链接到互联网
        if (Application.internetReachability == NetworkReachability.NotReachable) {
            // With no reachability, no request is made and isNet stays false, so every level click
            // only plays the countdown tween.
            netLabel.text = Localization.Get("k900022");
            return;
        }
        GetTime1();
    }

    #region  S 时间戳
    private bool refreshBtnActive = false;

    /// <summary>
    /// Resets state, shows the connecting UI and requests the timestamp. The watcher coroutine is
    /// restarted by name so that only one copy runs.
    /// </summary>
    private void GetTime1() {
        refreshBtnActive = false;
        curUseTime = 1;
        connectOBJ.gameObject.SetActive(true);
        netLabel.text = Localization.Get("k900024");
        DateTimeHelper.GetTimeStamp(response => GetURL1(response));
        StopCoroutine("SetActiveOne");
        StartCoroutine("SetActiveOne");
    }

    /// <summary>
    /// Yielding a plain value resumes on the next frame. The loop therefore polls every frame and
    /// applies connectOBJActive, processTime and refreshBtnActive requests made by the response
    /// handlers.
    /// </summary>
    private IEnumerator SetActiveOne() {
        while (true) {
            if (connectOBJActive != connectOBJ.activeSelf) {
                connectOBJ.gameObject.SetActive(connectOBJActive);
            }
            if (processTime) {
                processTime = false;
                StartCoroutine(ProcessTime());
            }
            if (refreshBtnActive) {
                refreshBtn.SetActive(refreshBtnActive);
                refreshBtnActive = false;
                netLabel.text = Localization.Get("k900026");
                // The retry button reruns GetTime1, which restarts this coroutine.
                UIEventListener.Get(refreshBtn).onClick = go => {
                    refreshBtn.gameObject.SetActive(false);
                    refreshBtnActive = false;
                    GetTime1();
                };
            }
            yield return 4;
        }
    }

    private void GetURL1(string response) {
        // A null response means the request failed, so the next SetActiveOne pass shows the retry
        // button.
        if (response == null) {
            refreshBtnActive = true;
            return;
        }
        // Drops the first two characters and keeps the rest as the millisecond timestamp.
        netTimeStr = response.Substring(2);
        GetURL3();
    }

    private void GetURL3() {
        connectOBJActive = false;
        isNet = true;
        TimeSpan tsNew = new TimeSpan();
        TimeSpan tsOld = new TimeSpan();
        // TimeSpan(long) takes 100-nanosecond ticks. Appending "0000" multiplies milliseconds by
        // 10,000, and appending "0" multiplies a 16-digit microsecond value by 10. The stored time
        // is already padded, so it gets no suffix.
        if (curUseTime == 1 || curUseTime == 3) {
            tsNew = DecomposeTime(netTimeStr, "0000");        // 网络时间
            tsOld = DecomposeTime(curData.timeSpaceCDTime, string.Empty);                              // 本地记录的时间
            netTimeStr = netTimeStr + "0000";
        } else if (curUseTime == 2) {
            tsNew = DecomposeTime(netTimeStr, "0");        // 网络时间
            tsOld = DecomposeTime(curData.timeSpaceCDTime, string.Empty);                              // 本地记录的时间
            netTimeStr = netTimeStr + "0";
        }
        // Whole-day counts are compared, so the cooldown applies only when both times fall on the
        // same day.
        if ((int)tsNew.TotalDays == (int)tsOld.TotalDays) {    // 时间检验过关
            TimeSpaceCD cd = TimeSpaceMgr.Instance.GetCD(1, curData.timeSpaceInCount);
            // For example, with cdTime 10 the limit is 600 s. If 150 s have passed, totalSeconds
            // becomes 450 and the countdown starts.
            totalSeconds = (int)(tsNew.Subtract(tsOld)).TotalSeconds;
            if (totalSeconds >= cd.cdTime * 60) {
                totalSeconds = 0;
                cdTimeLabel.text = string.Empty;
            } else {
                totalSeconds = cd.cdTime * 60 - totalSeconds;
                processTime = true;
            }
        } else {             // 最简单的时间未检过关
            cdTimeLabel.text = string.Empty;
            // On a new day the entry count resets, so GetCD is looked up from count 0 again.
            curData.timeSpaceInCount = 0;
        }
    }
    #endregion  E 时间戳

    #region  S 备用的获取网络时间的方式
    /// <summary>
    /// 方式二 解析引号后的16位时间
    /// </summary>
    /// <param name="response"></param>
    private void GetURL2(string response) {
        if (response == null) {
            refreshBtnActive = true;
            return;
        }
        // The 16 characters after the first double quote are taken as a microsecond value,
        // matching the "0" padding used for curUseTime 2.
        int index = response.IndexOf("\"");
        netTimeStr = response.Substring(index + 1, 16);
        GetURL3();
    }

    private IEnumerator AddWaitTime1() {
        float waitTime = 0f;
        // Polls every 0.1 s. If isNet is still false after about 0.3 s, it shows the retry prompt.
        while (!isNet) {
            waitTime += 0.1f;
            if (waitTime >= 0.3f) {
                ShowCantNet1();
                StopCoroutine("AddWaitTime1");
            }
            yield return new WaitForSeconds(0.1f);
        }
    }

    private void ShowCantNet1() {
        netLabel.text = Localization.Get("k900026");
        refreshBtn.gameObject.SetActive(true);
        UIEventListener.Get(refreshBtn).onClick = go => {
            refreshBtn.gameObject.SetActive(false);
            StartCoroutine("GetTime");
        };
    }

    /// <summary>
    /// 方式一  访问 香港天文台 提供的时间服务器
    /// </summary>
    private IEnumerator GetTime() {
        // The watchdog is started by name so it can stop this coroutine by name.
        StartCoroutine("AddWaitTime");
        WWW www = new WWW("http://www.hko.gov.hk/cgi-bin/gts/time5a.pr?a=1");
        curUseTime = 1;
        connectOBJ.gameObject.SetActive(true);
        netLabel.text = Localization.Get("k900024");
        yield return www;
        // Falls back in order: the first source (mode 1), then the second (mode 2), then the local
        // clock (mode 3).
        if (www.error != null) {
            curUseTime = 2;
            www = new WWW("http://nist.time.gov/actualtime.cgi?lzbc=siqm9b");
            yield return www;
            if (www.error != null) {     // 退一步用本地时间
                curUseTime = 3;
                // Milliseconds from the local-time epoch to now, cut to 13 digits to match the
                // 13-digit format of mode 1.
                var startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));  // 当地时区
                var timeStamp = System.DateTime.Now;
                netTimeStr = ((timeStamp - startTime).TotalMilliseconds + "").Substring(0, 13);
            } else {
                string str = www.text;
                int index = str.IndexOf("\"");
                netTimeStr = str.Substring(index + 1, 16);
            }
        } else {
            string str = www.text;
            netTimeStr = str.Substring(2);
        }
        connectOBJ.gameObject.SetActive(false);

        isNet = true;
        TimeSpan tsNew = new TimeSpan();
        TimeSpan tsOld = new TimeSpan();
        if (curUseTime == 1 || curUseTime == 3) {
            tsNew = DecomposeTime(netTimeStr, "0000");        // 网络时间
            tsOld = DecomposeTime(curData.timeSpaceCDTime, string.Empty);                              // 本地记录的时间
            netTimeStr = netTimeStr + "0000";
        } else if (curUseTime == 2) {
            tsNew = DecomposeTime(netTimeStr, "0");        // 网络时间
            tsOld = DecomposeTime(curData.timeSpaceCDTime, string.Empty);                              // 本地记录的时间
            netTimeStr = netTimeStr + "0";
        }
        // Same day check and remaining-time calculation as in GetURL3, but the countdown starts
        // directly.
        if ((int)tsNew.TotalDays == (int)tsOld.TotalDays) {    // 时间检验过关
            TimeSpaceCD cd = TimeSpaceMgr.Instance.GetCD(1, curData.timeSpaceInCount);
            totalSeconds = (int)(tsNew.Subtract(tsOld)).TotalSeconds;
            if (totalSeconds >= cd.cdTime * 60) {
                totalSeconds = 0;
                cdTimeLabel.text = string.Empty;
            } else {
                totalSeconds = cd.cdTime * 60 - totalSeconds;
                StartCoroutine(ProcessTime());
            }
        } else {             // 最简单的时间未检过关
            cdTimeLabel.text = string.Empty;
            curData.timeSpaceInCount = 0;
        }
        cdTimeOBJ.gameObject.SetActive(true);
    }
    #endregion

    /// <summary>
    /// Throws if str plus addStr is not an integer. Callers pass values padded to tick units.
    /// </summary>
    private TimeSpan DecomposeTime(string str, string addStr) {
        long timeL = long.Parse(str + addStr);      // 给定的一段时间的刻度数（以 100 毫微秒为一个刻度）
        return new TimeSpan(timeL);
    }

    private IEnumerator AddWaitTime() {
        float waitTime = 0f;
        while (!isNet) {
            waitTime += 0.1f;
            // After about three waits without a time, this shows the retry button and stops both
            // coroutines by name.
            if (waitTime >= 0.3f) {
                ShowCantNet();
                StopCoroutine("AddWaitTime");
                StopCoroutine("GetTime");
            }
            yield return new WaitForSeconds(0.1f);
        }
    }

    #endregion

    private IEnumerator ProcessTime() {
        while (totalSeconds > 0) {
            // Decrements before drawing, so 125 s first shows as 2 min 4 s. The loop ends at 0,
            // which also happens when TipClick clears totalSeconds.
            totalSeconds--;
            int min = totalSeconds / 60;
            int second = totalSeconds % 60;
            cdTimeLabel.text = string.Format(Localization.Get("k900020"), min, second);
            yield return new WaitForSeconds(1f);
        }
    }

    private void ShowCDTip() {
        cdTip.gameObject.SetActive(true);
        // Partial minutes round up. For example, 61 s costs two minutes' worth of cdTimeMoney.
        int time = Mathf.CeilToInt(totalSeconds / 60f);
        TimeSpaceCD cd = TimeSpaceMgr.Instance.GetCD(uiLayer, curData.timeSpaceInCount);
        int money = cd.cdTimeMoney * time;
        tipLabel.text = string.Format(Localization.Get("k900023"), money);
    }
    /// <summary>
    /// The price is recomputed at click time, so it reflects the seconds remaining then.
    /// </summary>
    private void TipClick(GameObject go) {    // 点击时的时间花费
        MonoSingleton<AchievementTool>.Instance.CatchTimeSpace();
        int time = Mathf.CeilToInt(totalSeconds / 60f);
        TimeSpaceCD cd = TimeSpaceMgr.Instance.GetCD(uiLayer, curData.timeSpaceInCount);
        int money = cd.cdTimeMoney * time;
        // With too little gold, it shows a tip and changes nothing.
        if (curData.GetGold() < money) {
            MonoSingleton<GetAwardsManager>.Instance.SetMallTips(Localization.Get("k900027"));
            return;
        }
        curData.ChangeGold(-money);
        totalSeconds = 0;
        curData.timeSpaceInCount++;
        curData.timeSpaceCDTime = netTimeStr;
        // The layer saved by CDCheckWorks decides the target, and 31 goes to the god room.
        if (uiLayer == 31) {
            if (TimeSpaceMgr.Instance.EnterGodRoom()) {
                GameUIControl.Instance.DeletePanel(GameUIType.pnl_timespace);
            }
        } else {
            if (TimeSpaceMgr.Instance.EnterLayer(uiLayer)) {
                GameUIControl.Instance.DeletePanel(GameUIType.pnl_timespace);
            }
        }
    }
    private void TipClose(GameObject go) {
        cdTip.gameObject.SetActive(false);
    }

    /// <summary>
    /// The retry here restarts the GetTime coroutine chain rather than GetTime1.
    /// </summary>
    private void ShowCantNet() {
        netLabel.text = Localization.Get("k900026");
        refreshBtn.gameObject.SetActive(true);
        UIEventListener.Get(refreshBtn).onClick = go => {
            refreshBtn.gameObject.SetActive(false);
            StartCoroutine("GetTime");
        };
    }
}
