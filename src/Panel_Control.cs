/*
 * Wires each on-screen button to PlayerControl.Instance when the panel wakes, and every handler
 * does nothing while no player exists. Which buttons are visible is decided in Refresh. It
 * combines the shown flag from ShowUI with the bicycle and run-shoe flags that ActionBicycle and
 * ActionRunShoes store in PlayerPrefs. The bicycle and run buttons act as toggles: each click
 * passes the inverse of the player's current flag to ResetBicycleBtn or ResetRunBtn.
 */
using UnityEngine;

/// <summary>
/// The movement controls: the D-pad, the A button, the bicycle, running and fishing buttons.
/// </summary>
public class Panel_Control : UISingleton<Panel_Control>
{
    private const string BicycleKey = "Control_Bicycle";
    private const string RunShoesKey = "Control_RunShoes";

    public bool isInstanceSeed;
    public bool isInstanceFishingRod;

    public GameObject btnUp;
    public GameObject btnDown;
    public GameObject btnLeft;
    public GameObject btnRight;
    public GameObject btnA;
    public GameObject btnBicycle;
    public GameObject btnRun;
    public GameObject btnFishing;

    /// <summary>
    /// Starts true, so the Refresh at the end of Awake shows the movement buttons at once; the
    /// bicycle and run buttons still need their stored flag as well.
    /// </summary>
    private bool shown = true;

    void Awake()
    {
        UIEventListener.Get(btnUp).onClick = go => Move(RoleDir.up);
        UIEventListener.Get(btnDown).onClick = go => Move(RoleDir.down);
        UIEventListener.Get(btnLeft).onClick = go => Move(RoleDir.left);
        UIEventListener.Get(btnRight).onClick = go => Move(RoleDir.right);
        UIEventListener.Get(btnA).onClick = go =>
        {
            if (PlayerControl.Instance != null)
            {
                PlayerControl.Instance.Ask();
            }
        };
        // While riding, a click passes false, which cancels the bicycle; with no player it also
        // passes false, and ResetBicycleBtn then returns early.
        UIEventListener.Get(btnBicycle).onClick = go => ResetBicycleBtn(PlayerControl.Instance != null && !PlayerControl.Instance.bBicycle);
        UIEventListener.Get(btnRun).onClick = go => ResetRunBtn(PlayerControl.Instance != null && !PlayerControl.Instance.bRun);
        UIEventListener.Get(btnFishing).onClick = go => Fish();
        Refresh();
    }

    private void Move(RoleDir dir)
    {
        if (PlayerControl.Instance != null)
        {
            PlayerControl.Instance.Move(dir);
        }
    }

    private void Fish()
    {
        // isInstanceFishingRod stops a second cast; this class only ever sets it to true, so it
        // has to be set back to false from outside before the button fishes again.
        if (PlayerControl.Instance == null || isInstanceFishingRod || !GameUIControl.Instance.allowControl || !MapManager.Instance.AllowFishingAction())
        {
            return;
        }
        isInstanceFishingRod = true;
        GameUIControl.Instance.LoadUI("Panel_UseItems").GetComponent<Panel_UseItems>().UseFishingRod();
    }

    private void Refresh()
    {
        foreach (GameObject btn in new[] { btnUp, btnDown, btnLeft, btnRight, btnA, btnFishing })
        {
            btn.SetActive(shown);
        }
        // With the default of 0, the button stays hidden until ActionBicycle(true) stores 1;
        // PlayerPrefs keeps that value between sessions.
        btnBicycle.SetActive(shown && PlayerPrefs.GetInt(BicycleKey, 0) == 1);
        btnRun.SetActive(shown && PlayerPrefs.GetInt(RunShoesKey, 0) == 1);
    }

    public void ShowUI(bool show)
    {
        shown = show;
        Refresh();
    }

    public void ActionBicycle(bool enable)
    {
        PlayerPrefs.SetInt(BicycleKey, enable ? 1 : 0);
        Refresh();
    }

    public void ActionRunShoes(bool enable)
    {
        PlayerPrefs.SetInt(RunShoesKey, enable ? 1 : 0);
        Refresh();
    }

    public void ResetBicycleBtn(bool on)
    {
        PlayerControl player = PlayerControl.Instance;
        if (player == null)
        {
            return;
        }
        // Riding needs all three: on, an area that allows bicycles, and a player who is not
        // swimming; every other case, including on while swimming, calls CancelBicycle.
        if (on && TransferManager.Instance.IsAllowBicycle() && !player.bSwim)
        {
            player.bBicycle = true;
        }
        else
        {
            player.CancelBicycle();
        }
    }

    public void ResetRunBtn(bool on)
    {
        if (PlayerControl.Instance != null)
        {
            PlayerControl.Instance.bRun = on;
        }
    }
}
