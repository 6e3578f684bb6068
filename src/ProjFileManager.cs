using UnityEngine;

/// <summary>
/// The project's fixed data and where its asset bundles are.
/// </summary>
public class ProjFileManager : MonoSingleton<ProjFileManager>
{
    public FixedDataMar fixedDataMar;

    public string pdPath
    {
        get
        {
            throw new System.NotImplementedException();
        }
    }

    public string GetFileRecord(string resName)
    {
        throw new System.NotImplementedException();
    }
}
