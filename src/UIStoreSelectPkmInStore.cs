/*
 * Lists the saved box's pokemon for a zero-based page, thirty to a page, and shows the page as
 * one-based out of the page count.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The box's pokemon list, a page at a time.
/// </summary>
public class UIStoreSelectPkmInStore : MonoBehaviour
{
    public const int pageSize = 30;

    public UILabel listLab;
    public UILabel pageLab;

    public void UpdatePanel(int page)
    {
        List<PokemonData> store = DataManager.I.currData.store;
        List<string> lines = new List<string>();
        for (int i = page * pageSize; i < store.Count && i < (page + 1) * pageSize; i++)
        {
            lines.Add(string.Format("{0} Lv{1}", store[i].GetDatabase().GetName(), store[i].lv));
        }
        listLab.text = string.Join("\n", lines.ToArray());
        // The page count rounds up: 31 pokemon give 2 pages, and an empty box still shows 1.
        pageLab.text = (page + 1) + "/" + Mathf.Max(1, (store.Count + pageSize - 1) / pageSize);
    }
}
