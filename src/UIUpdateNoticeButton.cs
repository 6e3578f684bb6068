/*
 * Tab button: SetState toggles the selected and idle objects, and OnClick passes itself to the
 * bound callback.
 */
using System;
using UnityEngine;

public class UIUpdateNoticeButton : MonoBehaviour
{
    [SerializeField]
    GameObject selected;
    [SerializeField]
    GameObject idle;

    System.Action<UIUpdateNoticeButton> callback;

    public void BindEvent(System.Action<UIUpdateNoticeButton> onClick)
    {
        this.callback = onClick;
    }

    public void SetState(bool state)
    {
        selected.SetActive(state);
        idle.SetActive(!state);
    }

    void OnClick()
    {
        if (this.callback != null)
        {
            this.callback(this);
        }
    }

    private void OnDestroy()
    {
        // Drops the callback so the destroyed button holds no reference to its panel.
        callback = null;
    }
}
