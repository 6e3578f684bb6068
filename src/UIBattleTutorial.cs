using UnityEngine;

namespace Newbie
{
    /// <summary>
    /// The first battle tutorial's tips: a tip pointing at the skill to use, and a mask that keeps the
    /// player's clicks off the fight panel while the battle plays.
    /// </summary>
    public class UIBattleTutorial : UISingleton<UIBattleTutorial>
    {
        public GameObject tips;
        public UILabel tipLab;
        public GameObject inputMask;

        void Awake()
        {
            _instance = this;
            tipLab.text = Localization.Get("battle_tut_tip");
            tips.SetActive(false);
        }

        public void ShowTips(bool show)
        {
            tips.SetActive(show);
        }

        public void EnableInput(bool enable)
        {
            inputMask.SetActive(!enable);
        }
    }
}
