using UnityEngine;

/// <summary>
/// After a battle, restores the party's health and PP (as its name says).
/// </summary>
public class AutoHPPPTool : MonoSingleton<AutoHPPPTool>
{
    public void Process()
    {
        DataManager.I.currData.ResetAllHpAndPP();
    }
}
