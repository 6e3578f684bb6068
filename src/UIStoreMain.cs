using System;
using UnityEngine;

/// <summary>
/// The box panel.
/// </summary>
public class UIStoreMain : MonoBehaviour
{
    public void SetReturnBtnCallBack(Action back)
    {
        throw new System.NotImplementedException();
    }
}
