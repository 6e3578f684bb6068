using UnityEngine;

/// <summary>
/// Which of the game's functions are open, and the screens that a dialog or a facility opens (FunctionUIs).
/// </summary>
public class FunctionOpen : MonoSingleton<FunctionOpen>
{
    /// <summary>
    /// The skill settings were opened from the memories screen: their back button only closes them.
    /// </summary>
    public static bool MemorysBtnBack;

    public void Init()
    {
        MemorysBtnBack = false;
        UIDialogMenu.openFunctionUI = OpenFunctionUI;
    }

    /// <summary>
    /// The box (PokeStore): its pokemons, then back to the map.
    /// </summary>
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
