using System;
using UnityEngine;

namespace Newbie
{
    /// <summary>
    /// The catching tutorial's tips.
    /// </summary>
    public class UIBattleTutorial2 : UISingleton<UIBattleTutorial2>
    {
        public void ShowTips(int step)
        {
            throw new NotImplementedException();
        }

        public void HideTips()
        {
            throw new NotImplementedException();
        }

        public void EnableInput(bool enable)
        {
            throw new NotImplementedException();
        }

        public void SetContainerEvent(Action onClick)
        {
            throw new NotImplementedException();
        }

        public void SetHPBar(UIWidget bar)
        {
            throw new NotImplementedException();
        }
    }
}
