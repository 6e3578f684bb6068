/*
 * Level button: UpdatePanel either locks it (lock sprite, no label, num 0) or shows its layer
 * number. Press sprites and clicks work only when unlocked.
 */
using UnityEngine;

public class UITimeSpaceLvBtn : MonoBehaviour {

    [SerializeField] private UISprite spIcon;
    [SerializeField] private UILabel labNum;

    public int num { get; private set; }
    private bool locked;

    public void UpdatePanel(int num, bool locked) {
        this.locked = locked;
        if (locked) {
            spIcon.spriteName = "lock";
            labNum.text = string.Empty;
            this.num = 0;
        } else {
            spIcon.spriteName = "timeXDE";
            labNum.text = "[b]" + num + "[/b]";
            this.num = num;
        }
        spIcon.MakePixelPerfect();
    }

    private void OnPress(bool isPressed) {
        if (locked) { return; }
        // Swaps sprites while held and resizes the sprite to fit.
        spIcon.spriteName = isPressed ? "timespace_9" : "timespace_7";
        spIcon.MakePixelPerfect();
    }

    private void OnClick() {
        if (!locked) {
            UITimeSpace.Instance.ClickLvBtn(this);
        }
    }
}
