/*
 * Carries the object array given to TriggerEvent; it cannot be replaced after construction.
 */
using System;

public class InfoEventArgs : EventArgs
{
    public InfoEventArgs(object[] datas)
    {
        this.datas = datas;
    }

    public object[] datas
    {
        get;
        private set;
    }
}
