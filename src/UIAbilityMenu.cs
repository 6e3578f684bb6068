/*
 * Shows the static current pokemon's name, level, temper and six individual values, and wires the
 * buttons. Each add button opens the buy panel with its own index, the temper and skill buttons
 * open their views, and back deletes this panel. current must be set before the panel starts;
 * while it is null, UpdatePanel leaves the labels as they are.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The pokemon's stats panel (the Panel_Details view): the pokemon shown (current), its individual
/// values with the ability fruit's buy buttons, its temper with the temper cards, and its skills.
/// </summary>
public class UIAbilityMenu : UISingleton<UIAbilityMenu>
{
    public static PokemonData current;

    public static int abilityFruitId = 3134;

    [SerializeField]
    private UILabel labName;
    [SerializeField]
    private UILabel labLevel;
    [SerializeField]
    private UILabel labTemper;
    [SerializeField]
    private List<UILabel> labIndividuals;
    [SerializeField]
    private List<GameObject> btnAdds;
    [SerializeField]
    private GameObject btnTemper;
    [SerializeField]
    private GameObject btnSkill;
    [SerializeField]
    private GameObject btnBack;
    [SerializeField]
    private UIBuyPanel buyPanel;

    void Awake()
    {
        for (int i = 0; i < btnAdds.Count; i++)
        {
            // Copies the loop index so each click handler keeps its own value rather than the
            // loop's final count.
            int index = i;
            UIEventListener.Get(btnAdds[i]).onClick = go => buyPanel.Show(index);
        }
        UIEventListener.Get(btnTemper).onClick = go => UITemperBlock.Instance.Open();
        UIEventListener.Get(btnSkill).onClick = ClickSkill;
        UIEventListener.Get(btnBack).onClick = go => GameUIControl.Instance.DeletePanel(gameObject);
    }

    void Start()
    {
        UpdatePanel();
    }

    public void UpdatePanel()
    {
        if (current == null)
        {
            return;
        }
        labName.text = current.GetDatabase().GetName();
        labLevel.text = "Lv" + current.lv;
        labTemper.text = current.GetTemper();
        PokemonAbility iv = current.individual;
        // This order, health to speed, must match the order of labIndividuals; extra labels or
        // extra values are left out.
        int[] values = { iv.health, iv.attack, iv.defence, iv.specificAttack, iv.specificDefence, iv.speed };
        for (int i = 0; i < labIndividuals.Count && i < values.Length; i++)
        {
            labIndividuals[i].text = values[i].ToString();
        }
    }

    void ClickSkill(GameObject go)
    {
        UISkillSettings.SetCurrent(current);
        FunctionOpen.MemorysBtnBack = false;
        GameObject panel = NGUITools.AddChild(transform.parent.gameObject, Resources.Load<GameObject>("UI/UISkillSettings"));
        panel.GetComponent<UISkillSettings>().UpdatePanel();
        // The skill settings panel is added under this panel's parent before this one is deleted,
        // so it outlives the deletion.
        GameUIControl.Instance.DeletePanel(gameObject);
    }
}
