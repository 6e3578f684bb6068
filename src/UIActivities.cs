/*
 * Lets the player take each gift once. Gift button i stands for gift id i + 1. TakeGift adds that
 * id to the saved GiftID list before paying the item and amount at index i of ActivityManager's
 * lists, then saves and marks the gift as got. Open stores the close callback and refreshes the
 * marks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The activities panel: gifts the player takes once each (GameData.GiftID keeps the taken ones).
/// </summary>
public class UIActivities : MonoBehaviour
{
    [SerializeField]
    private List<GameObject> btnGifts;
    [SerializeField]
    private GameObject btnClose;

    private Action onClose;

    void Awake()
    {
        for (int i = 0; i < btnGifts.Count; i++)
        {
            int index = i;
            UIEventListener.Get(btnGifts[i]).onClick = go => TakeGift(index);
        }
        UIEventListener.Get(btnClose).onClick = go => LogicHelper.ExcuteCB(onClose);
    }

    public void Open(Action onClose)
    {
        this.onClose = onClose;
        UpdatePanel();
    }

    void UpdatePanel()
    {
        List<int> taken = DataManager.I.currData.GiftID;
        for (int i = 0; i < btnGifts.Count; i++)
        {
            btnGifts[i].transform.Find("got").gameObject.SetActive(taken.Contains(i + 1));
        }
    }

    void TakeGift(int index)
    {
        GameData data = DataManager.I.currData;
        // A gift already in GiftID is ignored, so a second click pays nothing.
        if (data.GiftID.Contains(index + 1))
        {
            return;
        }
        data.GiftID.Add(index + 1);
        ActivityManager activities = ActivityManager.Instance;
        ItemMgr.Instance.GetItem(activities.giftItemIds[index]).ApplyUsingInLottery(activities.giftAmounts[index]);
        DataManager.I.TrySaveGameData(null);
        UpdatePanel();
    }
}
