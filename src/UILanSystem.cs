using UnityEngine;

/// <summary>
/// The LAN play screen.
/// </summary>
public class UILanSystem : UISingleton<UILanSystem>
{
    public void UseItem(UIItemNode node)
    {
        throw new System.NotImplementedException();
    }
}
