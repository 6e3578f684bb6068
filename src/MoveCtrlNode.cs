using System.Collections.Generic;

/// <summary>
/// A scripted walk: legs run in order by RoleBase.StartMove.
/// </summary>
public class MoveCtrlNode
{
    public List<MoveCtrlData> moveDatas = new List<MoveCtrlData>();

    public void Reverse()
    {
        moveDatas.Reverse();
        foreach (MoveCtrlData data in moveDatas)
        {
            data.dir = RoleBase.DirectionReverse(data.dir);
        }
    }
}
