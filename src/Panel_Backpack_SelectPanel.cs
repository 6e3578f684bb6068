/*
 * Lets the player pick a set number of party pokemons. ShowUI stores the callbacks and the
 * required count, clears the old picks and builds one clickable slot per party member, in party
 * order. ClickSlot toggles a pick and, once the limit is reached, drops the oldest pick to make
 * room. Confirm hands a copy of the picks and the Close action to onConfirm, but only when enough
 * are picked; Close deletes the panel and then runs the stored cancel callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Picks pokemons from the party: onConfirm gets the picked ones and a close action.
/// </summary>
public class Panel_Backpack_SelectPanel : MonoBehaviour
{
    [SerializeField]
    private UITable table;
    [SerializeField]
    private GameObject prefab;
    [SerializeField]
    private GameObject btnConfirm;
    [SerializeField]
    private GameObject btnCancel;

    /// <summary>
    /// One slot per party pokemon, in the same order as GetPokemons, so a party index is also a
    /// slot index.
    /// </summary>
    private List<GameObject> slots = new List<GameObject>();
    private List<PokemonData> selected = new List<PokemonData>();
    private Action<List<PokemonData>, Action> onConfirm;
    private Action onCancel;
    private int count;

    void Awake()
    {
        prefab.SetActive(false);
        UIEventListener.Get(btnConfirm).onClick = ClickConfirm;
        UIEventListener.Get(btnCancel).onClick = go => Close();
    }

    public void ShowUI(Action<List<PokemonData>, Action> onConfirm, int count, Action onCancel)
    {
        this.onConfirm = onConfirm;
        this.onCancel = onCancel;
        this.count = count;
        selected.Clear();
        foreach (GameObject slot in slots)
        {
            Destroy(slot);
        }
        slots.Clear();

        List<PokemonData> party = DataManager.I.currData.GetPokemons();
        for (int i = 0; i < party.Count; i++)
        {
            PokemonData pd = party[i];
            GameObject slot = NGUITools.AddChild(table.gameObject, prefab);
            slot.name = i.ToString();
            slot.SetActive(true);
            slot.transform.Find("name").GetComponent<UILabel>().text = pd.GetDatabase().GetName() + " Lv" + pd.lv;
            slot.transform.Find("selected").gameObject.SetActive(false);
            UIEventListener.Get(slot).onClick = go => ClickSlot(go, pd);
            slots.Add(slot);
        }
        table.Reposition();
    }

    void ClickSlot(GameObject slot, PokemonData pd)
    {
        if (selected.Remove(pd))
        {
            slot.transform.Find("selected").gameObject.SetActive(false);
            return;
        }
        // At the limit the oldest pick gives way: with count 2, picking A, B and then C leaves B
        // and C, and A's mark is found through its party index.
        if (selected.Count >= count)
        {
            PokemonData first = selected[0];
            selected.RemoveAt(0);
            int index = DataManager.I.currData.GetPokemons().IndexOf(first);
            if (index >= 0 && index < slots.Count)
            {
                slots[index].transform.Find("selected").gameObject.SetActive(false);
            }
        }
        selected.Add(pd);
        slot.transform.Find("selected").gameObject.SetActive(true);
    }

    void ClickConfirm(GameObject go)
    {
        if (selected.Count < count)
        {
            return;
        }
        if (onConfirm != null)
        {
            // A copy is passed, so later clicks on this panel do not change the list the callback
            // received.
            onConfirm(new List<PokemonData>(selected), Close);
        }
    }

    void Close()
    {
        GameUIControl.Instance.DeletePanel(gameObject);
        // The callback is read and cleared before it runs, so it runs at most once per ShowUI,
        // whether Close came from the cancel button or from the action given to onConfirm.
        Action cancel = onCancel;
        onCancel = null;
        onConfirm = null;
        LogicHelper.ExcuteCB(cancel);
    }
}
