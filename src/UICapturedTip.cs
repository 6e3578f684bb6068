/*
 * Fills the labels and picture for a pokemon; on close it deletes the panel and then calls the
 * caller's callback once.
 */
using System;
using UnityEngine;

/// <summary>
/// Shows a pokemon the player caught or got (storing it is the caller's); its button closes it.
/// </summary>
public class UICapturedTip : MonoBehaviour
{
    public UILabel titleLab;
    public UILabel nameLab;
    public UILabel levelLab;
    public UITexture pkmTex;
    public GameObject closeBtn;

    private Action onClose;

    void Awake()
    {
        UIEventListener.Get(closeBtn).onClick = go => Close();
    }

    public void Open(CapturedTitle title, PokemonData pokemon, Action onClose, bool isGift)
    {
        this.onClose = onClose;
        PokemonDataInDB db = pokemon.GetDatabase();
        // Only CapANewPkm gets the captured title; any other title gets the got title.
        titleLab.text = Localization.Get(title == CapturedTitle.CapANewPkm ? "battle_captured_title" : "battle_got_title");
        nameLab.text = db.GetName();
        levelLab.text = "Lv" + pokemon.lv;
        // An empty image path leaves the picture blank instead of loading anything.
        pkmTex.mainTexture = string.IsNullOrEmpty(db.image) ? null : Resources.Load<Texture>(db.image);
    }

    private void Close()
    {
        Action closed = onClose;
        // Cleared before the panel goes, so the callback runs at most once.
        onClose = null;
        GameUIControl.Instance.DeletePanel(gameObject);
        LogicHelper.ExcuteCB(closed);
    }
}
