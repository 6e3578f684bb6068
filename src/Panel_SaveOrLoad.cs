/*
 * Saves the game, or reloads it after a confirmation, and shows a summary of the current save.
 */
using System;
using UnityEngine;

/// <summary>
/// Saving and loading the game.
/// </summary>
public class Panel_SaveOrLoad : MonoBehaviour
{
    public Action loadOk;

    [SerializeField]
    private UILabel labInfo;
    [SerializeField]
    private GameObject btnSave;
    [SerializeField]
    private GameObject btnLoad;
    [SerializeField]
    private GameObject btnBack;

    void Awake()
    {
        UIEventListener.Get(btnSave).onClick = ClickSave;
        UIEventListener.Get(btnLoad).onClick = ClickLoad;
        UIEventListener.Get(btnBack).onClick = go => GameUIControl.Instance.DeletePanel(gameObject);
    }

    public void UpdatePanel()
    {
        GameData data = DataManager.I.currData;
        // Shows the name, party size and gold/diamonds, such as "<name>  3  1200/50".
        labInfo.text = string.Format("{0}  {1}  {2}/{3}", data.playerName, data.pokemons.Count, data.GetGold(), data.GetDiamond());
    }

    void ClickSave(GameObject go)
    {
        // The label and the tip update only inside the save callback.
        DataManager.I.TrySaveGameData(() =>
        {
            UpdatePanel();
            GameUIControl.Instance.ShowTips(true, Localization.Get("ui_saved"));
        });
    }

    void ClickLoad(GameObject go)
    {
        UIConfirmationBox.Instance.Show(Localization.Get("ui_load_ask"), () =>
        {
            // Data and missions are set up again first, because UpdatePanel and
            // PlayerControl.LoadSave both read DataManager.I.currData.
            DataManager.I.Init();
            MissionManager.Instance.Init();
            UpdatePanel();
            LogicHelper.ExcuteCB(loadOk);
            PlayerControl.Instance.LoadSave();
            UISingleton<Panel_Money>.Instance.Show(true, 0f);
            GameUIControl.Instance.DeletePanel(gameObject);
        });
    }
}
