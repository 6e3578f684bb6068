using UnityEngine;

/// <summary>
/// The saving tutorial.
/// </summary>
public class Panel_tutorial_Save : MonoBehaviour
{
    public void PlayTutorial()
    {
        throw new System.NotImplementedException();
    }
}
