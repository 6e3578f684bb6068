/*
 * Loads a single dialog database asset named "DialogMgr" from Resources the first time Instance is
 * read. It finds entries with a linear scan that returns the first one whose hashId matches, or
 * null.
 */
using UnityEngine;
using System.Collections.Generic;

public class DialogMgr : ScriptableObject
{
    private static DialogMgr _instance;
    public static DialogMgr Instance
    {
        get
        {
            if (_instance == null)
            {
                // If the asset is missing, Load gives null and the next read of Instance tries
                // again.
                _instance = Resources.Load<DialogMgr>("DialogMgr");
            }
            return _instance;
        }
    }

    [SerializeField]
    private List<DialogDataInDB> database = new List<DialogDataInDB>();

    public DialogDataInDB GetDialogDataInDB(int id)
    {
        DialogDataInDB data = null;
        for (int i = 0, iMax = database.Count; i < iMax; i++)
        {
            data = database[i];
            if (data.hashId == id)
                return data;
        }
        return null;
    }
}
