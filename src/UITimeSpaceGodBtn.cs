/*
 * God-room button that forwards clicks to the UITimeSpace panel.
 */
using UnityEngine;

public class UITimeSpaceGodBtn : MonoBehaviour {

    private void OnClick() {
        UITimeSpace.Instance.ClickLvBtn(this);
    }
}
