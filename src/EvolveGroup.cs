/*
 * Serializable-free group id with a list of int entries.
 */
using System.Collections.Generic;

public class EvolveGroup
{
    public int groupId;
    public List<int> data = new List<int>();
}
