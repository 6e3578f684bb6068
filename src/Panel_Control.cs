using UnityEngine;

/// <summary>
/// The movement controls: the bicycle and running-shoes buttons and the quick-use buttons.
/// </summary>
public class Panel_Control : UISingleton<Panel_Control>
{
    public bool isInstanceSeed;
    public bool isInstanceFishingRod;

    public void ShowUI(bool show)
    {
        throw new System.NotImplementedException();
    }

    public void ActionBicycle(bool enable)
    {
        throw new System.NotImplementedException();
    }

    public void ActionRunShoes(bool enable)
    {
        throw new System.NotImplementedException();
    }

    public void ResetBicycleBtn(bool on)
    {
        throw new System.NotImplementedException();
    }

    public void ResetRunBtn(bool on)
    {
        throw new System.NotImplementedException();
    }
}
