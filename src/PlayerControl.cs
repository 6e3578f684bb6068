using System;

/// <summary>
/// The player: moves tile by tile on input while control is allowed, and asks the map what each step does.
/// </summary>
public class PlayerControl : RoleBase
{
    public static PlayerControl Instance;

    public bool bRun;
    public bool bSwim;
    public bool bPushing;
    public bool bTransfer;
    public Action moveFinish;
    public NPCBase henchman;

    public void SetHenchman(NPCBase npc)
    {
        throw new System.NotImplementedException();
    }

    public void GetForwardPoint(out int x, out int y)
    {
        throw new System.NotImplementedException();
    }

    public void GetBackPoint(out int x, out int y)
    {
        throw new System.NotImplementedException();
    }

    public void ChangeMoveLayer(int layer)
    {
        throw new System.NotImplementedException();
    }

    public void ChangePlayState(PlayState state)
    {
        throw new System.NotImplementedException();
    }

    public void CancelBicycle()
    {
        throw new System.NotImplementedException();
    }
}
