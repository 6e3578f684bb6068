using UnityEngine;

namespace Newbie
{
    /// <summary>
    /// The first battle tutorial's tips.
    /// </summary>
    public class UIBattleTutorial : UISingleton<UIBattleTutorial>
    {
        public void ShowTips(bool show)
        {
            throw new System.NotImplementedException();
        }

        public void EnableInput(bool enable)
        {
            throw new System.NotImplementedException();
        }
    }
}
