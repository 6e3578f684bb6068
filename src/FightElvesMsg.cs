/*
 * Fills the battle HUD of one pokemon from a UIPkmNotInBag and animates its HP bar. Refresh sets
 * the labels and type icons at once. On the first call, or while the object is inactive in the
 * hierarchy, the bar jumps straight to its value and done runs at once. Later calls start
 * MoveHPBar, which slides the bar and runs done at the end. The shown flag decides which of these
 * two paths Refresh takes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// The HUD over a pokemon in battle: name, level, HP bar and status icons.
/// </summary>
public class FightElvesMsg : MonoBehaviour
{
    public UILabel nameLab;
    public UILabel levelLab;
    public UILabel hpLab;
    public UISlider hpBar;
    public UISprite hpBarSprite;
    public UISprite attribute;
    public UISprite attribute2;
    public UISprite abnormal;
    public List<string> iconNames = new List<string>();

    /// <summary>
    /// Seconds the bar would take to cross its full width; a move scales with its distance, e.g.
    /// going from 1.0 to 0.4 takes 0.6 × 0.5 = 0.3 s.
    /// </summary>
    public float hpBarTime = 0.5f;

    private bool shown;

    public UIWidget GetHpBarWidget()
    {
        return hpBarSprite;
    }

    public void Refresh(UIPkmNotInBag pkm, Action done)
    {
        nameLab.text = pkm.pkmName;
        levelLab.text = "Lv" + pkm.level;
        attribute.spriteName = "icon_" + AttIconName.names[pkm.attribute];
        attribute2.spriteName = pkm.attribute2 > 0 ? "icon_" + AttIconName.names[pkm.attribute2] : string.Empty;
        hpLab.text = pkm.hp + "/" + pkm.maxHp;
        // A maxHp of zero gives an empty bar instead of a division by zero; e.g. 30 of 120 HP
        // gives 0.25.
        float to = pkm.maxHp > 0 ? (float)pkm.hp / pkm.maxHp : 0f;
        // A coroutine cannot be started on an inactive object, so that case also sets the bar
        // directly.
        if (!shown || !gameObject.activeInHierarchy)
        {
            shown = true;
            hpBar.value = to;
            LogicHelper.ExcuteCB(done);
            return;
        }
        // Stops an earlier slide so that two coroutines do not drive the bar at once; the stopped
        // slide's done callback then never runs.
        StopAllCoroutines();
        StartCoroutine(MoveHPBar(to, done));
    }

    private IEnumerator MoveHPBar(float to, Action done)
    {
        float from = hpBar.value;
        // A zero distance gives a zero time, so the loop is skipped and the bar is set to its end
        // value directly.
        float time = Mathf.Abs(to - from) * hpBarTime;
        for (float t = 0f; t < time; t += Time.deltaTime)
        {
            hpBar.value = Mathf.Lerp(from, to, t / time);
            yield return null;
        }
        hpBar.value = to;
        LogicHelper.ExcuteCB(done);
    }

    public void RefreshIcons(string abnormalName, List<string> icons)
    {
        abnormal.spriteName = abnormalName ?? string.Empty;
        iconNames = icons;
    }

    public void ResetPos(Vector3 worldPos)
    {
        transform.position = worldPos;
    }

    public void Move(Vector3 worldPos, float duration, int x = 0)
    {
        transform.DOMove(worldPos, duration);
    }

    public void Nonuse()
    {
        Destroy(gameObject);
    }
}
