using System;
using UnityEngine;

/// <summary>
/// The box panel; its return button closes it.
/// </summary>
public class UIStoreMain : MonoBehaviour
{
    public GameObject returnBtn;

    private Action back;

    void Awake()
    {
        UIEventListener.Get(returnBtn).onClick = go =>
        {
            GameUIControl.Instance.DeletePanel(gameObject);
            LogicHelper.ExcuteCB(back);
        };
    }

    public void SetReturnBtnCallBack(Action back)
    {
        this.back = back;
    }
}
