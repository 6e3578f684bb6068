/*
 * Shows one skill row in the skill settings lists: name with a damage-type tag, power, PP and an
 * attribute icon. Its skillId is what the owning panel reads when the row is selected.
 */
using UnityEngine;

public class UISkillSettingsItem : MonoBehaviour
{
    [SerializeField]
    private UILabel labName;
    [SerializeField]
    private UILabel labPower;
    [SerializeField]
    private UILabel labPP;
    [SerializeField]
    private UISprite spIcon;
    [SerializeField]
    private UISprite spBg;

    public int skillId { get; private set; }

    public void SetSelected(bool state)
    {
        // The background sprite serves as the selection highlight.
        spBg.gameObject.SetActive(state);
    }

    /// <summary>
    /// display the info of skill according to the given skill data
    /// </summary>
    public void UpdatePanel(SkillData sd)
    {
        // A null skill shows dashes, hides the icon with alpha 0 and sets skillId to 0.
        if (sd == null)
        {
            labName.text = "-";
            labPower.text = "-";
            labPP.text = "-";
            spIcon.alpha = 0f;
            skillId = 0;
            return;
        }
        SkillDataInDB db = sd.GetDatabase();
        skillId = db.hashId;

        switch (db.damageType)
        {
            case DamageType.Buff:
                {
                    // NGUI colour markup [FFED00]…[-] appends a coloured localized tag for the
                    // damage type.
                    labName.text = db.GetName() + "[FFED00]" + Localization.Get("k4048") + "[-]";
                }
                break;
            case DamageType.Physical:
                {
                    labName.text = db.GetName() + "[FFED00]" + Localization.Get("k4046") + "[-]";
                }
                break;
            case DamageType.Specific:
                {
                    labName.text = db.GetName() + "[FFED00]" + Localization.Get("k4047") + "[-]";
                }
                break;
            default:
                {
                    labName.text = db.GetName();
                }
                break;
        }

        if (db.power == 0)
        {
            labPower.text = "-";
        }
        else
        {
            labPower.text = db.power.ToString();
        }
        // PP is shown as remaining over maximum, for example "3/10".
        labPP.text = sd.times.ToString() + "/" + db.times.ToString();

        spIcon.alpha = 1f;
        // When the attribute is 0 or less, only a warning is logged and the icon keeps its
        // previous sprite at full alpha.
        if (db.attribute > 0)
        {
            spIcon.spriteName = BattleAttributeUtil.GetIconName(db.attribute);
        }
        else
        {
            Debug.LogWarning("[Error] forget to setup skill's attribute ? skill.hashId = " + db.hashId);
        }
    }
}
