using System;
using UnityEngine;

namespace Newbie
{
    /// <summary>
    /// The catching tutorial's tips: one per step, a screen-wide container the player taps to go on, a frame
    /// around the wild pokemon's HP bar, and a mask that keeps the player's clicks off while the battle plays.
    /// </summary>
    public class UIBattleTutorial2 : UISingleton<UIBattleTutorial2>
    {
        public GameObject tips;
        public UILabel tipLab;
        public GameObject container;
        public GameObject hpBarFrame;
        public GameObject inputMask;

        private Action onContainerClick;

        void Awake()
        {
            _instance = this;
            UIEventListener.Get(container).onClick = go => LogicHelper.ExcuteCB(onContainerClick);
            tips.SetActive(false);
            container.SetActive(false);
            hpBarFrame.SetActive(false);
        }

        public void ShowTips(int step)
        {
            tips.SetActive(true);
            tipLab.text = Localization.Get("battle_tut2_tip" + step);
            hpBarFrame.SetActive(step == 1);
        }

        public void HideTips()
        {
            tips.SetActive(false);
            hpBarFrame.SetActive(false);
        }

        public void EnableInput(bool enable)
        {
            inputMask.SetActive(!enable);
        }

        public void SetContainerEvent(Action onClick)
        {
            onContainerClick = onClick;
            container.SetActive(onClick != null);
        }

        public void SetHPBar(UIWidget bar)
        {
            hpBarFrame.transform.position = bar.transform.position;
        }
    }
}
