using UnityEngine;

/// <summary>
/// The player's card.
/// </summary>
public class Panel_PersonalInformation : MonoBehaviour
{
    public void GetData()
    {
        throw new System.NotImplementedException();
    }
}
