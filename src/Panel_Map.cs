/*
 * Builds one button per fast-travel point each time the panel is enabled, cloning a hidden
 * template label and skipping points whose area fails TransferManager's CheckAreaAction. A click
 * closes the panel, then flies to that point if the current area allows flying, or shows a refusal
 * box if it does not.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The town map (Panel_Main's map button, with item 3915): a button per fast-travel point of the
/// visited areas; clicking one flies there where the current area allows flying.
/// </summary>
public class Panel_Map : MonoBehaviour
{
    public UILabel btnPoint;
    public GameObject btnClose;

    private readonly List<GameObject> pointBtns = new List<GameObject>();

    void Awake()
    {
        UIEventListener.Get(btnClose).onClick = go => GameUIControl.Instance.DeletePanel(gameObject);
    }

    void OnEnable()
    {
        // Old buttons are removed first, so enabling the panel again does not duplicate them.
        foreach (GameObject btn in pointBtns)
        {
            Destroy(btn);
        }
        pointBtns.Clear();
        btnPoint.gameObject.SetActive(false);

        List<FastTravelPoint> points = null;
        ProjFileManager.Instance.fixedDataMar.GetFastTravelData(ref points);
        TransferManager tMgr = TransferManager.Instance;
        foreach (FastTravelPoint ftp in points)
        {
            if (!tMgr.CheckAreaAction(ftp.mapArea, ftp.gameArea))
            {
                continue;
            }
            GameObject btn = NGUITools.AddChild(gameObject, btnPoint.gameObject);
            btn.name = ftp.gameArea.ToString();
            btn.SetActive(true);
            btn.GetComponent<UILabel>().text = tMgr.GetGameAreaName(ftp.gameArea);
            FastTravelPoint to = ftp;
            UIEventListener.Get(btn).onClick = go => Fly(to);
            pointBtns.Add(btn);
        }
    }

    private void Fly(FastTravelPoint ftp)
    {
        // The panel closes before the check, so it is gone whether or not the flight happens.
        GameUIControl.Instance.DeletePanel(gameObject);
        if (!TransferManager.Instance.IsAllowFly())
        {
            UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k_world_nofly"));
            return;
        }
        MapManager.Instance.FastTravel(ftp, null, null);
    }
}
