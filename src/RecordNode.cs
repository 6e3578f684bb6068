/*
 * Holds a network player and a display object as two plain public fields, with no behavior.
 */
using UnityEngine;

public class RecordNode
{
    public NetworkPlayer rcPlayer;
    public ShowObject showObj;
}
