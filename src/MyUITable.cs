/*
 * UITable whose Sort does nothing, so children keep the order in which the table collected them.
 */
using UnityEngine;
using System.Collections.Generic;

public class MyUITable : UITable
{
    protected override void Sort(List<Transform> list)
    {
        // nothing to do
    }
}
