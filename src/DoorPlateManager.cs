/*
 * Shows area name plates. DoorPlateItem holds one plate's data and resolves its localized name,
 * putting in the player and rival names. DoorPlateManager looks plates up through a data asset
 * that Init loads. Setlab queues a label and, once the area transition quad and the loading panel
 * are both gone, plays it on the Panel_DoorPlateShow tweens, loading that panel first if it does
 * not yet exist. ShowLab exposes the text currently on screen.
 */
using System.Collections.Generic;

using UnityEngine;
using System;

[Serializable]
public class DoorPlateItem
{
    public int doorId;
    public List<string> position;
    public string nameKey;
    public int EventID;
    public GameAreaType areType;

    /// <summary>
    /// Placeholders in localized names that GetName swaps for the current save's player and rival
    /// names.
    /// </summary>
    private const string PlayerNameKey = "#1#"; //玩家名字key
    private const string RivalNameKey = "#2#"; //对手名字key

    void Awake()
    {
        if (EventID == 0)
        {
            EventID = -1;
        }
    }

    public string GetName()
    {
        string name = Localization.Get(nameKey);
        // Each placeholder is replaced at every place it appears; a name without placeholders
        // comes back exactly as localized.
        if (name.Contains(PlayerNameKey))
        {
            name = name.Replace(PlayerNameKey, DataManager.I.currData.playerName);
        }
        if (name.Contains(RivalNameKey))
        {
            name = name.Replace(RivalNameKey, DataManager.I.currData.rivalName);
        }
        return name;
    }
}

public class DoorPlateManager : MonoSingleton<DoorPlateManager>
{

    private DoorPlateDataMgr dataMgr;

    public DoorPlateItem doorItem { get; private set; }

    /// <summary>
    /// Holds the text while a plate is on screen on the reused panel, and goes back to empty when
    /// its alpha tween finishes.
    /// </summary>
    public string ShowLab { get; private set; }

    public void Init()
    {
        if (dataMgr == null)
        {
            // Loaded only once; Init must run before any GetDoorPlate lookup, since each of them
            // reads dataMgr.
            dataMgr = Resources.Load<DoorPlateDataMgr>("DoorPlateDataMgr");
        }
        ShowLab = string.Empty;
    }

    public static string currAreaStr = string.Empty;
    GameObject Quad;
    void Start()
    {
        // Needs AreaTransition's Instance, which is set in its Awake, so the transition object
        // must already exist.
        Quad = AreaTransition.Instance.panel.gameObject;
    }

    private string lab = string.Empty;

    public void Setlab(string lab)
    {
        // Both the start and the stop use the string form, because only a coroutine started by
        // name can be stopped by name; a new label cancels one still waiting.
        StopCoroutine("SetLab2");
        this.lab = lab;

        StartCoroutine("SetLab2");
    }

    System.Collections.IEnumerator SetLab2()
    {
        // Polls every 0.1 s, so the plate never appears while the transition quad is shown or the
        // loading panel is in use.
        while (Quad.activeSelf || GameUIControl.Instance.ldPanel.bUse)
        {
            yield return new WaitForSeconds(0.1f);
        }

        ShowLab = lab;

        // A panel that already exists is hidden, rewound, tinted black for the TM_Gedou area or
        // white elsewhere, and then replayed.
        if (UISingleton<Panel_DoorPlateShow>.Instance != null)
        {
            Panel_DoorPlateShow pd = UISingleton<Panel_DoorPlateShow>.Instance;
            pd.root.SetActive(false);
            pd.Reset();
            if (TransferManager.Instance.currMapArea == MapAreaType.TM_Gedou)
            {
                pd.root_sp.color = Color.black;
            }
            else
            {
                pd.root_sp.color = Color.white;
            }
            pd.ta.SetOnFinished(CallBack);
            // The finish callback clears the tween listeners, hides the panel and empties ShowLab.
            pd.SetLab(lab,
                () =>
                {
                    pd.ta.onFinished.Clear();
                    pd.root.SetActive(false);
                    ShowLab = string.Empty;
                });


            pd.root.SetActive(true);

            pd.tp.PlayForward();
            pd.ta.PlayForward();

        }
        else
        {
            // When no panel exists yet, it waits 0.3 s and loads the panel, and the new panel only
            // hides its root when the alpha tween finishes.
            yield return new WaitForSeconds(0.3f);

            GameUIControl.Instance.LoadUINoMaskNP(GameUIType.Panel_DoorPlateTips,
             (go) =>
             {
                 Panel_DoorPlateShow pd = go.GetComponent<Panel_DoorPlateShow>();
                 pd.SetLab(lab, () =>
                      {
                          pd.root.SetActive(false);
                      });
             });
        }
    }

    /// <summary>根据id查询门牌</summary>
    public DoorPlateItem GetDoorPlateById(int doorId)
    {
        return dataMgr.GetDoorPlateById(doorId);
    }

    public DoorPlateItem GetDoorPlateByAreaAndEventId(GameAreaType type, int eventId)
    {
        return dataMgr.GetDoorPlateByAreaAndEventId(type, eventId);
    }

    public DoorPlateItem GetDoorPlateByType(GameAreaType type)
    {
        return dataMgr.GetDoorPlateByType(type);
    }

    public void CallBack()
    {

    }
}
