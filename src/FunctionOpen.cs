using UnityEngine;

/// <summary>
/// Which of the game's functions are open, and the screens that a dialog or a facility opens (FunctionUIs).
/// </summary>
public class FunctionOpen : MonoSingleton<FunctionOpen>
{
    public static bool MemorysBtnBack;

    public void Init()
    {
        MemorysBtnBack = false;
        UIDialogMenu.openFunctionUI = OpenFunctionUI;
    }

    private static void OpenFunctionUI(FunctionUIs ui)
    {
        if (ui != FunctionUIs.PokeStore)
        {
            return;
        }
        GameUIControl.Instance.NotAllowControl();
        GameUIControl.Instance.LoadUIToPoolNP(GameUIType.pnl_store, (GameObject go) =>
        {
            UISingleton<Panel_Money>.Instance.Show(true, 0f);
            go.GetComponent<UIStoreSelectPkmInStore>().UpdatePanel(0);
            go.GetComponent<UIStoreMain>().SetReturnBtnCallBack(() =>
            {
                UISingleton<Panel_Money>.Instance.Show(false, 0f);
                GameUIControl.Instance.AllowControl();
            });
        });
    }
}
