using UnityEngine;

/// <summary>
/// The box's pokemon list.
/// </summary>
public class UIStoreSelectPkmInStore : MonoBehaviour
{
    public void UpdatePanel(int page)
    {
        throw new System.NotImplementedException();
    }
}
