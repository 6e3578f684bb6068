using System;
using UnityEngine;

/// <summary>
/// The wind tower's floor selector: a button per floor (UsePointManager's points); clicking one
/// chooses it (GameData.currentFloor_windCity), the close button keeps the floor; then it closes.
/// </summary>
public class Panel_WindCityPlay : MonoBehaviour
{
    public UILabel btnFloor;
    public GameObject btnClose;

    private Action onClose;

    public void Show(Action onClose)
    {
        this.onClose = onClose;
        btnFloor.gameObject.SetActive(false);
        for (int floor = 1; floor <= UsePointManager.Instance.points.Count; floor++)
        {
            GameObject btn = NGUITools.AddChild(gameObject, btnFloor.gameObject);
            btn.name = "Floor" + floor;
            btn.SetActive(true);
            btn.GetComponent<UILabel>().text = floor.ToString();
            int chosen = floor;
            UIEventListener.Get(btn).onClick = go =>
            {
                DataManager.I.currData.currentFloor_windCity = chosen;
                Close();
            };
        }
        UIEventListener.Get(btnClose).onClick = go => Close();
    }

    private void Close()
    {
        GameUIControl.Instance.DeletePanel(gameObject);
        if (onClose != null)
        {
            onClose();
        }
    }
}
